using UnityEngine;
using System.Collections;
/// <summary>
/// Sends the configured notification when an EnEstado message reaches this object.
/// </summary>
public class NotificacionEnEstado : MonoBehaviour {
	[System.Serializable]
	public class ParametrosNotificacion {
		public string nombreParametro;
		public string valorParametro;
	}
	//Lanza una notificacion cuando se entra en el estado
	public string notificacion;
	public ParametrosNotificacion[] parametros;
	// Use this for initialization
	void Start () {
	
	}
	void EnEstado()
	{
		Debug.Log ("CLick en item");
		Hashtable htparams = new Hashtable();
		if(parametros!=null) {
			foreach(ParametrosNotificacion param in parametros)
			{
				// A duplicate or null parameter name throws here and the notification is not sent.
				htparams.Add(param.nombreParametro,param.valorParametro);
			}
		}
		NotificationCentre.LanzarNotificacion(this, notificacion, htparams);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}

}
