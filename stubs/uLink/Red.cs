// Stand-in for uLink's Network and NetworkView.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace uLink
{
	public static class Network
	{
		internal static Dictionary<int, object> datosLocales = new Dictionary<int, object>();
		internal static Dictionary<int, BitStream> datosDeIngreso = new Dictionary<int, BitStream>();

		public static bool isAuthoritativeServer;
		public static bool isMessageQueueRunning = true;
		public static bool isServer { get { return false; } }
		public static bool isClient { get { return false; } }
		public static int listenPort { get { return 0; } }
		public static ulong timeInMillis { get { return (ulong)(Time.time * 1000); } }
		public static NetworkPlayer player { get { return NetworkPlayer.unassigned; } }
		public static BitStream approvalData { get { return null; } }

		public static NetworkConnectionError InitializeServer(int maximo, int puerto) { throw new NotImplementedException(); }
		public static NetworkConnectionError InitializeCellServer(int maximo, string ip, int puerto) { throw new NotImplementedException(); }
		public static NetworkConnectionError Connect(string host, int puerto, string contrasena, params object[] datos) { throw new NotImplementedException(); }
		public static NetworkConnectionError Connect(HostData host, string contrasena, params object[] datos) { throw new NotImplementedException(); }
		public static void Disconnect() { throw new NotImplementedException(); }
		public static void DestroyPlayerObjects(NetworkPlayer jugador) { throw new NotImplementedException(); }
		public static void RemoveRPCs(NetworkPlayer jugador) { throw new NotImplementedException(); }

		public static GameObject Instantiate(NetworkPlayer dueno, GameObject proxy, GameObject propietario, GameObject creador, Vector3 posicion, Quaternion rotacion, int grupo, params object[] datosIniciales)
		{
			throw new NotImplementedException();
		}
	}

	public class NetworkView : UnityEngine.MonoBehaviour
	{
		public int viewID;
		public NetworkPlayer owner;
		public BitStream initialData;

		public bool isOwner { get { return owner == Network.player; } }

		public void RPC(string metodo, RPCMode modo, params object[] argumentos) { throw new NotImplementedException(); }
		public void UnreliableRPC(string metodo, NetworkPlayer destino, params object[] argumentos) { throw new NotImplementedException(); }

		public static NetworkView[] FindByOwner(NetworkPlayer jugador) { throw new NotImplementedException(); }
	}
}
