/*
 * When EnEstado is called, each configured notification name is broadcast through
 * NotificationCentre in array order.
 */
using UnityEngine;

public class EnviarNotificacionEnEstado : MonoBehaviour {

	public string[] notificaciones;
	// Use this for initialization
	void Start () {
	
	}
	
	public void EnEstado () {
		foreach(string n in notificaciones)
		{
			NotificationCentre.LanzarNotificacion(this, n);
		}
	}

	void Update () {
	
	}
}
