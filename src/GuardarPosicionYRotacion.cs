/*
 * When EnEstado runs, writes the player's and the camera's world position and Euler rotation to
 * PlayerPrefs under fixed keys. CargarPosicionYRotacion reads back the player keys at start.
 */
using UnityEngine;

public class GuardarPosicionYRotacion : MonoBehaviour {

	public Transform jugador;
	public Transform camara;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void EnEstado()
	{
		PlayerPrefs.SetFloat("Jugador.PosicionX", jugador.position.x);
		PlayerPrefs.SetFloat("Jugador.PosicionY", jugador.position.y);
		PlayerPrefs.SetFloat("Jugador.PosicionZ", jugador.position.z);

		// eulerAngles gives each axis in degrees from 0 to 360, and Quaternion.Euler rebuilds the
		// same orientation from those values on load.
		PlayerPrefs.SetFloat("Jugador.RotacionX", jugador.rotation.eulerAngles.x);
		PlayerPrefs.SetFloat("Jugador.RotacionY", jugador.rotation.eulerAngles.y);
		PlayerPrefs.SetFloat("Jugador.RotacionZ", jugador.rotation.eulerAngles.z);

		PlayerPrefs.SetFloat("Jugador.Camara.PosicionX", camara.position.x);
		PlayerPrefs.SetFloat("Jugador.Camara.PosicionY", camara.position.y);
		PlayerPrefs.SetFloat("Jugador.Camara.PosicionZ", camara.position.z);
		
		PlayerPrefs.SetFloat("Jugador.Camara.RotacionX", camara.rotation.eulerAngles.x);
		PlayerPrefs.SetFloat("Jugador.Camara.RotacionY", camara.rotation.eulerAngles.y);
		PlayerPrefs.SetFloat("Jugador.Camara.RotacionZ", camara.rotation.eulerAngles.z);
	}
}
