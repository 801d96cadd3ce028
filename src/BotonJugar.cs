/*
 * Draws a fixed-position "Jugar" button; clicking it posts the "Construccion.BotonJugar"
 * notification.
 */
using UnityEngine;

public class BotonJugar : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(300f, 400f, 100f, 40f), "Jugar"))
		{
			NotificationCentre.LanzarNotificacion(this, "Construccion.BotonJugar");
		}
	}
}
