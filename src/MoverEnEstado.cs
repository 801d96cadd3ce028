using UnityEngine;

public class MoverEnEstado : MonoBehaviour {

	public Transform posicion;
	public Transform objeto;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Copies the world position and rotation of the marker onto the object when AccionesTutorial
	/// activates this one.
	/// </summary>
	public void EnEstado(){
		objeto.position = posicion.position;
		objeto.rotation = posicion.rotation;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
