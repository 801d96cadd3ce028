/*
 * Runs the authoritative server for an avatar scene: it starts as a standalone or cell server,
 * registers with the master server and spawns coins at tagged points. Approval gives each client
 * the scene name, and connection spawns an avatar from the login data. Disconnection or handover
 * timeout removes that player's objects and buffered RPCs.
 */
using UnityEngine;
using uLink;
using Network = uLink.Network;
using MasterServer = uLink.MasterServer;
using NetworkPlayer = uLink.NetworkPlayer;
using NetworkView = uLink.NetworkView;

public class AvatarServer : uLink.MonoBehaviour {

	public string gameName = "Snowbox";
	public int port = 7100;
	public int maxConnections = 64;
	public string SpawnTag = string.Empty;
	public GameObject proxyPrefab;
	public GameObject ownerPrefab;
	public GameObject creatorPrefab;
	public GameObject coinCreatorPrefab;
	public GameObject coinOwnerPrefab;
	public GameObject coinProxyPrefab;
	public bool isCellServer;
	private string level;
	public ChatServer chat;
	public int coinsRemaining;

	public string pikkoServerIP = "127.0.0.1";
	public int pikkoServerPort = 4001;
	public float timeTilSpawnCoins = 20f;
	
	void Awake(){
		// Strips "Servidor" so clients get a base name: for a scene "TerceraPersonaServidor",
		// level is "TerceraPersona", which GameClient turns into "TerceraPersonaCliente".
		level = Application.loadedLevelName.Replace("Servidor", string.Empty);
		Network.isAuthoritativeServer = true;
		if (isCellServer) {
			Network.InitializeCellServer(maxConnections, pikkoServerIP, pikkoServerPort);
		} else {
			Network.InitializeServer(maxConnections, port);
		}
	}

	void uLink_OnServerInitialized(){
		Debug.Log ("Server successfully started on port " + Network.listenPort);
		MasterServer.dedicatedServer = true;
		MasterServer.RegisterHost("Snowbox", gameName, string.Empty, string.Empty, level);
		CheckCoins();
	}

	void CheckCoins () {
		// Coins spawn only when the counter is at or below zero, and a negative count is reset
		// first so the increments in SpawnCoins start from zero.
		if (coinsRemaining <= 0) {
			coinsRemaining = 0;
			SpawnCoins();
		}
	}

	void SpawnCoins () {
		GameObject[] findSpawns = GameObject.FindGameObjectsWithTag("spawnMoneda");
		Debug.Log("Spawn moneda");
		foreach (GameObject spawnPoint in findSpawns) {
			Network.Instantiate(Network.player, coinProxyPrefab, coinOwnerPrefab, coinCreatorPrefab, spawnPoint.transform.position, spawnPoint.transform.rotation, 0); 
			// Starting from 0, three spawnMoneda points leave the counter at 3; with none, nothing
			// spawns and it stays 0.
			coinsRemaining++;
		}
	}

	void uLink_OnPlayerApproval(NetworkPlayerApproval approval){
		approval.Approve(new object[] { level });
	}



	void uLink_OnPlayerConnected(NetworkPlayer player) {
		string username = "Nameless";
		DatosAvatar d = new DatosAvatar();
		
		if(player.loginData != null){
			// Login fields are read in the order GameClient.ConectarMMO sends them, with sombrero
			// fourth, unlike the initial-data order below.
			player.loginData.TryRead<string>(out username);
			player.loginData.TryRead<int>(out d.cuerpo);
			player.loginData.TryRead<int>(out d.ojos);
			player.loginData.TryRead<int>(out d.boca);
			player.loginData.TryRead<int>(out d.sombrero);
			player.loginData.TryRead<int>(out d.pelo);
			player.loginData.TryRead<int>(out d.cachos);
			player.loginData.TryRead<int>(out d.orejas);
			player.loginData.TryRead<int>(out d.bigote);
		}

		// A player who already owns any network view gets no new avatar and no join message.
		if (NetworkView.FindByOwner(player).Length > 0) return;

		// Create the avatar
		GameObject[] avatars = GameObject.FindGameObjectsWithTag(SpawnTag);
		// Integer Random.Range excludes the upper bound, so the index is valid; at least one
		// object tagged SpawnTag must exist or the indexing throws.
		int rand = Random.Range(0, avatars.Length);
		Transform t = avatars[rand].transform;
		
		Network.Instantiate(player, proxyPrefab, ownerPrefab, creatorPrefab,
		                    t.position,
		                    t.rotation,
		                    0,
		                    d.cuerpo,
		                    d.ojos,
		                    d.boca,
		                    d.pelo,
		                    d.cachos,
		                    d.orejas,
		                    d.bigote,
		                    d.sombrero,
		                    username);

		chat.Chat(username + " has joined", Color.white);
	}

	void uLink_OnPlayerDisconnected(NetworkPlayer player) {
		// When localData is null or not an AvatarCreator, the quit message is skipped but cleanup
		// still runs.
		AvatarCreator avatarCreator = player.localData as AvatarCreator;
		
		if (avatarCreator != null) chat.Chat(avatarCreator.playerName + " has quit", Color.white);
		
		Network.DestroyPlayerObjects(player);
		Network.RemoveRPCs(player);
	}

	void uLink_OnHandoverTimeout(NetworkPlayer player) {
		Network.DestroyPlayerObjects(player);
		Network.RemoveRPCs(player);
	}
}
