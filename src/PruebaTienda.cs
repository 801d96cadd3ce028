using UnityEngine;

/// <summary>
/// Clase de prueba para enviar las notificaciones necesarias a la nueva tienda
/// </summary>
public class PruebaTienda : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Debug buttons that send the shop and tutorial notifications by hand, so the shop can be
	/// opened or closed without going through the tutorial flow.
	/// </summary>
	private void OnGUI(){
		if(GUI.Button(new Rect(100,100,100,40),"Activar Tienda Casa")){
			NotificationCentre.LanzarNotificacion(this,"Tutorial.ActivarTiendaCasa");
		}
		
		if(GUI.Button(new Rect(100,200,100,40),"Activar Tienda Cohete")){
			NotificationCentre.LanzarNotificacion(this,"Tutorial.ActivarTiendaCohete");
		}

		if(GUI.Button(new Rect(100,300,100,40),"Activar Tienda")){
			NotificationCentre.LanzarNotificacion(this,"Tienda.ActivarTienda");
		}
		
		
		if(GUI.Button(new Rect(100,400,100,40),"Desactivar Tienda")){
			NotificationCentre.LanzarNotificacion(this,"Tienda.DesactivarTienda");
		}
	}
}
