using UnityEngine;
using System.Collections;

/// <summary>
/// Clase que activa un objeto si se esta en determinado estado
/// </summary>
public class AccionesTutorial : MonoBehaviour, INotificable {

	[System.Serializable]
	public class MapAccionesTutorial{
		public string estado;
		public GameObject[] objetos;
		public GameObject[] objetosDesactivados;
	}
	public MapAccionesTutorial[] objetosActivados;
	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"Tutorial.EstadoActual");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void RecibirNotificacion(Notification n){
		System.Collections.Generic.List<GameObject> todosLosActivos = new System.Collections.Generic.List<GameObject>();
		Hashtable datos = n.data;
		if(datos != null && datos.ContainsKey("estado")){
			string estado = (string)datos["estado"];
			Debug.Log ("EnEstado "+estado);
			//recorremos todos los posibles estados
			
			foreach(MapAccionesTutorial mapaAccion in objetosActivados){
				//recorremos todos los posibles objetos
				foreach(GameObject go in mapaAccion.objetos){
					if(mapaAccion.estado == estado){
						//lo activamos si su estado coincide con el actual
						Debug.Log ("Activando "+go.name);
						go.SetActive(true);
						// "EnEstado" is sent to the object only after it is activated, which
						// triggers components such as CambioAEscena, MoverEnEstado and
						// TerminarTutorial.
						go.SendMessage("EnEstado",SendMessageOptions.DontRequireReceiver);
						todosLosActivos.Add(go);
					}
					else{
						//de lo contrario,desactivamos
						//pero eso si,solo si no habia sido activado en alguna otra pirueta anterior de otro objeto
						//y posterior de algun otro estado
						if(!todosLosActivos.Contains(go)){
							go.SetActive(false);
						}
					}
				}
				
				//de paso,desactivamos todos los que esten en este estado
				if(mapaAccion.objetosDesactivados != null && mapaAccion.estado == estado){
					// objetosDesactivados is switched off only for the entry of the current state.
					foreach(GameObject goDesactivar in mapaAccion.objetosDesactivados){
						goDesactivar.SetActive(false);
					}
				}
			}
		}
	}
	
	public Component ObtenerComponente(){
		return this;
	}
}
