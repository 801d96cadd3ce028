/*
 * Controls an opponent's pace through its Animator speed, which stays at 0 until "Race.Go".
 * Race.Go sets it to velocidadOponente plus a small random offset, and that value becomes the base
 * speed. Boost and SlowDown scale the base for five seconds. Pause and resume save and restore the
 * speed through velocidadPausa. ActualizarVelocidad sets the speed directly and leaves the base
 * untouched.
 */
using UnityEngine;
using System.Collections;

public class PruebaCambioSpeed : MonoBehaviour, INotificable {

	public float  velocidadOponente = 0.11f;
	private float velocidadOriginal;
	Animator anim;
	private float velocidadPausa;
	
	void Start() {
		anim = GetComponent<Animator>();
		anim.speed = 0;
		NotificationCentre.AgregarObservador(this, "Race.Go");
		NotificationCentre.AgregarObservador(this, "General.JuegoPausado");
		NotificationCentre.AgregarObservador(this, "General.JuegoDespausado");
	}

	public void EstablecerVelocidadNPC() {
		// With the default 0.11, the base falls between 0.10 and 0.12.
		float velocidad = velocidadOponente + Random.Range(-0.01f,0.01f);
		velocidadOriginal = velocidad;
		anim.speed = velocidad;
	}

	#region Powerups
	public void Boost() {
		// The multiplier applies to the base, not to the current speed, so two boosts in a row
		// still give 1.4 times the base.
		anim.speed = velocidadOriginal * 1.4f;
		StartCoroutine(EndSpeedEffects());
	}

	public void SlowDown() {
		anim.speed = velocidadOriginal * 0.7f;
		StartCoroutine(EndSpeedEffects());
	}

	/// <summary>
	/// Each pickup starts its own timer, so an earlier timer can restore base speed before a later
	/// effect's five seconds end. A timer that ends while paused leaves base speed for the resume.
	/// </summary>
	IEnumerator EndSpeedEffects() {
		yield return new WaitForSeconds(5);
		if (anim.speed == 0) {
			velocidadPausa = velocidadOriginal;
		} else {
			anim.speed = velocidadOriginal;
		}
	}

	#endregion

	#region Multiplayer
	public void ActualizarVelocidad(float velocidad) {
		anim.speed = velocidad;
	}
	#endregion


	void Update () {	
	}

	void Pausar() {
		velocidadPausa = anim.speed;
		anim.speed= 0;
	}

	void Despausar() {
		anim.speed = velocidadPausa;
	}
	
	#region implemented abstract members of MonoBehaviorNotificable
	public void RecibirNotificacion (Notification n)
	{
		switch (n.name) {
			case "Race.Go" :
				EstablecerVelocidadNPC();
			break;
			case "General.JuegoPausado" :
				Pausar();
			break;
			case "General.JuegoDespausado" :
				Despausar();
			break;
		}
	}
	
	public Component ObtenerComponente ()
	{
		return this;
	}
	
	#endregion
}
