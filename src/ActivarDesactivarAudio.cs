using UnityEngine;

public class ActivarDesactivarAudio : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Flips the global audio pause, so two calls restore it.
	/// </summary>
	public void EnEstado()
	{
		AudioListener.pause = !AudioListener.pause;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
