/*
 * Runs the start countdown on "Race.GetReady". It plays the attached audio, then every
 * tiempoVisiblePorMensaje seconds shows the next message object on its own. One tick after the
 * last message it broadcasts "Race.Go", stops repeating and hides all messages.
 */
using UnityEngine;
using System.Collections;

public class RaceCountdown : MonoBehaviour, INotificable {

	public GameObject[] mensajes;
	public float tiempoVisiblePorMensaje = 0.8f;
	/// <summary>
	/// Starts at -1 so the first tick moves to message 0. With three messages at 0.8 s each,
	/// Race.Go fires at 3.2 s.
	/// </summary>
	private int mensajeActual = -1;
	bool running;

	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this, "Race.GetReady");
	}
	

	// Update is called once per frame
	void Update () {

	}

	void DoCountdown() {
		mensajeActual++;
		if (mensajeActual < mensajes.Length) {
			ActivarMensaje(mensajeActual);
			
		} else {
			NotificationCentre.LanzarNotificacion(this, "Race.Go");
			CancelInvoke("DoCountdown");
			ActivarMensaje(-1);
			running = false;
		}
	}

	void StartCountdown() {
		audio.Play();
		InvokeRepeating("DoCountdown", tiempoVisiblePorMensaje, tiempoVisiblePorMensaje);
		running = true;
	}

	IEnumerator EsperarYCambiarASiguiente() {
		yield return new WaitForSeconds(this.tiempoVisiblePorMensaje);
		mensajeActual++;
		DoCountdown();
	}	

	
	/// <summary>
	/// Passing -1 matches no index, so every message is deactivated.
	/// </summary>
	void ActivarMensaje(int num) {
		for(int mens = 0; mens < mensajes.Length; mens++) {
			mensajes[mens].SetActive(mens == num);
		}
	}

	#region implemented abstract members of MonoBehaviorNotificable

	public void RecibirNotificacion (Notification n)
	{
		switch (n.name) {
			case "Race.GetReady":
			Debug.Log("GetReady");
			StartCountdown();
			break;
		}
	}

	public Component ObtenerComponente ()
	{
		return this;
	}
	
	#endregion
}
