using UnityEngine;

/// <summary>
/// Clase que me permite ,cuando se coloque en algun lado de la escena,reiniciar el tutorial
/// No me sirve cuando paso del tutorial al juego normal porque
/// en la configuracion final debo reiniciar los datos y estados del tutorial siempre que se juegue
/// ( aunque no se termine)
/// </summary>
public class ReiniciarTutorial : MonoBehaviour {
	public string escenaInicio = "Tuturial";
	public string estadoInicio = "Inicio";
	public bool eliminarDatos = true;
	// Use this for initialization
	void Start () {
		//solo util cuando se inicia desde el juego
		if(eliminarDatos){
			// With eliminarDatos set, every PlayerPrefs key is wiped, including the player id,
			// coins and Tutorial.Visto, before the start state is written.
			PlayerPrefs.DeleteAll();
		}
		PlayerPrefs.SetString ("Tutorial.EstadoActual", estadoInicio);
		Application.LoadLevel(escenaInicio);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
