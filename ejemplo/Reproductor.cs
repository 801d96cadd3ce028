/*
 * Turns each line of text into simulated input or a report on the running scene, written to the
 * given writer. Programa passes lines to Ejecutar only while Esperando is false, so esperar holds
 * back later commands while frames keep running until Time.time reaches esperaHasta. Any exception
 * a command throws, such as from a missing argument or an inactive object name, is caught and
 * printed, and the run goes on. The constructor also installs PaginaNorma, which answers
 * solicitarLogin by scheduling, through Motor.Despues, a HelloGame message to the first
 * GestionNorma found.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Interpreta los comandos del usuario: esperar, clic, tocar, escribir, teclear, tecla, entrar,
/// salirde, pref, ver, prefs y salir. Hace tambien de pagina de Norma para ExternalCall.
/// </summary>
public class Reproductor
{
	TextWriter salida;
	float esperaHasta = -1f;

	public bool Terminado { get; private set; }
	/// <summary>
	/// The 1e-4 margin ends a wait on the frame whose time reaches esperaHasta despite float
	/// rounding; with esperaHasta at its initial -1 the result is false.
	/// </summary>
	public bool Esperando { get { return Time.time + 1e-4f < esperaHasta; } }

	public Reproductor(TextWriter salida)
	{
		this.salida = salida;
		Application.ManejadorExternalCall = PaginaNorma;
	}

	/// <summary>
	/// La pagina de Norma: a "solicitarLogin" responde HelloGame con el usuario de NORMA_USUARIO.
	/// </summary>
	static void PaginaNorma(string funcion, object[] argumentos)
	{
		string usuario = Environment.GetEnvironmentVariable("NORMA_USUARIO");
		Debug.Log("Pagina: " + funcion);
		if (funcion != "solicitarLogin" || string.IsNullOrEmpty(usuario)) return;
		Motor.Despues(0.1f, () =>
		{
			GestionNorma gestion = UnityEngine.Object.FindObjectsOfType<GestionNorma>().FirstOrDefault();
			if (gestion != null) gestion.gameObject.SendMessage("HelloGame", usuario);
		});
	}

	public void Ejecutar(string linea)
	{
		linea = linea.Trim();
		if (linea.Length == 0 || linea.StartsWith("#")) return;
		// The split stops at three parts, so the last keeps its inner spaces: "escribir Caja hola
		// mundo" gives partes[2] = "hola mundo", while resto holds everything after the command
		// word.
		string[] partes = linea.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string resto = linea.Length > partes[0].Length ? linea.Substring(partes[0].Length).Trim() : string.Empty;
		try
		{
			switch (partes[0])
			{
				case "esperar": esperaHasta = Time.time + Numero(partes[1]); break;
				case "clic": Input.SimularClic(Numero(partes[1]), Numero(partes[2])); break;
				// tocar takes all of resto as the name, so a name with spaces works here, unlike
				// escribir, which only takes partes[1].
				case "tocar": Buscar(resto).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); break;
				case "escribir": Buscar(partes[1]).GetComponent<UILabel>().text = partes.Length > 2 ? partes[2] : string.Empty; break;
				case "teclear": Input.SimularTexto(resto.Replace("\\n", "\n")); break;
				case "tecla": Input.SimularTecla((KeyCode)Enum.Parse(typeof(KeyCode), partes[1], true)); break;
				case "entrar": Disparar(partes, "OnTriggerEnter"); break;
				case "salirde": Disparar(partes, "OnTriggerExit"); break;
				case "pref": PlayerPrefs.SetString(partes[1], partes.Length > 2 ? partes[2] : string.Empty); break;
				case "ver": Ver(); break;
				case "prefs": foreach (string p in PlayerPrefs.Listar()) salida.WriteLine("  " + p); break;
				case "salir": Terminado = true; break;
				default: salida.WriteLine("Comando desconocido: " + partes[0]); break;
			}
		}
		catch (Exception e)
		{
			salida.WriteLine("No se pudo '" + linea + "': " + e.Message);
		}
	}

	static float Numero(string texto) { return float.Parse(texto, CultureInfo.InvariantCulture); }

	static GameObject Buscar(string nombre)
	{
		GameObject go = GameObject.Find(nombre);
		if (go == null) throw new ArgumentException("no hay objeto activo '" + nombre + "'");
		return go;
	}

	static void Disparar(string[] partes, string mensaje)
	{
		// The third part may hold several words, so every part is split again; only the first two
		// names are used, as the trigger and the object whose Collider is sent.
		string[] nombres = partes.Skip(1).SelectMany(p => p.Split(' ')).ToArray();
		GameObject disparador = Buscar(nombres[0]);
		Collider otro = Buscar(nombres[1]).GetComponent<Collider>();
		disparador.SendMessage(mensaje, otro, SendMessageOptions.DontRequireReceiver);
	}

	void Ver()
	{
		salida.WriteLine("Escena " + Application.loadedLevelName);
		// Only active roots and, through VerObjeto, active children are listed, so an inactive
		// object hides its whole subtree.
		foreach (GameObject raiz in Motor.Raices().Where(g => g.activeSelf)) VerObjeto(raiz, "  ");
		salida.WriteLine("Controles:");
		foreach (GUI.Control c in GUI.Controles)
		{
			salida.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} \"{1}\" en {2}{3}", c.tipo, c.texto.Replace("\n", "\\n"), c.rect, c.habilitado ? string.Empty : " (deshabilitado)"));
		}
	}

	void VerObjeto(GameObject go, string sangria)
	{
		UILabel label = go.GetComponent<UILabel>();
		GUIText texto = go.GetComponent<GUIText>();
		// A UILabel takes precedence; a GUIText's text shows only while it is enabled.
		string contenido = label != null ? " \"" + label.text + "\"" : (texto != null && texto.enabled ? " \"" + texto.text + "\"" : string.Empty);
		string lugar = go.transform.parent == null ? " en " + go.transform.position + " girado " + go.transform.rotation.eulerAngles : string.Empty;
		salida.WriteLine(sangria + go.name + contenido + lugar);
		foreach (Transform hijo in go.transform)
		{
			if (hijo.gameObject.activeSelf) VerObjeto(hijo.gameObject, sangria + "  ");
		}
	}
}
