using UnityEngine;
using uLink;
using RPCMode = uLink.RPCMode;

/// <summary>
/// Chat del servidor: reenvia cada linea a todos los clientes, donde la recibe ChatClient.
/// </summary>
public class ChatServer : uLink.MonoBehaviour {

	[RPC]
	public void Chat(string mensaje, Color color) {
		networkView.RPC("Chat", RPCMode.Clients, mensaje, color);
	}
}
