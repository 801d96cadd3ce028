using UnityEngine;

public class TerceraPesonaSalto : MonoBehaviour {

	/// <summary>
	/// The notification name sent on each jump. It is a public field, so each object can set its
	/// own in the Inspector.
	/// </summary>
	public string notificacionSalto = "Jugador.Salta";

	// Use this for initialization
	void Start () {
	
	}

	public void DidJump() {
		NotificationCentre.LanzarNotificacion (this, notificacionSalto);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
