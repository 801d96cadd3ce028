using UnityEngine;

/// <summary>
/// Has no behaviour and changes nothing at start or per frame.
/// </summary>
public class ConexionInicial : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
