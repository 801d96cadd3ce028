/*
 * Draws a fixed-position "Social" button; clicking it posts the "Construccion.BotonSocial"
 * notification.
 */
using UnityEngine;

public class BotonSocial : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(300f, 460f, 100f, 40f), "Social"))
		{
			NotificationCentre.LanzarNotificacion(this, "Construccion.BotonSocial");
		}
	}
}
