/*
 * Switches the SpiderPlayer component on this object on and off in step with race and pause
 * notifications. Start subscribes to five names. The controller is disabled on "Race.GetReady" and
 * on pause, and enabled on "Race.Go" and on resume. "Race.End" is passed on as a RaceEnd message
 * to this object's components.
 */
using UnityEngine;

public class ActivarJugadorHumano : MonoBehaviour, INotificable {
	void Start () {
		NotificationCentre.AgregarObservador(this, "Race.GetReady");
		NotificationCentre.AgregarObservador(this, "Race.Go");
		NotificationCentre.AgregarObservador(this, "Race.End");
		NotificationCentre.AgregarObservador(this, "General.JuegoPausado");
		NotificationCentre.AgregarObservador(this, "General.JuegoDespausado");
	}
	
	// Update is called once per frame
	void Update () {
	}


	public void RecibirNotificacion (Notification n)
	{
		MonoBehaviour controlador = null;
		switch (n.name) {
			case "Race.Go" :
				// The component is looked up by type name each time; if none is attached, only a
				// log line is written and nothing changes.
				controlador = (MonoBehaviour) gameObject.GetComponent("SpiderPlayer");
				if (controlador) {
					controlador.enabled = true;
				} else {
					Debug.Log("no");
				}
			break;
			case "Race.GetReady" :
				controlador = (MonoBehaviour) gameObject.GetComponent("SpiderPlayer");
				if (controlador) {
					controlador.enabled = false;
				} else {
					Debug.Log("no");
				}
			break;
			case "Race.End" :
			// DontRequireReceiver stops the message from logging an error when no component here
			// defines RaceEnd.
			SendMessage("RaceEnd", SendMessageOptions.DontRequireReceiver);
			break;
			case "General.JuegoPausado" :
			controlador = (MonoBehaviour) gameObject.GetComponent("SpiderPlayer");
				if (controlador) {
					controlador.enabled = false;
				} else {
					Debug.Log("no");
				}
			break;
			case "General.JuegoDespausado" :
			controlador = (MonoBehaviour) gameObject.GetComponent("SpiderPlayer");
				if (controlador) {
					controlador.enabled = true;
				} else {
					Debug.Log("no");
				}
			break;
		}

	}


	public Component ObtenerComponente ()
	{
		return this;
	}
}
