using UnityEngine;
using System.Collections;

public class EstadosDeTutorial : MonoBehaviour, INotificable {

	[System.Serializable]
	public class CambioEstado{
		public string nombre;
		public string notificacionCondicion = "Tutorial.ClickSiguiente";
	}
	
	[System.Serializable]
	public class InfoEstadoTutorial{
		public string nombre;
		public CambioEstado[] siguientesEstados; //son los posibles cntinuaciones del estado,dependiendo de la notificacion lanzada por codigo
	}
	public string estadoActual; 
	public InfoEstadoTutorial[] estadosTutorial;
	// Use this for initialization
	void Start () {
		// The state is restored from PlayerPrefs and defaults to "Login" when none is stored.
		estadoActual = PlayerPrefs.GetString("Tutorial.EstadoActual","Login");
		
		//registramos los estados
		System.Collections.Generic.List<string> notificacionesRegistradas = new System.Collections.Generic.List<string>();
		
		// Subscribes once to each distinct condition notification across all states, so a shared
		// condition is not delivered twice.
		foreach(InfoEstadoTutorial iet in estadosTutorial){
			foreach(CambioEstado ce in iet.siguientesEstados){
				if(!notificacionesRegistradas.Contains(ce.notificacionCondicion)){
					NotificationCentre.AgregarObservador(this,ce.notificacionCondicion);
					notificacionesRegistradas.Add(ce.notificacionCondicion);
				}
			}
		}
		//los lanzamos pero con un delay para que los demas scripts tengan tiempo de registrarse a este listener
		StartCoroutine(ActualizarEstadoConDelay());
	}
	
	/// <summary>
	/// The one-second wait lets listeners in the same scene register before the first
	/// Tutorial.EstadoActual is broadcast.
	/// </summary>
	private IEnumerator ActualizarEstadoConDelay(){
		yield return new WaitForSeconds(1);
		ActualizarEstado();
	}
	
	private void ActualizarEstado(){
		Hashtable datos = new Hashtable();
		datos.Add("estado",estadoActual);
		Debug.Log("enviando "+datos);
		NotificationCentre.LanzarNotificacion(this,"Tutorial.EstadoActual",datos);
	}
	
	/// <summary>
	/// Reaching "FinTutorial" marks the tutorial as seen, both locally and on the server, before
	/// the state is saved and broadcast.
	/// </summary>
	public void CambiarAEstado(string estado){
		estadoActual = estado;
		if(estadoActual == "FinTutorial"){
			PlayerPrefs.SetInt("Tutorial.Visto",1);
			GuardarEstadoTutorial();
		}
		
		PlayerPrefs.SetString ("Tutorial.EstadoActual", estadoActual);
		ActualizarEstado();
	}
	
	private void GuardarEstadoTutorial(){
		GameObject go = GameObject.FindGameObjectWithTag("comunicacion");
		if(go){
			ConectorAPI script = go.GetComponent<ConectorAPI>();
			if(script){
				script.EnviarTutorialVisto();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Metodo para recibir las notificaciones que condicionaran el cambio de estado
	/// </summary>
	public void RecibirNotificacion(Notification n){
		// Only transitions of the current state are checked, and the first matching condition
		// wins. The return stops the loop from chaining a second change off the state just
		// entered.
		foreach(InfoEstadoTutorial iet in estadosTutorial){
			if(iet.nombre == estadoActual){
				//si es el estado actual, recorremos los siguientes estados
				foreach(CambioEstado ce in iet.siguientesEstados){
					//recorremos la notificacion necesaria para cambiar al estado(si ha llegado entre las notificaciones esperadas)
					if(n.name == ce.notificacionCondicion){
						//actia el cambio de estado acordemente
						CambiarAEstado(ce.nombre);
						return;
					}
				}
			}
		}
	}
	
	public Component ObtenerComponente(){
		return this;
	}
}
