using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PuntoDePartida : MonoBehaviour {

	private ControlCarrera controlCarrera;

	// Use this for initialization
	void Start () {
		GameObject go= GameObject.FindGameObjectWithTag("ControlDeCarrera");
		controlCarrera = go.GetComponent<ControlCarrera>();
	}

	/// <summary>
	/// Every collider that touches the start line is reported as completing a lap.
	/// </summary>
	void OnTriggerEnter(Collider c) {
		Debug.Log("Contacto punto inicio con " + c.transform.name);
		controlCarrera.JugadorCompletaVuelta(c.transform);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
