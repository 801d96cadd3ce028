using UnityEngine;

public class Desconectar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    /// <summary>
    /// Raises MMO.Desconectar, which GameClient answers by disconnecting.
    /// </summary>
    public void EnEstado () {

		NotificationCentre.LanzarNotificacion(this,"MMO.Desconectar");

	}
	
	// Update is called once per frame
	void Update () {

	}
}
