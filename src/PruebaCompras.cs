/*
 * Draws two test buttons that broadcast notifications to activate or deactivate the construction
 * inventory through NotificationCentre.
 */
using UnityEngine;

public class PruebaCompras : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		// Each button is drawn and checked on every OnGUI pass and fires its notification once per
		// click.
		if(GUI.Button(new Rect(100, 450, 100, 40), "Activar Inventario Construccion"))
		{
			NotificationCentre.LanzarNotificacion(this, "Jugador.ActivarInventarioConstruccion");
		}
		if(GUI.Button(new Rect(100, 500, 100, 40), "Desactivar Inventario Construccion"))
		{
			NotificationCentre.LanzarNotificacion(this, "Jugador.DesactivarInventarioConstruccion");
		}
	}
}
