/*
 * Plays a clip when a named notification arrives. Start subscribes once per entry in audios, and
 * each matching entry's clip goes through this object's audio source with PlayOneShot, so clips
 * that overlap don't cut each other off.
 */
using UnityEngine;


public class AudioEnNotificacion : MonoBehaviour,  INotificable {

	[System.Serializable]
	public class AudioANotificacion
	{
		public string notificacion;
		public AudioClip audio;
	}
	
	public AudioANotificacion[] audios;
	// Use this for initialization
	void Start () {
		foreach(AudioANotificacion audioNotificacion in audios)
		{
			NotificationCentre.AgregarObservador(this,audioNotificacion.notificacion);
		}
	}
	
	
	
	public void RecibirNotificacion(Notification n)
	{
		foreach(AudioANotificacion audioNotificacion in audios)
		{
			if(audioNotificacion.notificacion == n.name)
			{
				audio.PlayOneShot(audioNotificacion.audio);
			}
		}
	}

	public Component ObtenerComponente()
	{
		return this;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
