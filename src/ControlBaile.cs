using UnityEngine;
using uLink;
using Network = uLink.Network;
using RPCMode = uLink.RPCMode;

public class ControlBaile : uLink.MonoBehaviour,INotificable {
	
	const int NUM_BAILES = 2;

	float lastDanceTime;
	public float maxTimeBetween = 12f;

	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"Multiplayer.Bailar");
		// Set far in the past so the first notification can trigger a dance at once.
		lastDanceTime = -100f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// Me llega el RPC
	[RPC]
	void DoDance(int idBaile, uLink.NetworkMessageInfo info){
		// The server only relays the dance. Only clients animate the proxy.
		if(Network.isClient){
			//Mando el mensaje al proxy
			SendMessage ("BailarProxy", idBaile,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Funcion que me llega del RPC from proxy
	[RPC]
	void Bailar(int idBaile, uLink.NetworkMessageInfo info){
		//Envio al resto de los usuarios que danzan
		networkView.RPC("DoDance", RPCMode.Others, idBaile);
	}

	// Recibo la notificación de que toca bailar
	public void RecibirNotificacion(Notification n){
		switch(n.name){
			case "Multiplayer.Bailar":
				// Only the owner starts a dance, and at most once every maxTimeBetween seconds.
				if(networkView.isOwner && Time.time - lastDanceTime > maxTimeBetween ){
					// The integer upper bound is exclusive, so with NUM_BAILES at 2 the id is 0 or
					// 1.
					int idBaile = Random.Range(0,NUM_BAILES);
					// Animo al local
					SendMessage ("BailarOwner", idBaile,SendMessageOptions.DontRequireReceiver);
					// Lanzo la notificación
					NotificationCentre.LanzarNotificacion(this,"Jugador.Baila");
					// Canal en background para los demàs
					networkView.UnreliableRPC("Bailar", uLink.NetworkPlayer.server, idBaile);
					lastDanceTime = Time.time;
				}
			break;
		}

	}

	
	// Obtenemos el componente
	public Component ObtenerComponente(){
		return this;
	}
}
