/*
 * On start, restores the player's transform from the PlayerPrefs keys that
 * GuardarPosicionYRotacion writes. Missing position keys fall back to fixed defaults, and missing
 * rotation keys read as zero.
 */
using UnityEngine;

public class CargarPosicionYRotacion : MonoBehaviour {

	public Transform jugador;
	public Transform camaraJugador;

	void Start () {
		EnEstado();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void EnEstado()
	{
		float posJugadorX = PlayerPrefs.GetFloat("Jugador.PosicionX", 5.861927f);
		float posJugadorY = PlayerPrefs.GetFloat("Jugador.PosicionY", 0.7906733f);
		float posJugadorZ = PlayerPrefs.GetFloat("Jugador.PosicionZ", -87.77774f);

		float rotJugadorX= PlayerPrefs.GetFloat("Jugador.RotacionX");
		float rotJugadorY= PlayerPrefs.GetFloat("Jugador.RotacionY");
		float rotJugadorZ= PlayerPrefs.GetFloat("Jugador.RotacionZ");

		jugador.position = new UnityEngine.Vector3(posJugadorX, posJugadorY, posJugadorZ);
		// The saved values are Euler angles in degrees, so they are turned back into a quaternion
		// here.
		jugador.rotation = Quaternion.Euler( new Vector3(rotJugadorX, rotJugadorY, rotJugadorZ));

	}
}
