// Stand-in for the uLink networking library: its types (the loopback transport is in Red.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace uLink
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}

	public enum RPCMode { Server, Clients, Others, All }

	public enum NetworkConnectionError { NoError, ConnectionFailed, AlreadyConnectedToServer }

	public enum NetworkDisconnection { Disconnected, LostConnection }

	public struct NetworkPlayer
	{
		public int id;

		public NetworkPlayer(int id) { this.id = id; }

		public static NetworkPlayer server { get { return new NetworkPlayer(0); } }
		public static NetworkPlayer unassigned { get { return new NetworkPlayer(-1); } }

		/// <summary>Kept per player on the local peer, so a copy of the struct sees it too.</summary>
		public object localData
		{
			get { object v; return Network.datosLocales.TryGetValue(id, out v) ? v : null; }
			set { Network.datosLocales[id] = value; }
		}

		public BitStream loginData
		{
			get { BitStream b; return Network.datosDeIngreso.TryGetValue(id, out b) ? b : null; }
		}

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.id == b.id; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.id != b.id; }
		public override bool Equals(object o) { return o is NetworkPlayer && ((NetworkPlayer)o).id == id; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return id.ToString(); }
	}

	/// <summary>Values written in order, read back in the same order.</summary>
	public class BitStream
	{
		internal List<object> valores;
		int posicion;

		public BitStream(IEnumerable<object> valores) { this.valores = valores.ToList(); }

		public T Read<T>()
		{
			T v;
			if (!TryRead(out v)) throw new InvalidOperationException("BitStream sin mas valores de tipo " + typeof(T).Name);
			return v;
		}

		public bool TryRead<T>(out T valor)
		{
			valor = default(T);
			if (posicion >= valores.Count) return false;
			object v = valores[posicion];
			if (!(v is T)) return false;
			valor = (T)v;
			posicion++;
			return true;
		}
	}

	public class NetworkMessageInfo
	{
		public NetworkView networkView;
		public NetworkPlayer sender;
	}

	public class NetworkPlayerApproval
	{
		internal object[] datos = new object[0];
		public NetworkPlayer player;
		public BitStream loginData;

		public void Approve(params object[] datos)
		{
			this.datos = datos;
		}

	}

	public class HostData
	{
		public string ipAddress = "127.0.0.1";
		public int port;
	}

	/// <summary>A master server (a server that commands others): not rebuilt; registrations are logged.</summary>
	public static class MasterServer
	{
		public static bool dedicatedServer;

		/// <summary>
		/// Only tipo, nombre and datos reach the log here; comentario and contrasena are ignored,
		/// whereas uLink sends them with the registration to its master server.
		/// </summary>
		public static void RegisterHost(string tipo, string nombre, string comentario, string contrasena, string datos)
		{
			Debug.Log("MasterServer: registro de " + tipo + " '" + nombre + "' (" + datos + ") sin servidor maestro");
		}
	}
}
