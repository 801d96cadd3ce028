// Stand-in for uLink's Network and NetworkView: a small working replacement over loopback TCP, one JSON message a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;

namespace uLink
{
	public static class Network
	{
		internal class Conexion
		{
			internal TcpClient tcp = new TcpClient();
			StreamWriter escritor;
			internal int jugador;
			internal bool aprobado;

			internal void Abrir() { escritor = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true }; }

			internal void Enviar(JsonObject mensaje)
			{
				try { lock (this) escritor.WriteLine(mensaje.ToJsonString()); }
				catch (Exception) { }
			}

			internal void Cerrar()
			{
				try { tcp.Close(); } catch (Exception) { }
			}
		}

		internal static Dictionary<int, object> datosLocales = new Dictionary<int, object>();
		internal static Dictionary<int, BitStream> datosDeIngreso = new Dictionary<int, BitStream>();
		static ConcurrentQueue<Action> entrantes = new ConcurrentQueue<Action>();
		static List<Conexion> conexiones = new List<Conexion>();
		static List<JsonObject> instanciaciones = new List<JsonObject>();
		static TcpListener escucha;
		static Conexion alServidor;
		static Procesador procesador;
		static bool servidor, cliente;
		static int puerto, siguienteJugador = 1, siguienteVista = 1000, generacion;
		static NetworkPlayer jugadorLocal = NetworkPlayer.unassigned;
		static BitStream datosAprobacion;

		public static bool isAuthoritativeServer;
		public static bool isMessageQueueRunning = true;
		public static bool isServer { get { return servidor; } }
		public static bool isClient { get { return cliente; } }
		public static int listenPort { get { return servidor ? puerto : 0; } }
		public static ulong timeInMillis { get { return (ulong)(Time.time * 1000); } }
		public static NetworkPlayer player { get { return servidor ? NetworkPlayer.server : jugadorLocal; } }
		public static BitStream approvalData { get { return datosAprobacion; } }

		static Network() { Motor.AlReiniciar += Reiniciar; }

		/// <summary>The hidden object that handles the incoming messages on the game loop.</summary>
		internal class Procesador : UnityEngine.MonoBehaviour
		{
			void Update()
			{
				Action accion;
				while (isMessageQueueRunning && entrantes.TryDequeue(out accion))
				{
					try { accion(); }
					catch (Exception e) { Motor.Reportar(e); }
				}
			}
		}

		static void AsegurarProcesador()
		{
			if (procesador != null) return;
			GameObject go = new GameObject("uLink");
			UnityEngine.Object.DontDestroyOnLoad(go);
			procesador = go.AddComponent<Procesador>();
		}

		static void Encolar(int gen, Action accion)
		{
			entrantes.Enqueue(() => { if (gen == generacion) accion(); });
		}

		static void ATodos(string mensaje, object valor)
		{
			foreach (GameObject go in Motor.ObjetosActivos()) Motor.EnviarMensaje(go, mensaje, valor, valor != null, SendMessageOptions.DontRequireReceiver);
		}

		static void Leer(Conexion c, int gen)
		{
			Thread lector = new Thread(() =>
			{
				try
				{
					StreamReader lectura = new StreamReader(c.tcp.GetStream(), Encoding.UTF8);
					string linea;
					while ((linea = lectura.ReadLine()) != null)
					{
						JsonObject mensaje = JsonNode.Parse(linea).AsObject();
						Encolar(gen, () => Recibir(c, mensaje));
					}
				}
				catch (Exception) { }
				Encolar(gen, () => Cerrada(c));
			});
			lector.IsBackground = true;
			lector.Start();
		}

		#region Servidor

		/// <summary>
		/// maximo is ignored, so any number of clients is accepted, whereas uLink refuses
		/// connections beyond the given maximum.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int maximo, int puertoServidor)
		{
			AsegurarProcesador();
			try
			{
				// Listening is on loopback only, so clients on other machines cannot reach this
				// server, unlike uLink, whose server accepts remote connections.
				escucha = new TcpListener(IPAddress.Loopback, puertoServidor);
				escucha.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				escucha.Start();
			}
			catch (Exception e)
			{
				Debug.LogError("uLink: no se pudo escuchar en el puerto " + puertoServidor + ": " + e.Message);
				return NetworkConnectionError.ConnectionFailed;
			}
			servidor = true;
			puerto = puertoServidor;
			int gen = generacion;
			TcpListener propia = escucha;
			Thread aceptador = new Thread(() =>
			{
				while (true)
				{
					Conexion c = new Conexion();
					try
					{
						c.tcp = propia.AcceptTcpClient();
						c.Abrir();
					}
					catch (Exception) { return; }
					Encolar(gen, () => conexiones.Add(c));
					Leer(c, gen);
				}
			});
			aceptador.IsBackground = true;
			aceptador.Start();
			Encolar(gen, () => ATodos("uLink_OnServerInitialized", null));
			return NetworkConnectionError.NoError;
		}

		/// <summary>A PikkoServer cell (a server that commands other machines) is not rebuilt: it serves as InitializeServer.</summary>
		public static NetworkConnectionError InitializeCellServer(int maximo, string ip, int puertoCelda)
		{
			Debug.Log("uLink: PikkoServer " + ip + " no se reconstruye; servidor simple en el puerto " + puertoCelda);
			return InitializeServer(maximo, puertoCelda);
		}

		static void Recibir(Conexion c, JsonObject m)
		{
			switch ((string)m["t"])
			{
				case "conectar":
					c.jugador = siguienteJugador++;
					NetworkPlayer nuevo = new NetworkPlayer(c.jugador);
					datosDeIngreso[c.jugador] = new BitStream(Decodificar(m["datos"]));
					NetworkPlayerApproval aprobacion = new NetworkPlayerApproval { player = nuevo, loginData = new BitStream(Decodificar(m["datos"])) };
					ATodos("uLink_OnPlayerApproval", aprobacion);
					c.aprobado = true;
					c.Enviar(new JsonObject { ["t"] = "aprobado", ["jugador"] = c.jugador, ["datos"] = Codificar(aprobacion.datos) });
					foreach (JsonObject i in instanciaciones) c.Enviar(i);
					ATodos("uLink_OnPlayerConnected", nuevo);
					break;
				case "aprobado":
					jugadorLocal = new NetworkPlayer((int)m["jugador"]);
					datosAprobacion = new BitStream(Decodificar(m["datos"]));
					cliente = true;
					ATodos("uLink_OnConnectedToServer", new IPEndPoint(IPAddress.Loopback, puerto));
					break;
				case "instanciar":
					string nombre = (int)m["dueno"] == jugadorLocal.id ? (string)m["propietario"] : (string)m["proxy"];
					GameObject prefab = Motor.BuscarPrefab(nombre);
					if (prefab == null) { Debug.LogError("uLink: no hay prefab '" + nombre + "'"); return; }
					Copiar(prefab, m);
					break;
				case "destruir":
					foreach (NetworkView v in Vistas((int)m["vista"])) UnityEngine.Object.Destroy(v.gameObject);
					break;
				case "desconectar":
					Cerrada(c);
					break;
				case "rpc":
					RecibirRPC(c, m);
					break;
			}
		}

		static void Cerrada(Conexion c)
		{
			c.Cerrar();
			if (servidor)
			{
				if (!conexiones.Remove(c) || !c.aprobado) return;
				c.aprobado = false;
				ATodos("uLink_OnPlayerDisconnected", new NetworkPlayer(c.jugador));
			}
			else if (c == alServidor)
			{
				alServidor = null;
				bool estaba = cliente;
				Desconectado();
				if (estaba) ATodos("uLink_OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
			}
		}

		static void Desconectado()
		{
			cliente = false;
			jugadorLocal = NetworkPlayer.unassigned;
			datosAprobacion = null;
		}

		static IEnumerable<Conexion> Clientes(int excepto = -1)
		{
			return conexiones.Where(c => c.aprobado && c.jugador != excepto).ToList();
		}

		public static GameObject Instantiate(NetworkPlayer dueno, GameObject proxy, GameObject propietario, GameObject creador, Vector3 posicion, Quaternion rotacion, int grupo, params object[] datosIniciales)
		{
			JsonObject mensaje = new JsonObject
			{
				["t"] = "instanciar", ["vista"] = siguienteVista++, ["dueno"] = dueno.id, ["proxy"] = proxy.name, ["propietario"] = propietario.name,
				["posicion"] = Codificar(new object[] { posicion }), ["rotacion"] = Codificar(new object[] { rotacion }), ["datos"] = Codificar(datosIniciales)
			};
			instanciaciones.Add(mensaje);
			foreach (Conexion c in Clientes()) c.Enviar(mensaje);
			return Copiar(creador, mensaje);
		}

		static GameObject Copiar(GameObject prefab, JsonObject m)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, (Vector3)Decodificar(m["posicion"])[0], (Quaternion)Decodificar(m["rotacion"])[0]);
			NetworkView vista = go.GetComponent<NetworkView>() ?? go.AddComponent<NetworkView>();
			vista.viewID = (int)m["vista"];
			vista.owner = new NetworkPlayer((int)m["dueno"]);
			vista.initialData = new BitStream(Decodificar(m["datos"]));
			Motor.EnviarMensaje(go, "uLink_OnNetworkInstantiate", new NetworkMessageInfo { networkView = vista, sender = NetworkPlayer.server }, true, SendMessageOptions.DontRequireReceiver);
			return go;
		}

		public static void DestroyPlayerObjects(NetworkPlayer jugador)
		{
			foreach (NetworkView v in UnityEngine.Object.FindObjectsOfType<NetworkView>().Where(v => v.owner == jugador && v.viewID >= 1000))
			{
				UnityEngine.Object.Destroy(v.gameObject);
				foreach (Conexion c in Clientes()) c.Enviar(new JsonObject { ["t"] = "destruir", ["vista"] = v.viewID });
			}
		}

		/// <summary>Forgets the player's instantiations, so later players do not get them.</summary>
		public static void RemoveRPCs(NetworkPlayer jugador)
		{
			instanciaciones.RemoveAll(i => (int)i["dueno"] == jugador.id);
		}

		#endregion

		#region Cliente

		/// <summary>
		/// contrasena is never sent or checked here; in uLink a password that does not match the
		/// server's is refused.
		/// </summary>
		public static NetworkConnectionError Connect(string host, int puertoServidor, string contrasena, params object[] datos)
		{
			if (cliente || alServidor != null) return NetworkConnectionError.AlreadyConnectedToServer;
			AsegurarProcesador();
			Conexion c = new Conexion();
			alServidor = c;
			puerto = puertoServidor;
			int gen = generacion;
			JsonObject mensaje = new JsonObject { ["t"] = "conectar", ["datos"] = Codificar(datos) };
			new Thread(() =>
			{
				try
				{
					c.tcp.Connect(host, puertoServidor);
					c.Abrir();
				}
				catch (Exception e)
				{
					Encolar(gen, () =>
					{
						if (alServidor == c) alServidor = null;
						Debug.Log("uLink: no se pudo conectar con " + host + ":" + puertoServidor + " (" + e.Message + ")");
						ATodos("uLink_OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
					});
					return;
				}
				c.Enviar(mensaje);
				Leer(c, gen);
			}) { IsBackground = true }.Start();
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host, string contrasena, params object[] datos)
		{
			return Connect(host.ipAddress, host.port, contrasena, datos);
		}

		public static void Disconnect()
		{
			if (servidor)
			{
				foreach (Conexion c in conexiones) c.Cerrar();
				Reiniciar();
				return;
			}
			Conexion actual = alServidor;
			if (actual == null) return;
			actual.Enviar(new JsonObject { ["t"] = "desconectar" });
			actual.Cerrar();
			alServidor = null;
			Desconectado();
			Encolar(generacion, () => ATodos("uLink_OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
		}

		#endregion

		#region RPC

		internal static void EnviarRPC(NetworkView vista, string metodo, string modo, int destino, object[] argumentos)
		{
			JsonObject m = new JsonObject { ["t"] = "rpc", ["vista"] = vista.viewID, ["metodo"] = metodo, ["modo"] = modo, ["destino"] = destino, ["emisor"] = player.id, ["args"] = Codificar(argumentos) };
			if (servidor)
			{
				if (modo == "All" || modo == "Server" || (modo == "Jugador" && destino == 0)) EjecutarRPC(m);
				if (modo == "Jugador") { foreach (Conexion c in conexiones.Where(c => c.aprobado && c.jugador == destino)) c.Enviar(m); }
				else if (modo != "Server") { foreach (Conexion c in Clientes()) c.Enviar(m); }
				return;
			}
			if (modo == "All") EjecutarRPC(m);
			if (cliente && alServidor != null) alServidor.Enviar(m);
		}

		static void RecibirRPC(Conexion c, JsonObject m)
		{
			if (!servidor)
			{
				EjecutarRPC(m);
				return;
			}
			m["emisor"] = c.jugador;
			string modo = (string)m["modo"];
			int destino = (int)m["destino"];
			if (modo == "Server" || modo == "Others" || modo == "All" || (modo == "Jugador" && destino == 0)) EjecutarRPC(m);
			IEnumerable<Conexion> reenvio = modo == "Clients" ? Clientes() : (modo == "Jugador" ? Clientes().Where(x => x.jugador == destino && destino != 0) : (modo == "Server" ? new Conexion[0] : Clientes(c.jugador)));
			foreach (Conexion otro in reenvio) otro.Enviar(m);
		}

		static IEnumerable<NetworkView> Vistas(int viewID)
		{
			return UnityEngine.Object.FindObjectsOfType<NetworkView>().Where(v => v.viewID == viewID).ToList();
		}

		static void EjecutarRPC(JsonObject m)
		{
			object[] argumentos = Decodificar(m["args"]);
			foreach (NetworkView v in Vistas((int)m["vista"]))
			{
				NetworkMessageInfo info = new NetworkMessageInfo { networkView = v, sender = new NetworkPlayer((int)m["emisor"]) };
				foreach (Component c in v.gameObject.GetComponents<Component>())
				{
					foreach (MethodInfo metodo in Motor.Metodos(c.GetType(), (string)m["metodo"]).Where(x => x.GetCustomAttribute<RPC>() != null))
					{
						ParameterInfo[] p = metodo.GetParameters();
						if (p.Length == argumentos.Length) Motor.Invocar(metodo, c, argumentos);
						else if (p.Length == argumentos.Length + 1 && p[p.Length - 1].ParameterType == typeof(NetworkMessageInfo)) Motor.Invocar(metodo, c, argumentos.Concat(new object[] { info }).ToArray());
					}
				}
			}
		}

		#endregion

		#region Valores

		static JsonArray Codificar(object[] valores)
		{
			JsonArray lista = new JsonArray();
			foreach (object v in valores ?? new object[0])
			{
				if (v is int) lista.Add(new JsonObject { ["i"] = (int)v });
				else if (v is float) lista.Add(new JsonObject { ["f"] = (float)v });
				else if (v is bool) lista.Add(new JsonObject { ["b"] = (bool)v });
				else if (v is string) lista.Add(new JsonObject { ["s"] = (string)v });
				else if (v is Color) { Color c = (Color)v; lista.Add(new JsonObject { ["c"] = new JsonArray(c.r, c.g, c.b, c.a) }); }
				else if (v is Vector3) { Vector3 p = (Vector3)v; lista.Add(new JsonObject { ["v"] = new JsonArray(p.x, p.y, p.z) }); }
				else if (v is Quaternion) { Quaternion q = (Quaternion)v; lista.Add(new JsonObject { ["q"] = new JsonArray(q.x, q.y, q.z, q.w) }); }
				else throw new NotSupportedException("uLink no envia valores de tipo " + (v == null ? "null" : v.GetType().Name));
			}
			return lista;
		}

		static object[] Decodificar(JsonNode nodo)
		{
			List<object> valores = new List<object>();
			foreach (JsonNode n in nodo.AsArray())
			{
				JsonObject o = n.AsObject();
				if (o.ContainsKey("i")) valores.Add((int)o["i"]);
				else if (o.ContainsKey("f")) valores.Add((float)o["f"]);
				else if (o.ContainsKey("b")) valores.Add((bool)o["b"]);
				else if (o.ContainsKey("s")) valores.Add((string)o["s"]);
				else
				{
					float[] f = o.First().Value.AsArray().Select(x => (float)x).ToArray();
					if (o.ContainsKey("c")) valores.Add(new Color(f[0], f[1], f[2], f[3]));
					else if (o.ContainsKey("v")) valores.Add(new Vector3(f[0], f[1], f[2]));
					else valores.Add(new Quaternion(f[0], f[1], f[2], f[3]));
				}
			}
			return valores.ToArray();
		}

		#endregion

		static void Reiniciar()
		{
			generacion++;
			if (escucha != null) { try { escucha.Stop(); } catch (Exception) { } }
			escucha = null;
			foreach (Conexion c in conexiones) c.Cerrar();
			conexiones.Clear();
			if (alServidor != null) alServidor.Cerrar();
			alServidor = null;
			instanciaciones.Clear();
			datosLocales.Clear();
			datosDeIngreso.Clear();
			servidor = false;
			Desconectado();
			isMessageQueueRunning = true;
			Action descartada;
			while (entrantes.TryDequeue(out descartada)) { }
		}
	}

	public class NetworkView : UnityEngine.MonoBehaviour
	{
		public int viewID;
		public NetworkPlayer owner;
		public BitStream initialData;

		public bool isOwner { get { return owner == Network.player; } }

		public void RPC(string metodo, RPCMode modo, params object[] argumentos)
		{
			Network.EnviarRPC(this, metodo, modo.ToString(), -1, argumentos);
		}

		/// <summary>
		/// This goes over the same ordered TCP connection as RPC, so delivery is reliable here,
		/// unlike uLink's unreliable channel.
		/// </summary>
		public void UnreliableRPC(string metodo, NetworkPlayer destino, params object[] argumentos)
		{
			Network.EnviarRPC(this, metodo, "Jugador", destino.id, argumentos);
		}

		public static NetworkView[] FindByOwner(NetworkPlayer jugador)
		{
			return UnityEngine.Object.FindObjectsOfType<NetworkView>().Where(v => v.owner == jugador && v.viewID >= 1000).ToArray();
		}
	}
}
