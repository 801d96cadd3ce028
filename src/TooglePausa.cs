/*
 * Each EnEstado call flips the paused state and broadcasts the matching pause or resume
 * notification. It also swaps the race controls and pause button for the pause screen, and freezes
 * or restores the opponents listed in the inspector.
 */
using UnityEngine;

public class TooglePausa : MonoBehaviour {

	public GameObject controlesCarrera;
	public GameObject botonPausa;
	public GameObject pantallaPausa;
	public ControlCarrera controlCarrera;
	bool pausado;
	public PausaOponentes[] oponentes;

	// Use this for initialization
	void Start () {
	
	}

	#region Eventos y comandos
	public void EnEstado() {
		Debug.Log("pausando");
		if (pausado) {
			pausado = false;
			NotificationCentre.LanzarNotificacion(this, "General.JuegoDespausado");
			controlesCarrera.SetActive(true);
			botonPausa.SetActive(true);
			pantallaPausa.SetActive(false);
			DetenerOponentes(false);
		} else {
			pausado = true;
			NotificationCentre.LanzarNotificacion(this, "General.JuegoPausado");
			controlesCarrera.SetActive(false);
			botonPausa.SetActive(false);
			pantallaPausa.SetActive(true);
			DetenerOponentes(true);
		}
	}

	/// <summary>
	/// On pause, only a running animator has its speed saved and set to zero. On resume, only an
	/// animator at 0 gets its saved speed back, so a speed changed during the pause is kept.
	/// </summary>
	public void DetenerOponentes(bool detener) {
		foreach(PausaOponentes oponente in oponentes) {
			// An opponent already at 0 (for example, before "Race.Go") saves 0 as its
			// velocidadPrevia, so the resume leaves it stopped.
			if (Mathf.Abs(oponente.animador.speed) > 0) {
				if (detener) {
					oponente.velocidadPrevia = oponente.animador.speed;
					oponente.animador.speed = 0;
				}
			} else {
				if (!detener) {
					oponente.animador.speed = oponente.velocidadPrevia;
				} else {
					oponente.velocidadPrevia = 0;
				}
			}
		}
	}
	#endregion

	[System.Serializable]
	public class PausaOponentes {
		public Animator animador;
		public float velocidadPrevia;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
