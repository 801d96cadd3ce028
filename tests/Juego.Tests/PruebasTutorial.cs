/*
 * Walks the tutorial from the start scene to the end, then checks how its state machine and the
 * start and restart handlers move between states and scenes. Every test gets a local API and a
 * social profile, so the login step can complete.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasTutorial : PruebaDeEscena
{
	public PruebasTutorial()
	{
		IniciarAPI();
		// The profile id becomes the player's login fb-7, which is checked at the end.
		Environment.SetEnvironmentVariable("FACEBOOK_PERFIL", "{\"id\":\"fb-7\",\"first_name\":\"Leo\"}");
	}

	string Estado() { return PlayerPrefs.GetString("Tutorial.EstadoActual"); }

	[Fact]
	public void ElTutorialVaDeInicioHastaElFinYLoMarcaVisto()
	{
		System.Collections.Generic.List<string> registro = new System.Collections.Generic.List<string>();
		Debug.Salida = registro.Add;
		Escena("Inicio");
		Motor.Frame();
		Assert.Equal("Tutorial", Application.loadedLevelName);
		EsperarHasta(() => Estado() == "Slide1");
		Assert.True(Objeto("PlanoIntro").activeSelf);
		Assert.Equal(new Vector3(2, 0, 5), Objeto("Dragon").transform.position);
		Assert.NotNull(Objeto("Brillo"));
		Comandos("esperar 2");
		// The Brillo effect is gone after two seconds.
		Assert.Null(Objeto("Brillo"));

		Comandos("tocar ContinuarSlide1", "esperar 0.2");
		Assert.Equal("Slide2", Estado());
		Assert.NotNull(Objeto("Ayuda"));
		// The click sound is verified through the audio log line.
		Assert.Contains("Audio: Efectos suena clic", registro);

		Comandos("tocar ContinuarSlide2", "esperar 0.5");
		Assert.Equal("Dragon", Estado());
		Assert.True(AudioListener.pause);
		Pulsar("Continuar");
		// The Dragon state pauses audio, and Continuar leads on to the editor.
		EsperarHasta(() => Application.loadedLevelName == "EditorAvatar" && Objeto("ContinuarEditor") != null);

		Comandos("tocar ContinuarEditor", "esperar 0.2");
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial.Visto"));
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialVisto"));
		// Finishing in the editor sets both visited keys and the API player's tutorialVisto.
		EsperarHasta(() => api.Jugadores.Single(j => j.login == "fb-7").tutorialVisto == 1);
		Assert.Equal("EscenarioJugadorConstruir", Application.loadedLevelName);
	}

	[Fact]
	public void SoloCuentanLosCambiosDelEstadoActual()
	{
		PlayerPrefs.SetString("Tutorial.EstadoActual", "Slide1");
		Escena("Tutorial");
		EstadosDeTutorial estados = UnityEngine.Object.FindObjectsOfType<EstadosDeTutorial>().Single();

		NotificationCentre.LanzarNotificacion(estados, "Tutorial.ActivarPrimerSlide");
		// ActivarPrimerSlide at Slide1 keeps the state, while ClickSiguiente advances to Slide2
		// and saves it to the pref.
		Assert.Equal("Slide1", estados.estadoActual);

		NotificationCentre.LanzarNotificacion(estados, "Tutorial.ClickSiguiente");
		Assert.Equal("Slide2", estados.estadoActual);
		Assert.Equal("Slide2", Estado());
	}

	[Fact]
	public void ManejarInicioYReiniciarLlevanAlTutorialOAlJuego()
	{
		PlayerPrefs.SetInt("Tutorial.Visto", 1);
		new GameObject("InicioDelJuego").AddComponent<ManejarInicioJuego>().gameObject.SendMessage("EnEstado");
		Motor.Frame();
		Assert.Equal("EscenarioJugadorConstruir", Application.loadedLevelName);
		// With Tutorial.Visto at 1, the start handler goes straight to the game and records
		// FinTutorial. ReiniciarTutorial then resets the state to Inicio and Visto to 0.
		Assert.Equal("FinTutorial", Estado());

		new GameObject("Reiniciar").AddComponent<ReiniciarTutorial>();
		Motor.CorrerFrames(2);
		Assert.Equal("Tuturial", Application.loadedLevelName);
		Assert.Equal("Inicio", Estado());
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial.Visto"));
	}
}
