// Stand-in for UnityEngine's immediate-mode GUI: each control is recorded with its screen rect and answers a fed click.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		public class Control
		{
			public string tipo;
			public string texto;
			public Rect rect;
			public bool habilitado;
		}

		public static bool enabled = true;
		internal static Stack<Vector2> grupos = new Stack<Vector2>();
		internal static Vector2? puntoClic;
		internal static Vector2? puntoFoco;
		static List<Control> actuales = new List<Control>();

		/// <summary>The controls drawn in the last frame.</summary>
		public static List<Control> Controles = new List<Control>();

		internal static void IniciarFrame() { actuales = new List<Control>(); }
		internal static void TerminarFrame() { Controles = actuales; }

		static Rect Absoluto(Rect r)
		{
			Vector2 d = grupos.Count > 0 ? grupos.Peek() : new Vector2(0, 0);
			return new Rect(r.x + d.x, r.y + d.y, r.width, r.height);
		}

		static bool Registrar(string tipo, Rect r, string texto)
		{
			Rect abs = Absoluto(r);
			actuales.Add(new Control { tipo = tipo, texto = texto, rect = abs, habilitado = enabled });
			return enabled && puntoClic.HasValue && abs.Contains(puntoClic.Value);
		}

		public static bool Button(Rect r, string texto) { return Registrar("Button", r, texto); }
		/// <summary>
		/// Uses the same click test as Button, with no held-down state like Unity's RepeatButton
		/// has.
		/// </summary>
		public static bool RepeatButton(Rect r, string texto) { return Registrar("RepeatButton", r, texto); }
		public static bool Toggle(Rect r, bool valor, string texto) { return Registrar("Toggle", r, texto) ? !valor : valor; }
		public static void Label(Rect r, string texto) { Registrar("Label", r, texto); }
		public static void Box(Rect r, string texto) { Registrar("Box", r, texto); }

		public static string TextField(Rect r, string texto)
		{
			Registrar("TextField", r, texto);
			return Escribir(r, texto);
		}

		public static string PasswordField(Rect r, string texto, char mascara)
		{
			Registrar("PasswordField", r, new string(mascara, texto.Length));
			return Escribir(r, texto);
		}

		static string Escribir(Rect r, string texto)
		{
			if (!enabled || !puntoFoco.HasValue || !Absoluto(r).Contains(puntoFoco.Value)) return texto;
			// Typed characters are only appended, minus line breaks, so a backspace character is
			// appended rather than deleting as in Unity.
			return texto + new string(Input.inputString.Where(c => c != '\n' && c != '\r').ToArray());
		}

		public static void BeginGroup(Rect r)
		{
			Rect abs = Absoluto(r);
			grupos.Push(new Vector2(abs.x, abs.y));
		}

		public static void EndGroup()
		{
			if (grupos.Count > 0) grupos.Pop();
		}
	}
}
