/*
 * Draws a test panel with three buttons, each calling one request method on the ConectorAPI
 * component on the same GameObject, and shows that component's mensaje text beside the panel.
 */
using UnityEngine;

public class APITestGUI : MonoBehaviour {

	private ConectorAPI servicioApi;
	
	void Start () {
		servicioApi=gameObject.GetComponent<ConectorAPI>();
	}
	
	void Update () {
		
	}
	
	void OnGUI ()
	{	
		int buttonPosition = 0;
		// Each button's y is position times 40 plus 30, so the third button (position 2) sits at
		// y=110 inside the group.
		int buttonStackOffset = 40;
		
		GUI.Label (new Rect (400, (buttonPosition * buttonStackOffset) + 30, 300, 400), servicioApi.mensaje);
		
		GUI.BeginGroup (new Rect (50, 30, 300, 530));//panel
		GUI.Box (new Rect (0, 0, 300, 530), "Prueba Rest");
		
		if(GUI.Button(new Rect(20,(buttonPosition*buttonStackOffset)+30,160,30),"Pedir Token Cliente")){			
			servicioApi.AutenticarCliente();			
		}
		
		buttonPosition=1;
		if(GUI.Button(new Rect(20,(buttonPosition*buttonStackOffset)+30,160,30),"Pedir Token Usuario")){			
			servicioApi.AutenticarUsuario();			
		}
		
		buttonPosition=2;
		if(GUI.Button(new Rect(20,(buttonPosition*buttonStackOffset)+30,160,30),"Obtener items de tienda")){			
			servicioApi.ObtenerItemsDeTienda();			
		}
		
		
		
		GUI.EndGroup ();
	}	
}
