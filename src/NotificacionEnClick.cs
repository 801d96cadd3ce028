using UnityEngine;
using System.Collections;
public class NotificacionEnClick : MonoBehaviour {
	[System.Serializable]
	public class ParametrosNotificacion {
		public string nombreParametro;
		public string valorParametro;
	}
	//Lanza una notificacion cuando se da clic en el item
	public string notificacion;
	public ParametrosNotificacion[] parametros;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// NGUI click handler sending the configured notification with the inspector parameters.
	/// </summary>
	void OnClick()
	{
		Debug.Log ("CLick en item");
		Hashtable htparams = new Hashtable();
		if(parametros!=null) {
			foreach(ParametrosNotificacion param in parametros)
			{
				// Hashtable.Add throws on a duplicate or null parameter name, stopping the
				// notification.
				htparams.Add(param.nombreParametro,param.valorParametro);
			}
		}
		NotificationCentre.LanzarNotificacion(this, notificacion, htparams);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
