using UnityEngine;

/// <summary>
/// Este script lo coloco en el ultimo objeto del tutorial
/// y su unica funcion es terminar el tutorial
/// </summary>
public class TerminarTutorial : MonoBehaviour {
	public string estadoFin = "FinTutorial";
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Receives the "EnEstado" message. It needs an object tagged "estadostutorial" carrying
	/// EstadosDeTutorial, and does nothing when there is no tagged object.
	/// </summary>
	private void EnEstado(){
		GameObject go = GameObject.FindGameObjectWithTag("estadostutorial");
		//desde aca llamamos a la notificacion que me indica el fin del tutorial
		if(go){
			EstadosDeTutorial eTutorial = go.GetComponent<EstadosDeTutorial>();
			eTutorial.CambiarAEstado(estadoFin);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
