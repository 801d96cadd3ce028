// Stand-in for UnityEngine's static services: Time, Input, PlayerPrefs, Debug, Application, Screen, Handheld, Social, attributes and enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double tiempo;
		public static float timeScale = 1f;

		public static float time { get { return (float)tiempo; } }
		public static float deltaTime { get { return Motor.PASO * timeScale; } }

		/// <summary>
		/// Time.time grows by the fixed step whatever timeScale is, unlike Unity's, which is
		/// scaled; deltaTime here is scaled but never varies between frames.
		/// </summary>
		internal static void Avanzar() { tiempo += Motor.PASO; }
	}

	public enum KeyCode { None, Backspace, Return, Escape, Space }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>What the player feeds for one frame; emptied after the frame.</summary>
	public static class Input
	{
		static Vector3 raton;
		static bool clic;
		static HashSet<KeyCode> teclas = new HashSet<KeyCode>();
		static string texto = string.Empty;

		public static Vector3 mousePosition { get { return raton; } }
		public static string inputString { get { return texto; } }
		public static int touchCount { get { return 0; } }

		/// <summary>
		/// Down, held and Up are all true in the same frame of a simulated click, unlike Unity,
		/// where press and release fall on separate frames; the key queries below behave the same
		/// way.
		/// </summary>
		public static bool GetMouseButtonDown(int boton) { return clic && boton == 0; }
		public static bool GetMouseButtonUp(int boton) { return clic && boton == 0; }
		public static bool GetMouseButton(int boton) { return clic && boton == 0; }
		public static bool GetKeyDown(KeyCode tecla) { return teclas.Contains(tecla); }
		public static bool GetKeyUp(KeyCode tecla) { return teclas.Contains(tecla); }
		public static bool GetKey(KeyCode tecla) { return teclas.Contains(tecla); }
		public static Touch GetTouch(int i) { throw new ArgumentOutOfRangeException("i"); }
		/// <summary>
		/// Any axis name gives 0 here; Unity reads the configured axis and throws for a name that
		/// is not set up.
		/// </summary>
		public static float GetAxis(string eje) { return 0f; }

		/// <summary>A click at a screen point given with y downwards, as the IMGUI rects are.</summary>
		public static void SimularClic(float x, float y)
		{
			clic = true;
			raton = new Vector3(x, Screen.height - y, 0f);
			GUI.puntoClic = new Vector2(x, y);
			GUI.puntoFoco = GUI.puntoClic;
		}

		public static void SimularTexto(string t) { texto += t; }
		public static void SimularTecla(KeyCode tecla) { teclas.Add(tecla); }

		internal static void Limpiar()
		{
			clic = false;
			teclas.Clear();
			texto = string.Empty;
			GUI.puntoClic = null;
		}
	}

	/// <summary>Prefs in memory, typed as in Unity.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> valores = new Dictionary<string, object>();

		public static void SetInt(string clave, int valor) { valores[clave] = valor; }
		public static void SetFloat(string clave, float valor) { valores[clave] = valor; }
		public static void SetString(string clave, string valor) { valores[clave] = valor; }
		public static int GetInt(string clave, int defecto = 0) { object v; return valores.TryGetValue(clave, out v) && v is int ? (int)v : defecto; }
		public static float GetFloat(string clave, float defecto = 0f) { object v; return valores.TryGetValue(clave, out v) && v is float ? (float)v : defecto; }
		public static string GetString(string clave, string defecto = "") { object v; return valores.TryGetValue(clave, out v) && v is string ? (string)v : defecto; }
		public static void DeleteKey(string clave) { valores.Remove(clave); }
		public static void DeleteAll() { valores.Clear(); }
		public static void Save() { }

		public static IEnumerable<string> Listar()
		{
			return valores.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)).ToList();
		}
	}

	public static class Debug
	{
		public static Action<string> Salida = Console.WriteLine;

		public static void Log(object mensaje) { Salida(Convert.ToString(mensaje, CultureInfo.InvariantCulture)); }
		public static void LogError(object mensaje) { Salida("Error: " + mensaje); }
	}

	public static class Application
	{
		internal static string nombreEscena = string.Empty;
		internal static int indiceEscena = -1;

		/// <summary>The page the game runs in: gets ExternalCall's calls.</summary>
		public static Action<string, object[]> ManejadorExternalCall;

		public static string loadedLevelName { get { return nombreEscena; } }
		public static int loadedLevel { get { return indiceEscena; } }
		public static string absoluteURL { get { return Environment.GetEnvironmentVariable("UNITY_ABSOLUTE_URL") ?? string.Empty; } }

		public static void LoadLevel(string nombre) { Motor.PedirEscena(nombre); }
		public static void LoadLevel(int indice) { Motor.PedirEscena(Motor.NombreEscena(indice)); }

		public static void ExternalCall(string funcion, params object[] argumentos)
		{
			if (ManejadorExternalCall != null) ManejadorExternalCall(funcion, argumentos);
			else Debug.Log("ExternalCall " + funcion + " sin pagina");
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed here; Unity reports the real window or screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	/// <summary>A device's activity indicator: no-op.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle estilo) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	/// <summary>Game Center (a sign-in service): plain stand-in answering from the setting GAMECENTER_ID.</summary>
	public static class Social
	{
		public static UsuarioLocal localUser = new UsuarioLocal();

		static Social() { Motor.AlReiniciar += () => localUser = new UsuarioLocal(); }

		public class UsuarioLocal
		{
			public bool authenticated;
			public string id = string.Empty;
			public string userName = string.Empty;

			public void Authenticate(Action<bool> respuesta)
			{
				Motor.Despues(0.1f, () =>
				{
					string idJugador = Environment.GetEnvironmentVariable("GAMECENTER_ID");
					authenticated = !string.IsNullOrEmpty(idJugador);
					id = authenticated ? idJugador : string.Empty;
					userName = id;
					respuesta(authenticated);
				});
			}
		}
	}

	public class WaitForSeconds
	{
		internal float segundos;
		public WaitForSeconds(float segundos) { this.segundos = segundos; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	/// <summary>
	/// The type is discarded, so nothing is added; Unity adds the required component when this
	/// class is added.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type tipo) { } }
}
