/*
 * Manages the client's connection to the avatar server. MMO.Conectar and MMO.Desconectar
 * notifications trigger connect and disconnect, and connecting sends the nickname and the saved
 * avatar values as login data. Once connected, the client loads the scene named in the approval
 * data. The PlayerPrefs flag Multiplayer.Conectado blocks repeated connects, and the message queue
 * is paused across scene loads and resumed in OnLevelWasLoaded.
 */
using UnityEngine;
using uLink;
using System;
using Network = uLink.Network;
using NetworkConnectionError = uLink.NetworkConnectionError;
using NetworkDisconnection = uLink.NetworkDisconnection;
using HostData = uLink.HostData;


public class GameClient : uLink.MonoBehaviour,INotificable {

	public string host = "192.168.0.4";
	[NonSerialized] public bool isRedirected = false;
	
	
	void OnLevelWasLoaded () {
		// Resumes network messages that were paused before a scene load, so the new scene's
		// objects receive them.
		Network.isMessageQueueRunning = true;
	}
	
	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"MMO.Conectar");
		NotificationCentre.AgregarObservador(this,"MMO.Desconectar");
	}
	
	void Awake () {
		Network.isAuthoritativeServer = true;
	}

	public void DesconectarMMO(){
		Network.Disconnect();
		PlayerPrefs.SetInt("Multiplayer.Conectado",0);
		NotificationCentre.LanzarNotificacion(this,"MMO.Desconectado");
	}

	public void ConectarMMO(){
		//Comprobamos el nombre
		string username = PlayerPrefs.GetString("Jugador.nickname","jugador");
		
		//Cargamos Datos del avatar
		DatosAvatar d = leerDatosAvatar();
		
		// Connects only while the flag is 0; it is set to 1 on connection and back to 0 on
		// disconnect.
		if(PlayerPrefs.GetInt("Multiplayer.Conectado",0)==0){
			Debug.Log("Conectando...");
			// The login data order is name, cuerpo, ojos, boca, sombrero, pelo, cachos, orejas,
			// bigote, the order in which AvatarServer reads it with TryRead.
			NetworkConnectionError error =  Network.Connect(host, 7101, string.Empty, username,
			                                                d.cuerpo,
			                                                d.ojos,
			                                                d.boca,
			                                                d.sombrero,
			                                                d.pelo,
			                                                d.cachos,
			                                                d.orejas,
			                                                d.bigote);
		
			if (error != NetworkConnectionError.NoError) {
				// Failures are reported by calling uLink_OnFailedToConnect on this GameObject's
				// components.
				SendMessage("uLink_OnFailedToConnect", error);
			}
		}
	}

	public DatosAvatar leerDatosAvatar () {
		DatosAvatar d = new DatosAvatar();
		// Each appearance value defaults to 1 when it was never saved.
		d.cuerpo = PlayerPrefs.GetInt("Jugador.Avatar.Cuerpo",1);
		d.ojos = PlayerPrefs.GetInt("Jugador.Avatar.Ojos",1);
		d.boca = PlayerPrefs.GetInt("Jugador.Avatar.Boca",1);
		d.pelo = PlayerPrefs.GetInt("Jugador.Avatar.Pelo",1);
		d.cachos = PlayerPrefs.GetInt("Jugador.Avatar.Cachos",1);
		d.sombrero = PlayerPrefs.GetInt("Jugador.Avatar.Sombrero",1);
		d.orejas = PlayerPrefs.GetInt("Jugador.Avatar.Orejas",1);
		d.bigote = PlayerPrefs.GetInt("Jugador.Avatar.Bigote",1);
		return d;
	}
	
	public void Connect(string host, int port, string playerName) {
		isRedirected = false;
		// Sends only the player name as login data, without the avatar values that ConectarMMO
		// adds.
		NetworkConnectionError error = Network.Connect(host, port, string.Empty, playerName);
		if (error != NetworkConnectionError.NoError) {
			SendMessage("uLink_OnFailedToConnect", error);
		}
	}
	
	public void Connect(HostData hostData, string playerName) {
		isRedirected = false;
		NetworkConnectionError error = Network.Connect(hostData, string.Empty, playerName);
		if (error != NetworkConnectionError.NoError) {
			SendMessage("uLink_OnFailedToConnect", error);
		}
	}

	void uLink_OnConnectedToServer(System.Net.IPEndPoint server) {
		PlayerPrefs.SetInt("Multiplayer.Conectado",1);

		string level;
		// The approval data must hold the level string; without it, connection handling stops with
		// an exception.
		if (!Network.approvalData.TryRead<string>(out level)) {
			throw new Exception("Can't read string level in uLink.Network.approvalData");
		}
		level = level + "Cliente";
		// An approval of "TerceraPersona" gives "TerceraPersonaCliente"; if another scene is
		// loaded, the queue is paused so messages wait until OnLevelWasLoaded resumes it.
		if (level != Application.loadedLevelName) {
			Application.LoadLevel(level);
			Network.isMessageQueueRunning = false;
		}
	}
	
	void uLink_OnRedirectingToServer(System.Net.IPEndPoint newServer) {
		isRedirected = true;
	}
	
	void uLink_OnDisconnectedFromServer(NetworkDisconnection mode) {
		PlayerPrefs.SetInt("Multiplayer.Conectado",0);
		// A lost connection returns to TerceraPersonaCliente with messages paused; any other
		// disconnect reloads the current scene.
		if (mode == NetworkDisconnection.LostConnection) {
			Network.isMessageQueueRunning = false;
			string level = "TerceraPersonaCliente";
			Application.LoadLevel(level);

		} else {
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void RecibirNotificacion(Notification n){
		switch(n.name){
			case "MMO.Conectar":
				ConectarMMO();
				break;
			case "MMO.Desconectar":
				DesconectarMMO();
				break;
			
		}
		
	}
	
	void FixedUpdate(){
	}
	
	public Component ObtenerComponente(){
		return this;
	}

}
