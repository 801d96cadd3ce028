/*
 * Tests of the CarreraRunning race scene, run with the in-process API and with vehicle 1 and body
 * 2 chosen in PlayerPrefs before the scene loads. Play is driven by commands that make the player
 * or an NPC enter named triggers (Salida, CP0 to CP2, Turbo, Freno) and wait game time. Results
 * are read from UILabel texts, NPC Animator speeds and the API's record of the prueba player. Each
 * test starts with EsperarSalida, which waits for Race.Go and then sends each runner across the
 * start.
 */
using System.Linq;
using ServidorAPI;
using UnityEngine;
using Xunit;

public class PruebasCarrera : PruebaDeEscena
{
	Jugador prueba;

	public PruebasCarrera()
	{
		IniciarAPI();
		prueba = api.Jugadores.Single(j => j.login == "prueba");
		// Set before Escena loads the scene; vehicle 1 and body 2 are what make Auto1 and Piloto2
		// appear in the first test.
		PlayerPrefs.SetInt("Jugador.vehiculo", 1);
		PlayerPrefs.SetInt("Jugador.Avatar.Cuerpo", 2);
		Escena("CarreraRunning");
	}

	float Velocidad(string npc) { return Objeto(npc).GetComponent<Animator>().speed; }
	string Texto(string nombre) { return Objeto(nombre).GetComponent<UILabel>().text; }

	void EsperarSalida(params string[] comandos)
	{
		Oyente salida = new GameObject("Salida").AddComponent<Oyente>();
		NotificationCentre.AgregarObservador(salida, "Race.Go");
		// Checked before Race.Go arrives, so the opponent must be standing still during the
		// countdown.
		Assert.Equal(0f, Velocidad("NPC1"));
		EsperarHasta(() => salida.recibidas.Count > 0);
		// Tests may pass their own order of start crossings instead of the default one, player
		// first.
		Comandos(comandos.Length > 0 ? comandos : new[] { "entrar Salida jugador", "entrar Salida NPC1" });
	}

	[Fact]
	public void LaCarreraCuentaVueltasEnOrdenYPagaPorLugar()
	{
		Assert.NotNull(Objeto("Auto1"));
		Assert.Null(Objeto("Auto0"));
		Assert.NotNull(Objeto("Piloto2"));
		EsperarSalida();
		Assert.InRange(Velocidad("NPC1"), 0.099f, 0.121f);

		// One lap is CP1, CP2 and then CP0; every read of Posicion comes after a wait of 1.1 s.
		Comandos("entrar CP1 jugador", "entrar CP2 jugador", "entrar CP0 jugador", "entrar CP1 NPC1", "esperar 1.1");
		Assert.Equal("1", Texto("Posicion"));
		Assert.Null(Objeto("Resumen"));
		// With the default lap count, the race ends at the player's second lap.
		Comandos("entrar CP1 jugador", "entrar CP2 jugador", "entrar CP0 jugador");

		// First place pays 10000: the PlayerPrefs balance is 10000 at once, while the server
		// record, which starts at 2000, reaches 12000 only after the request completes.
		Assert.Equal("10000", Texto("Puntaje"));
		Assert.Equal("1", Texto("Lugar"));
		Assert.Equal(10000, PlayerPrefs.GetInt("Jugador.draguiMonedas"));
		EsperarHasta(() => prueba.draguiMonedas == 12000);

		Comandos("tocar ContinuarResumen");
		Assert.Equal("EscenarioJugadorConstruir", Application.loadedLevelName);
	}

	[Fact]
	public void UnCheckpointFueraDeOrdenNoCuentaLaVuelta()
	{
		Objeto("ControlCarrera").GetComponent<ControlCarrera>().numeroDeVueltas = 1;
		EsperarSalida();
		// CP1 then CP0 skips CP2, so no lap counts and the single-lap race does not end.
		Comandos("entrar CP1 jugador", "entrar CP0 jugador");
		Assert.Null(Objeto("Resumen"));

		Comandos("entrar CP1 jugador", "entrar CP2 jugador", "entrar CP0 jugador");
		Assert.NotNull(Objeto("Resumen"));
	}

	[Fact]
	public void ElCaminoFueraDeOrdenEsDeCadaCorredorYNoLoRepiteEnLasPosiciones()
	{
		Objeto("ControlCarrera").GetComponent<ControlCarrera>().numeroDeVueltas = 1;
		EsperarSalida("entrar Salida NPC1", "entrar CP0 NPC1", "entrar Salida jugador", "esperar 1.1");
		// Both runners have crossed only the start, since NPC1's early CP0 gives it no lead; NPC1
		// crossed first, so the player is 2.
		Assert.Equal("2", Texto("Posicion"));

		// NPC1's out-of-order checkpoints do not stop the player's own CP1, CP2 and Salida from
		// ending the one-lap race.
		Comandos("entrar CP1 jugador", "entrar CP2 jugador", "entrar CP2 NPC1", "entrar Salida jugador");
		Assert.NotNull(Objeto("Resumen"));
	}

	[Fact]
	public void LaPosicionVaPorCheckpointsYLuegoPorQuienLlegoPrimero()
	{
		EsperarSalida();
		// With equal checkpoints the earlier arrival leads, so the player is 2; one more
		// checkpoint then puts the player first.
		Comandos("entrar CP1 NPC1", "entrar CP1 jugador", "esperar 1.1");
		Assert.Equal("2", Texto("Posicion"));

		Comandos("entrar CP2 jugador", "esperar 1.1");
		Assert.Equal("1", Texto("Posicion"));
	}

	[Fact]
	public void LaPausaDetieneALosOponentesYLosTurbosCambianSuVelocidad()
	{
		EsperarSalida();
		float velocidad = Velocidad("NPC1");

		Comandos("tocar BotonPausa");
		Assert.Equal(0f, Velocidad("NPC1"));
		Assert.Equal(0f, Velocidad("NPC2"));
		Assert.NotNull(Objeto("PantallaPausa"));
		Comandos("tocar BotonReanudar");
		Assert.Equal(velocidad, Velocidad("NPC1"));

		Comandos("entrar Turbo NPC1");
		// Turbo multiplies the NPC's animator speed by 1.4 and Freno by 0.7, each compared to 4
		// decimals; waiting 5.1 s outlasts the turbo.
		Assert.Equal(velocidad * 1.4f, Velocidad("NPC1"), 4);
		Comandos("esperar 5.1");
		Assert.Equal(velocidad, Velocidad("NPC1"));
		Comandos("entrar Freno NPC1");
		Assert.Equal(velocidad * 0.7f, Velocidad("NPC1"), 4);

		// The 5.1 s wait happens during the pause, so the Freno effect runs out and resuming
		// restores the base speed, not 0.7 times it.
		Comandos("tocar BotonPausa", "esperar 5.1");
		Assert.Equal(0f, Velocidad("NPC1"));
		Comandos("tocar BotonReanudar");
		Assert.Equal(velocidad, Velocidad("NPC1"));
	}
}
