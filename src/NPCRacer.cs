using UnityEngine;

public class NPCRacer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs an object tagged "ControlDeCarrera" in the scene, or this throws.
		GameObject go= GameObject.FindGameObjectWithTag("ControlDeCarrera");
		ControlCarrera controlCarrera = go.GetComponent<ControlCarrera>();
		controlCarrera.RegistrarJugador(transform);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
