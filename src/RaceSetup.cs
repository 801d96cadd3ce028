using UnityEngine;

public class RaceSetup : MonoBehaviour {

	/// <summary>
	/// Only inspector data; nothing here reads it.
	/// </summary>
	public GameObject[] pistas;
	public Transform[] Jugadores;
	public int activo = -1;
	
	// Use this for initialization
	void Start () {



	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
