using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lista de los ultimos mensajes del chat, mostrada en el GUIText del objeto.
/// </summary>
public class MessageList : MonoBehaviour {

	public int maximoMensajes = 8;
	List<string> mensajes = new List<string>();

	public void AddMessage(string mensaje, Color color) {
		mensajes.Add(mensaje);
		if (mensajes.Count > maximoMensajes) {
			mensajes.RemoveAt(0);
		}
		guiText.text = string.Join("\n", mensajes.ToArray());
	}
}
