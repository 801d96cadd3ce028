using UnityEngine;

public class EditorAvatarFinTutorial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Empty; messages sent to EnEstado on this object find a receiver and do nothing.
	/// </summary>
	void EnEstado()
	{
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	

}
