using UnityEngine;

/// <summary>
/// Clase que cambia a una escena al entrar en determinado estado
/// </summary>
public class CambioAEscena : MonoBehaviour {

	public string nombreEscena;
	public bool soloEnEstado = false;
	public bool permitirMismaEscena = false;
	public string estado = "FinTutorial";
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Nothing loads when the target is already the current scene, unless permitirMismaEscena is
	/// set. With soloEnEstado, the stored tutorial state (defaulting to "Login") must equal estado.
	/// </summary>
	public void EnEstado(){
		//solo cambiar de escena si ya estii en modo apropiado
		string nombreEscenaActual = Application.loadedLevelName;
		if(nombreEscenaActual != nombreEscena || (nombreEscenaActual == nombreEscena && permitirMismaEscena)){
			string estadoActual = PlayerPrefs.GetString ("Tutorial.EstadoActual", "Login");
			if(soloEnEstado && estadoActual == estado){
				Application.LoadLevel(nombreEscena);
			}
			else if(!soloEnEstado){
				Application.LoadLevel(nombreEscena);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
