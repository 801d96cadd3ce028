/*
 * Builds the start scene and the tutorial scene, and provides the tutorial helpers the other
 * scenes use. Estado turns flat pairs of names and notifications into a state with its
 * transitions. MaquinaTutorial places the states on a tagged EstadosTutorial object, and maps each
 * state name to objects that it switches off and hands to AccionesTutorial. TutorialAntiguo adds
 * the older Tutorial component with the shared two-state order. The tutorial scene chains welcome,
 * login, two slides and a dragon message through these states, ending in a state whose object
 * loads the avatar editor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Las escenas de inicio y del tutorial.</summary>
public static partial class Escenas
{
	/// <summary>
	/// Shared by Inicio and TutorialAntiguo; ActivadorEstadoTutorial in the tutorial scene pairs
	/// one plane with each of these two states.
	/// </summary>
	static readonly global::Tutorial.EstadosTutorial[] ORDEN_TUTORIAL =
	{
		global::Tutorial.EstadosTutorial.kTutorialLogin,
		global::Tutorial.EstadosTutorial.kTutorialIntro1
	};

	/// <summary>El tutorial antiguo: guarda su estado entre escenas y arranca la actividad de cada escena.</summary>
	static global::Tutorial TutorialAntiguo(GameObject construccion = null, GameObject terceraPersona = null)
	{
		global::Tutorial tutorial = Objeto("TutorialAntiguo").AddComponent<global::Tutorial>();
		tutorial.ordenEstados = ORDEN_TUTORIAL;
		// Given an empty array rather than null.
		tutorial.planos = new GameObject[0];
		tutorial.gameObjectConstruccion = construccion;
		tutorial.gameObjectTerceraPersona = terceraPersona;
		return tutorial;
	}

	/// <summary>Un estado del tutorial y sus cambios: pares de siguiente estado y notificacion.</summary>
	static EstadosDeTutorial.InfoEstadoTutorial Estado(string nombre, params string[] cambios)
	{
		EstadosDeTutorial.InfoEstadoTutorial estado = new EstadosDeTutorial.InfoEstadoTutorial { nombre = nombre };
		List<EstadosDeTutorial.CambioEstado> siguientes = new List<EstadosDeTutorial.CambioEstado>();
		// Arguments are read as (next state, notification) pairs, and an odd trailing argument is
		// ignored. Estado("Slide1", "Slide2", "Tutorial.ClickSiguiente") gives one change to
		// Slide2 on that notification, while Estado("Fin") gives none.
		for (int i = 0; i + 1 < cambios.Length; i += 2) siguientes.Add(new EstadosDeTutorial.CambioEstado { nombre = cambios[i], notificacionCondicion = cambios[i + 1] });
		estado.siguientesEstados = siguientes.ToArray();
		return estado;
	}

	/// <summary>Los estados del tutorial y, por cada estado, los objetos que AccionesTutorial activa.</summary>
	static void MaquinaTutorial(EstadosDeTutorial.InfoEstadoTutorial[] estados, params object[] estadoYObjetos)
	{
		GameObject go = Objeto("EstadosTutorial", null, "estadostutorial");
		go.AddComponent<EstadosDeTutorial>().estadosTutorial = estados;
		List<AccionesTutorial.MapAccionesTutorial> mapa = new List<AccionesTutorial.MapAccionesTutorial>();
		// estadoYObjetos alternates a state name string and a GameObject array. The casts throw
		// InvalidCastException if that order is broken, and an odd trailing entry is skipped.
		for (int i = 0; i + 1 < estadoYObjetos.Length; i += 2)
		{
			GameObject[] objetos = (GameObject[])estadoYObjetos[i + 1];
			// Every mapped object is deactivated before the map is stored, so each one starts off.
			foreach (GameObject o in objetos) o.SetActive(false);
			mapa.Add(new AccionesTutorial.MapAccionesTutorial { estado = (string)estadoYObjetos[i], objetos = objetos });
		}
		go.AddComponent<AccionesTutorial>().objetosActivados = mapa.ToArray();
	}

	static GameObject Continuar(string nombre, GameObject padre)
	{
		GameObject boton = Objeto(nombre, padre);
		boton.AddComponent<ContinuarNGUI>();
		return boton;
	}

	static void Inicio()
	{
		// The start scene gets only the older Tutorial with the shared order and the start
		// handler, with no API connector.
		global::Tutorial tutorial = Objeto("Inicio").AddComponent<global::Tutorial>();
		tutorial.ordenEstados = ORDEN_TUTORIAL;
		tutorial.planos = new GameObject[0];
		Objeto("InicioDelJuego").AddComponent<ManejarInicioJuego>();
	}

	static void Tutorial()
	{
		Comunicacion();
		Objeto("GestionFacebook", null, "gestionfacebook").AddComponent<GestionFacebook>();
		Objeto("GestionNorma", null, "gestionnorma").AddComponent<GestionNorma>();
		Objeto("GestionGameCenter", null, "gestiongamecenter").AddComponent<GestionGameCenter>();

		GameObject login = Objeto("Login");
		login.AddComponent<global::Login>();

		GameObject bienvenida = Objeto("Bienvenida");
		Etiqueta("TextoBienvenida", bienvenida, "Bienvenido");
		Continuar("ContinuarBienvenida", bienvenida);

		GameObject dragon = Objeto("Dragon");
		GameObject puntoSlide1 = Objeto("PuntoSlide1");
		puntoSlide1.transform.position = new Vector3(2, 0, 5);
		// The glow and help objects start inactive. Slide1 gets the glow through
		// ActivarTemporalmente, and the help object is activated by Efectos on
		// Tutorial.MostrarAyuda, which slide2 sends.
		GameObject brillo = Inactivo(Objeto("Brillo"));
		GameObject ayuda = Inactivo(Objeto("Ayuda"));

		GameObject slide1 = Objeto("Slide1");
		Etiqueta("TextoSlide1", slide1, "Este es tu mundo");
		Continuar("ContinuarSlide1", slide1);
		MoverEnEstado mover = slide1.AddComponent<MoverEnEstado>();
		mover.objeto = dragon.transform;
		mover.posicion = puntoSlide1.transform;
		slide1.AddComponent<ActivarTemporalmente>().objeto = brillo;

		GameObject slide2 = Objeto("Slide2");
		Etiqueta("TextoSlide2", slide2, "Construye con bloques");
		Continuar("ContinuarSlide2", slide2);
		slide2.AddComponent<EnviarNotificacionEnEstado>().notificaciones = new[] { "Tutorial.MostrarAyuda" };

		GameObject mensajeDragon = Objeto("MensajeDragon");
		Etiqueta("TextoDragon", mensajeDragon, "Ahora crea tu avatar");
		// The dragon message continues by button and, through NotificacionEnEstado, sends
		// Tutorial.DragonHabla with texto "avatar".
		mensajeDragon.AddComponent<MensajeDragon>().modoContinuar = global::MensajeDragon.ModoContinuarDragon.kContinuarConBoton;
		NotificacionEnEstado habla = mensajeDragon.AddComponent<NotificacionEnEstado>();
		habla.notificacion = "Tutorial.DragonHabla";
		habla.parametros = new[] { new NotificacionEnEstado.ParametrosNotificacion { nombreParametro = "texto", valorParametro = "avatar" } };
		mensajeDragon.AddComponent<ActivarDesactivarAudio>();

		GameObject irAlEditor = Objeto("IrAlEditor");
		irAlEditor.AddComponent<CambioAEscena>().nombreEscena = "EditorAvatar";

		GameObject efectos = Objeto("Efectos");
		efectos.AddComponent<AudioSource>();
		// The click sound is tied to Tutorial.ClickSiguiente, the same notification that advances
		// most of the states below.
		efectos.AddComponent<AudioEnNotificacion>().audios = new[] { new AudioEnNotificacion.AudioANotificacion { notificacion = "Tutorial.ClickSiguiente", audio = new AudioClip { name = "clic" } } };
		efectos.AddComponent<ActivarEnNotificacion>().objetosActivables = new[]
		{
			new ActivarEnNotificacion.ObjetosYNotificacion { gameobjects = new[] { ayuda }, notificacion = "Tutorial.MostrarAyuda", activar = true }
		};

		// Both LoginFacebookNorma and Login lead to Slide1 on Tutorial.ActivarPrimerSlide and
		// share the login object. Every other step advances on Tutorial.ClickSiguiente, from
		// Inicio through Dragon to EditorAvatar, whose object changes to the editor scene.
		MaquinaTutorial(new[]
		{
			Estado("Inicio", "LoginFacebookNorma", "Tutorial.ClickSiguiente"),
			Estado("LoginFacebookNorma", "Slide1", "Tutorial.ActivarPrimerSlide"),
			Estado("Login", "Slide1", "Tutorial.ActivarPrimerSlide"),
			Estado("Slide1", "Slide2", "Tutorial.ClickSiguiente"),
			Estado("Slide2", "Dragon", "Tutorial.ClickSiguiente"),
			Estado("Dragon", "EditorAvatar", "Tutorial.ClickSiguiente")
		},
			"Inicio", new[] { bienvenida },
			"LoginFacebookNorma", new[] { login },
			"Login", new[] { login },
			"Slide1", new[] { slide1 },
			"Slide2", new[] { slide2 },
			"Dragon", new[] { mensajeDragon },
			"EditorAvatar", new[] { irAlEditor });

		TutorialAntiguo();
		// planoLogin starts active and planoIntro inactive, and they are paired in that order with
		// the two states of ORDEN_TUTORIAL.
		GameObject planoLogin = Objeto("PlanoLogin"), planoIntro = Inactivo(Objeto("PlanoIntro"));
		Objeto("ActivadorEstados").AddComponent<ActivadorEstadoTutorial>().objetosTutorial = new[]
		{
			new ActivadorEstadoTutorial.ObjetoEstadoTutorial { objeto = planoLogin, estadoTutorial = global::Tutorial.EstadosTutorial.kTutorialLogin },
			new ActivadorEstadoTutorial.ObjetoEstadoTutorial { objeto = planoIntro, estadoTutorial = global::Tutorial.EstadosTutorial.kTutorialIntro1 }
		};
	}
}
