/*
 * Builds the two sides of the networked social world. PrefabsMMO creates nine prefabs in a fixed
 * order: three avatar roles, three coin roles, then three avatar roles for the newer variant. The
 * server picks them by position, so that order must be kept. The server scene sets up the chat
 * view, tagged spawn points and one of two server components chosen by Variante. The client scene
 * sets up the connector, game client, chat display and buttons that send multiplayer
 * notifications.
 */
using UnityEngine;

/// <summary>El mundo social: el servidor MMO y el cliente, con sus prefabs de avatar y de moneda.</summary>
public static partial class Escenas
{
	/// <summary>Con "nuevo" como segundo argumento, el servidor usa AvatarServer_nuevoTerceraPersona.</summary>
	public static string Variante = string.Empty;

	public const int PUERTO_MMO = 7101;
	/// <summary>
	/// Used as the chat NetworkView id on both the server and the client scene, so both sides set
	/// the same view id.
	/// </summary>
	const int VISTA_CHAT = 1;

	/// <summary>Un avatar de red: vista, modelos con su aspecto, baile, chat rapido con globos y el nombre.</summary>
	static GameObject PrefabAvatar<T>(string nombre) where T : Component, new()
	{
		// The avatar roles differ only in the component T. Everything else is identical: network
		// view, controller, five avatar models, animation, dance, chat with three hidden balloons,
		// and a name label.
		GameObject avatar = Motor.CrearPrefab(nombre);
		avatar.tag = "Player";
		avatar.AddComponent<uLink.NetworkView>();
		avatar.AddComponent<CharacterController>();
		avatar.AddComponent<T>();
		avatar.AddComponent<IniciadorAvatar>().avatares = ModelosAvatar(avatar);
		avatar.AddComponent<AnimacionesProxy>();
		avatar.AddComponent<ControlBaile>();
		avatar.AddComponent<ControlChat>();
		GameObject[] globos = new GameObject[3];
		for (int i = 0; i < globos.Length; i++) globos[i] = Inactivo(Objeto("Globo" + (i + 1), avatar));
		avatar.AddComponent<GestorMensajesChat>().mensajes = globos;
		UILabel etiqueta = Etiqueta("Nombre", avatar);
		etiqueta.gameObject.AddComponent<EtiquetaNombreJugador>().label = etiqueta;
		return avatar;
	}

	static GameObject PrefabMoneda(string nombre)
	{
		GameObject moneda = Motor.CrearPrefab(nombre);
		moneda.AddComponent<uLink.NetworkView>();
		moneda.AddComponent<Collider>();
		moneda.AddComponent<Renderer>();
		moneda.AddComponent<PickMoneda>();
		return moneda;
	}

	static GameObject[] PrefabsMMO()
	{
		// Indices 0 to 2 are avatars, 3 to 5 are coins and 6 to 8 are new-variant avatars,
		// matching the indices TerceraPersonaServidor reads.
		return new[]
		{
			PrefabAvatar<AvatarProxy>("AvatarProxy"), PrefabAvatar<AvatarOwner>("AvatarDueno"), PrefabAvatar<AvatarCreator>("AvatarCreador"),
			PrefabMoneda("MonedaProxy"), PrefabMoneda("MonedaDueno"), PrefabMoneda("MonedaCreador"),
			PrefabAvatar<AvatarProxy_nuevoTerceraPersona>("AvatarProxyNuevo"), PrefabAvatar<AvatarOwner_nuevoTerceraPersona>("AvatarDuenoNuevo"),
			PrefabAvatar<AvatarCreator_nuevoTerceraPersona>("AvatarCreadorNuevo")
		};
	}

	static void TerceraPersonaServidor()
	{
		GameObject[] prefabs = PrefabsMMO();
		GameObject chat = Objeto("Chat");
		chat.AddComponent<uLink.NetworkView>().viewID = VISTA_CHAT;
		ChatServer chatServer = chat.AddComponent<ChatServer>();
		// Two avatar spawn points at x = 0 and x = 3, and below them two coin spawn points at (0,
		// 0, 10) and (5, 0, 10).
		for (int i = 0; i < 2; i++) Objeto("AparicionAvatar" + i, null, "spawnAvatar").transform.position = new Vector3(i * 3, 0, 0);
		for (int i = 0; i < 2; i++) Objeto("AparicionMoneda" + i, null, "spawnMoneda").transform.position = new Vector3(i * 5, 0, 10);

		GameObject servidor = Objeto("Servidor");
		// When Variante equals "nuevo", the newer server gets prefabs 6 to 8 and no coin prefabs.
		// The return keeps AvatarServer from also being added.
		if (Variante == "nuevo")
		{
			AvatarServer_nuevoTerceraPersona nuevo = servidor.AddComponent<AvatarServer_nuevoTerceraPersona>();
			nuevo.port = PUERTO_MMO;
			nuevo.SpawnTag = "spawnAvatar";
			nuevo.proxyPrefab = prefabs[6];
			nuevo.ownerPrefab = prefabs[7];
			nuevo.creatorPrefab = prefabs[8];
			nuevo.chat = chatServer;
			return;
		}
		AvatarServer avatarServer = servidor.AddComponent<AvatarServer>();
		avatarServer.port = PUERTO_MMO;
		avatarServer.SpawnTag = "spawnAvatar";
		avatarServer.proxyPrefab = prefabs[0];
		avatarServer.ownerPrefab = prefabs[1];
		avatarServer.creatorPrefab = prefabs[2];
		avatarServer.coinProxyPrefab = prefabs[3];
		avatarServer.coinOwnerPrefab = prefabs[4];
		avatarServer.coinCreatorPrefab = prefabs[5];
		avatarServer.chat = chatServer;
	}

	static void TerceraPersonaCliente()
	{
		Comunicacion();
		// Builds the same nine prefabs as the server; the returned array is not kept.
		PrefabsMMO();
		Objeto("Cliente").AddComponent<GameClient>().host = "127.0.0.1";

		GameObject lista = Objeto("ListaMensajes");
		lista.AddComponent<GUIText>();
		lista.AddComponent<MessageList>();
		GameObject chat = Objeto("Chat");
		chat.AddComponent<uLink.NetworkView>().viewID = VISTA_CHAT;
		chat.AddComponent<GUIText>();
		// The chat client is linked to the MessageList on the list object created above.
		chat.AddComponent<ChatClient>().messageList = lista.GetComponent<MessageList>();

		UILabel nombre = Etiqueta("MiNombre");
		nombre.gameObject.AddComponent<MostrarNombreAvatar>().label = nombre;
		Boton("Conectar", "MMO.Conectar");
		Boton("Bailar", "Multiplayer.Bailar");
		// Three chat buttons send idMensaje "1", "2" and "3".
		for (int i = 1; i <= 3; i++) Boton("Mensaje" + i, "Multiplayer.MenuChat.Mensaje", null, "idMensaje", "" + i);
		Boton("Salir", "Multiplayer.Salir");
		// The disconnect object stays inactive until Multiplayer.Salir activates it.
		GameObject desconexion = Inactivo(Objeto("Desconexion"));
		desconexion.AddComponent<Desconectar>();
		Objeto("AvisosMundo").AddComponent<ActivarEnNotificacion>().objetosActivables = new[]
		{
			new ActivarEnNotificacion.ObjetosYNotificacion { gameobjects = new[] { desconexion }, notificacion = "Multiplayer.Salir", activar = true, correrEnEstado = true }
		};
		TutorialAntiguo();
	}
}
