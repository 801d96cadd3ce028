/*
 * Turns trigger events into notifications. When a collider whose tag equals tagObjeto (default
 * "Player") enters or exits, it posts the configured enter or exit name through
 * NotificationCentre.
 */
using UnityEngine;

public class NotificacionEnTrigger : MonoBehaviour {

	public string notificacionEnEnter;
	public string notificacionEnExit;
	public string tagObjeto = "Player";
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == tagObjeto)
		{
			NotificationCentre.LanzarNotificacion(this,notificacionEnEnter);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == tagObjeto)
		{
			NotificationCentre.LanzarNotificacion(this,notificacionEnExit);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
