using UnityEngine;

public class HumanRacer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	

	/// <summary>
	/// Renames this object to the stored user name so ControlCarrera can tell the local player from
	/// NPCs by name.
	/// </summary>
	void EnEstado() {
		string nombre = PlayerPrefs.GetString("NombreDeUsuario","jugador");
		gameObject.name = nombre;
		GameObject go= GameObject.FindGameObjectWithTag("ControlDeCarrera");
		ControlCarrera controlCarrera = go.GetComponent<ControlCarrera>();
		controlCarrera.RegistrarJugador(transform);
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
