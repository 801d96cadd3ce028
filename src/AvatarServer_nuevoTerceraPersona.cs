/*
 * Authoritative server for the third-person scene, like AvatarServer but with no coin spawning or
 * chat announcements: it starts a standalone or cell server, registers the scene with the master
 * server, passes the scene name on approval and spawns an avatar for each connecting player from
 * their login data.
 */
using UnityEngine;
using uLink;
using Network = uLink.Network;
using MasterServer = uLink.MasterServer;
using NetworkPlayer = uLink.NetworkPlayer;
using NetworkView = uLink.NetworkView;

public class AvatarServer_nuevoTerceraPersona : uLink.MonoBehaviour {
	
	public string gameName = "Snowbox";
	public int port = 7100;
	public int maxConnections = 64;
	public string SpawnTag = string.Empty;
	public GameObject proxyPrefab;
	public GameObject ownerPrefab;
	public GameObject creatorPrefab;
	public bool isCellServer;
	private string level;
	public ChatServer chat;
	
	public string pikkoServerIP = "127.0.0.1";
	public int pikkoServerPort = 4001;
	
	void Awake(){
		// level drops "Servidor" from the scene name and is sent on approval; the client appends
		// "Cliente" to choose its own scene.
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
	}
	
	void uLink_OnPlayerApproval(NetworkPlayerApproval approval){
		approval.Approve(new object[] { level });
	}
	
	
	
	void uLink_OnPlayerConnected(NetworkPlayer player) {
		string username = "Nameless";
		DatosAvatar d = new DatosAvatar();
		
		if(player.loginData != null){
			// The read order must stay username, cuerpo, ojos, boca, sombrero, pelo, cachos,
			// orejas, bigote to match the client's login data.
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
		
		// Skipping players who already own network views keeps one avatar per player.
		if (NetworkView.FindByOwner(player).Length > 0) return;
		
		// Create the avatar
		GameObject[] avatars = GameObject.FindGameObjectsWithTag(SpawnTag);
		// Needs at least one object tagged SpawnTag; integer Random.Range excludes avatars.Length.
		int rand = Random.Range(0, avatars.Length);
		Transform t = avatars[rand].transform;
		
		// The arguments after the group 0 become the proxy's initial data, which
		// AvatarProxy_nuevoTerceraPersona reads back in this order.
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
	}
	
	void uLink_OnPlayerDisconnected(NetworkPlayer player) {
		// Destroys the player's instantiated objects and drops their buffered RPCs so later
		// joiners don't receive them.
		Network.DestroyPlayerObjects(player);
		Network.RemoveRPCs(player);
	}
	
	void uLink_OnHandoverTimeout(NetworkPlayer player) {
		Network.DestroyPlayerObjects(player);
		Network.RemoveRPCs(player);
	}
}
