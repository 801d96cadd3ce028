/*
 * Switches groups of GameObjects on or off when named notifications arrive. Start subscribes once
 * per entry, and each entry whose name matches sets its objects to its activar flag; when
 * activating with correrEnEstado set, it also sends them EnEstado.
 */
using UnityEngine;

public class ActivarEnNotificacion : MonoBehaviour,  INotificable{

	[System.Serializable]
	public class ObjetosYNotificacion
	{
		public GameObject[] gameobjects;
		public string notificacion;
		public bool activar;
		public bool toggle;
		public bool correrEnEstado;
		
		
	}
	
	[SerializeField]
	public ObjetosYNotificacion[] objetosActivables;
	
	// Use this for initialization
	void Start () {
		foreach(ObjetosYNotificacion o in objetosActivables)
		{
			NotificationCentre.AgregarObservador(this,o.notificacion);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void RecibirNotificacion(Notification n)
	{
		foreach(ObjetosYNotificacion o in objetosActivables)
		{
			if(o.notificacion == n.name)
			{
				foreach(GameObject go in o.gameobjects)
				{
					go.SetActive(o.activar);
					if(o.activar && o.correrEnEstado)
					{	
						go.SendMessage("EnEstado",SendMessageOptions.DontRequireReceiver);
					}
				}
				
				if(o.toggle)
				{
					// With toggle set, the flag flips after each match, so successive
					// notifications alternate between on and off.
					o.activar = !o.activar;	
				}
				
			}
		}
	}
	
	public Component ObtenerComponente()
	{
		return this;
	}
}
