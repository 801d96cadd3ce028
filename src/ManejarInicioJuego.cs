using UnityEngine;

/// <summary>
/// Este script,colocado en un objeto de la escena
/// me sirve para entrar desde la escena del juego
/// a la misma o al tutorial para hacer pruebas
/// </summary>
public class ManejarInicioJuego : MonoBehaviour {

	public bool lanzarEnStart = false;
	public string escenaInicioEnTutorialNoVisto = "Tuturial"; // si no solo miramos el tutorial
	public string estadoInicioEnTutorialNoVisto = "Inicio";
	public string escenaInicioEnTutorialVisto = "EscenarioJugadorConstruir";//si ya empezo el tutorial es mejor saltarlo al laburo
	public string estadoInicioEnTutorialVisto = "FinTutorial";
	// Use this for initialization
	void Start () {
		if(lanzarEnStart){
			EnEstado();
		}
	}
	
	/// <summary>
	/// A seen tutorial jumps straight to the game scene in the end state. Otherwise the tutorial
	/// scene loads, but only when a scene name is set.
	/// </summary>
	private void EnEstado(){
		int tutorialVisto = PlayerPrefs.GetInt("Tutorial.Visto",0);
		//lo ponemos en el estado apropiado antes de abrir la escena de juego o tutorial
		if(tutorialVisto == 1){
			// The state is stored before the scene loads so that EstadosDeTutorial reads it in its
			// Start.
			PlayerPrefs.SetString("Tutorial.EstadoActual",estadoInicioEnTutorialVisto);
			Application.LoadLevel(escenaInicioEnTutorialVisto);
		}
		else{
			if(escenaInicioEnTutorialNoVisto.Length > 0){
				PlayerPrefs.SetString("Tutorial.EstadoActual",estadoInicioEnTutorialNoVisto);
				Application.LoadLevel(escenaInicioEnTutorialNoVisto);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
