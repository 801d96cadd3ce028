/*
 * At Start, registers this trigger with the race controller as checkpoint numero. It then reports
 * every collider that enters it, together with its configured next checkpoint, for lap and order
 * tracking.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class WaypointCarrera : MonoBehaviour {
	public int numero;
	public int siguienteCheckpoint;
	private ControlCarrera  controlCarrera;

	// Use this for initialization
	void Start () {
		GameObject go= GameObject.FindGameObjectWithTag("ControlDeCarrera");
		controlCarrera = go.GetComponent<ControlCarrera>();
		controlCarrera.RegistrarCheckpoint(numero, transform);
	}

	void OnTriggerEnter(Collider c) {
		controlCarrera.JugadorPasaPorCheckpoint(c.transform, numero, siguienteCheckpoint);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
