/*
 * Contract for notification observers: they receive a Notification and hand back a Component, and
 * every implementer shown returns itself.
 */
using UnityEngine;

public interface INotificable 
{
	void RecibirNotificacion(Notification n);
	
	Component ObtenerComponente();
}
