/*
 * Builds the race scene: the API connector, a tagged race controller with a hidden summary panel,
 * two NPC racers and one human racer, a track preparer, a four-step countdown, a looped ring of
 * checkpoints, two boost areas and a pause toggle. The controller, summary, countdown messages,
 * pause screen and track preparer are linked by field references set here. The pause and resume
 * buttons and the pause object are linked only through the notification name Carrera.Pausar. The
 * track preparer is switched off by MaquinaTutorial and listed under the Login and FinTutorial
 * states.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>La carrera: pista, corredores, cuenta regresiva, checkpoints, pausa y resumen.</summary>
public static partial class Escenas
{
	/// <summary>
	/// Creates a named object at the given position with a Collider; the caller adds the racer
	/// components afterwards.
	/// </summary>
	static GameObject Corredor(string nombre, Vector3 posicion)
	{
		GameObject corredor = Objeto(nombre);
		corredor.transform.position = posicion;
		corredor.AddComponent<Collider>();
		return corredor;
	}

	/// <summary>
	/// Places a named object with a Collider and a T component at the given position; here only the
	/// start line uses it.
	/// </summary>
	static void Disparador<T>(string nombre, Vector3 posicion) where T : Component, new()
	{
		GameObject go = Objeto(nombre);
		go.transform.position = posicion;
		go.AddComponent<Collider>();
		go.AddComponent<T>();
	}

	static void CarreraRunning()
	{
		Comunicacion();
		Camera camara = Camara("CamaraCarrera", new Vector3(0, 5, -10), new Vector3(20, 0, 0));

		// The controller object carries the tag ControlDeCarrera and gets its position label and a
		// lap count of 2 before the summary screen is attached below.
		GameObject control = Objeto("ControlCarrera", null, "ControlDeCarrera");
		ControlCarrera controlCarrera = control.AddComponent<ControlCarrera>();
		controlCarrera.labelPosicion = Etiqueta("Posicion");
		controlCarrera.numeroDeVueltas = 2;
		GameObject resumen = Objeto("Resumen");
		PantallaResumen pantalla = resumen.AddComponent<PantallaResumen>();
		pantalla.puntaje = Etiqueta("Puntaje", resumen);
		pantalla.posicion = Etiqueta("Lugar", resumen);
		Boton("ContinuarResumen", "Race.TerminaResumen", resumen);
		// The summary panel, with its score label, place label and continue button, starts
		// inactive; the controller reaches it only through pantallaDeResumen.
		Inactivo(resumen);
		controlCarrera.pantallaDeResumen = pantalla;

		List<Transform> npcs = new List<Transform>();
		List<TooglePausa.PausaOponentes> pausables = new List<TooglePausa.PausaOponentes>();
		// Two NPCs at x = 2 and x = 4 (i * 2 for i = 1, 2). Each NPC's Animator goes into
		// pausables for the pause toggle, and each Transform goes into npcs for the track data.
		for (int i = 1; i <= 2; i++)
		{
			GameObject npc = Corredor("NPC" + i, new Vector3(i * 2, 0, 0));
			pausables.Add(new TooglePausa.PausaOponentes { animador = npc.AddComponent<Animator>() });
			npc.AddComponent<PruebaCambioSpeed>();
			npc.AddComponent<NPCRacer>();
			npcs.Add(npc.transform);
		}
		GameObject humano = Corredor("Humano", Vector3.zero);
		humano.AddComponent<HumanRacer>();
		humano.AddComponent<ActivarJugadorHumano>();

		// Vehicle entries use indices 0 and 1, while the pilot entries below use 1 to 5; every
		// vehicle and pilot is a child of the human racer.
		ActivarVehiculoCorrecto vehiculos = humano.AddComponent<ActivarVehiculoCorrecto>();
		vehiculos.vehiculos = new[]
		{
			new ActivarVehiculoCorrecto.InfoVehiculos { indice = 0, vehiculo = Objeto("Auto0", humano) },
			new ActivarVehiculoCorrecto.InfoVehiculos { indice = 1, vehiculo = Objeto("Auto1", humano) }
		};
		List<ActivarPilotoCorrecto.InfoPilotos> pilotos = new List<ActivarPilotoCorrecto.InfoPilotos>();
		for (int i = 1; i <= 5; i++) pilotos.Add(new ActivarPilotoCorrecto.InfoPilotos { indice = i, piloto = Objeto("Piloto" + i, humano) });
		humano.AddComponent<ActivarPilotoCorrecto>().pilotos = pilotos.ToArray();

		GameObject preparar = Objeto("PrepararPista");
		PrepararPista pista = preparar.AddComponent<PrepararPista>();
		pista.camaraJugador = camara.gameObject;
		pista.pistas = new[] { Objeto("Pista1"), Objeto("Pista2") };
		pista.puntosCamara = new[] { Objeto("PuntoCamara1"), Objeto("PuntoCamara2") };
		// A single DatosPista entry holds both NPC transforms together with the human racer.
		pista.oponentes = new List<PrepararPista.DatosPista> { new PrepararPista.DatosPista { corredores = npcs, jugadorHumano = humano.transform } };
		pista.lanzarNotificacionInicio = true;

		GameObject cuenta = Objeto("Cuenta");
		cuenta.AddComponent<AudioSource>();
		// The countdown messages are ordered three, two, one, go, and each starts inactive.
		cuenta.AddComponent<RaceCountdown>().mensajes = new[]
		{
			Inactivo(Objeto("Tres", cuenta)), Inactivo(Objeto("Dos", cuenta)), Inactivo(Objeto("Uno", cuenta)), Inactivo(Objeto("Ya", cuenta))
		};

		// Three checkpoints at z = 0, 50 and 100. siguienteCheckpoint = (i + 1) % 3 links 0 to 1,
		// 1 to 2 and 2 back to 0, which closes the lap loop.
		for (int i = 0; i < 3; i++)
		{
			GameObject checkpoint = Objeto("CP" + i);
			checkpoint.transform.position = new Vector3(0, 0, i * 50);
			checkpoint.AddComponent<Collider>();
			WaypointCarrera waypoint = checkpoint.AddComponent<WaypointCarrera>();
			waypoint.numero = i;
			waypoint.siguienteCheckpoint = (i + 1) % 3;
		}
		Disparador<PuntoDePartida>("Salida", Vector3.zero);
		GameObject turbo = Objeto("Turbo");
		turbo.AddComponent<Collider>();
		// The two boost areas differ only in acelerar: Turbo sets it true, and Freno keeps the
		// component's default.
		turbo.AddComponent<BoostArea>().acelerar = true;
		GameObject freno = Objeto("Freno");
		freno.AddComponent<Collider>();
		freno.AddComponent<BoostArea>();

		GameObject controles = Objeto("ControlesCarrera");
		// Both the pause button and the resume button on the hidden pause screen send
		// Carrera.Pausar, so a single notification name drives both buttons.
		GameObject botonPausa = Boton("BotonPausa", "Carrera.Pausar", controles).gameObject;
		GameObject pantallaPausa = Inactivo(Objeto("PantallaPausa"));
		Boton("BotonReanudar", "Carrera.Pausar", pantallaPausa);
		GameObject pausa = Objeto("Pausa");
		TooglePausa toogle = pausa.AddComponent<TooglePausa>();
		toogle.controlesCarrera = controles;
		toogle.botonPausa = botonPausa;
		toogle.pantallaPausa = pantallaPausa;
		toogle.controlCarrera = controlCarrera;
		toogle.oponentes = pausables.ToArray();
		Objeto("AvisosCarrera").AddComponent<ActivarEnNotificacion>().objetosActivables = new[]
		{
			new ActivarEnNotificacion.ObjetosYNotificacion { gameobjects = new[] { pausa }, notificacion = "Carrera.Pausar", activar = true, correrEnEstado = true }
		};

		// MaquinaTutorial switches PrepararPista off now and lists it under both Login and
		// FinTutorial.
		MaquinaTutorial(new[] { Estado("Login"), Estado("FinTutorial") }, "Login", new[] { preparar }, "FinTutorial", new[] { preparar });
		TutorialAntiguo();
	}
}
