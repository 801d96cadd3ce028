using UnityEngine;

public class ContinuarNGUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// NGUI calls OnClick when the widget is clicked; this advances the tutorial.
	/// </summary>
	void OnClick()
	{
		NotificationCentre.LanzarNotificacion(this, "Tutorial.ClickSiguiente");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
