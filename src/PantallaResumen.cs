/*
 * Shows the coins and place from the end of the race on two labels and activates its own object.
 * The Continuar button broadcasts "Race.TerminaResumen" and hides the screen again.
 */
using UnityEngine;

public class PantallaResumen : MonoBehaviour {

	public UILabel puntaje;
	public UILabel posicion;
	void Start () {
	
	}

	public void EstablecerDatos(int valorPuntaje, int valorPosicion) {
		puntaje.text = string.Empty + valorPuntaje;
		posicion.text = string.Empty + valorPosicion;
		this.gameObject.SetActive(true);
	}

	#region Controles
	void DibujarBotonContinuar() {
		if (GUI.Button(new Rect(Screen.width -100, Screen.height -60, 70, 30), "Continuar")) {
			NotificationCentre.LanzarNotificacion(this, "Race.TerminaResumen");
			this.gameObject.SetActive(false);
		}

	}
	#endregion
	
	// Update is called once per frame
	void Update () {
	
	}

}
