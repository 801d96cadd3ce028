using UnityEngine;
using System.Collections;
using uLink;
using Network = uLink.Network;
using RPCMode = uLink.RPCMode;

public class ControlChat : uLink.MonoBehaviour,INotificable {

	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"Multiplayer.MenuChat.Mensaje");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// Me llega el RPC
	[RPC]
	void DoChat(int idChat, uLink.NetworkMessageInfo info){
		// Only clients show the message. The server only relays it through Chatear.
		if(Network.isClient){
			//Mando el mensaje al proxy
			BroadcastMessage ("ChatearProxy", idChat,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Funcion que me llega del RPC from proxy
	[RPC]
	void Chatear(int idChat, uLink.NetworkMessageInfo info){
		//Envio al resto de los usuarios
		networkView.RPC("DoChat", RPCMode.Others, idChat);
	}
	
	// Recibo la notificación de que toca chatear
	public void RecibirNotificacion(Notification n){
		switch(n.name){
		case "Multiplayer.MenuChat.Mensaje":
			if(networkView.isOwner ){
				
				Hashtable tabla = n.data;
				string id= (string) tabla["idMensaje"];
				// The id arrives as a string. Non-numeric text throws here, and null converts to
				// 0, which GestorMensajesChat shows by hiding every bubble.
				int idMensaje = System.Convert.ToInt32(id);
				//Canal en background para los demàs
				networkView.UnreliableRPC("Chatear", uLink.NetworkPlayer.server, idMensaje);
			}
			break;
		}
		
	}
	
	// Obtenemos el componente
	public Component ObtenerComponente(){
		return this;
	}
	

}
