/*
 * Checks logging in through the tutorial's login states against a local API. Each test sets
 * environment variables that supply a social profile, a page URL and user, or a Game Center id. It
 * then enters the tutorial at a given state and waits for Slide1, or checks that nothing happened.
 * Results are read from the API's player list and from PlayerPrefs.
 */
using System;
using System.Linq;
using ServidorAPI;
using UnityEngine;
using Xunit;

public class PruebasIngreso : PruebaDeEscena
{
	const string PERFIL = "{\"id\":\"fb-100\",\"first_name\":\"Ana\",\"last_name\":\"Diaz\",\"birthday\":\"02/03/1990\",\"gender\":\"female\"}";

	public PruebasIngreso()
	{
		IniciarAPI();
	}

	string Estado() { return PlayerPrefs.GetString("Tutorial.EstadoActual"); }

	void EntrarAlTutorial(string estado)
	{
		Escena("Tutorial");
		// Tutorial.EstadoActual is the key that Estado reads, so each test starts at the named
		// login state.
		Comandos("pref Tutorial.EstadoActual " + estado);
	}

	[Fact]
	public void FacebookRegistraAlJugadorNuevoYAlVolverSoloLoAutentica()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_PERFIL", PERFIL);
		EntrarAlTutorial("LoginFacebookNorma");
		EsperarHasta(() => Estado() == "Slide1");

		Jugador ana = api.Jugadores.Single(j => j.idFacebook == "fb-100");
		Assert.Equal("fb-100", ana.login);
		Assert.Equal(ana.id, PlayerPrefs.GetInt("Jugador.id"));
		// A new player gets 2000 coins and body 1. Hair is read with a -1 default, so the 0 proves
		// the key was actually written.
		Assert.Equal(2000, PlayerPrefs.GetInt("Jugador.draguiMonedas"));
		Assert.Equal("Ana", PlayerPrefs.GetString("Jugador.Nombres"));
		// The birthday 02/03/1990 becomes 1990-02-03, so the profile date is read as month, day,
		// year.
		Assert.Equal("1990-02-03", PlayerPrefs.GetString("Jugador.FechaDeNacimiento"));
		Assert.Equal(1, PlayerPrefs.GetInt("Jugador.Avatar.Cuerpo"));
		Assert.Equal(0, PlayerPrefs.GetInt("Jugador.Avatar.Pelo", -1));

		ana.tutorialVisto = 1;
		// Once the stored player has tutorialVisto set, the second login after the restart skips
		// to EscenarioJugadorConstruir. The count stays at 2, meaning the existing player plus
		// this one, so the player is not registered twice.
		Motor.Reiniciar();
		EntrarAlTutorial("LoginFacebookNorma");
		EsperarHasta(() => Application.loadedLevelName == "EscenarioJugadorConstruir");
		Assert.Equal(2, api.Jugadores.Count);
	}

	[Fact]
	public void SinPerfilDeFacebookNoHayIngresoYSeVuelveAPedir()
	{
		EntrarAlTutorial("LoginFacebookNorma");
		Motor.CorrerSegundos(3);

		Assert.False(FB.IsLoggedIn);
		Assert.Single(api.Jugadores);
		Assert.Equal("LoginFacebookNorma", Estado());
		// Without a profile, the state stays at the login step and no user token is stored.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("API.tokenUsuario"));
	}

	[Fact]
	public void DesdeLaPaginaDeNormaIngresaConElUsuarioDeLaPagina()
	{
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", "https://construarte.example/MiMundoArte.unity3d");
		Environment.SetEnvironmentVariable("NORMA_USUARIO", "norma-ana");
		Environment.SetEnvironmentVariable("FACEBOOK_PERFIL", PERFIL);
		EntrarAlTutorial("LoginFacebookNorma");
		EsperarHasta(() => Estado() == "Slide1");

		// The page URL decides the route: here the player is linked by idNorma without the social
		// login. The next test uses another host and falls back to the social login.
		Assert.Equal("norma-ana", api.Jugadores.Single(j => j.login != "prueba").idNorma);
		Assert.Equal("norma-ana", PlayerPrefs.GetString("Jugador.IdNorma"));
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void FueraDeLaPaginaDeNormaSeUsaFacebook()
	{
		Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", "https://otra.example/juego");
		Environment.SetEnvironmentVariable("NORMA_USUARIO", "norma-ana");
		Environment.SetEnvironmentVariable("FACEBOOK_PERFIL", PERFIL);
		EntrarAlTutorial("LoginFacebookNorma");
		EsperarHasta(() => Estado() == "Slide1");

		Assert.Equal("fb-100", api.Jugadores.Single(j => j.login != "prueba").login);
	}

	[Fact]
	public void GameCenterGuardaElIdYRegistraAlJugador()
	{
		Environment.SetEnvironmentVariable("GAMECENTER_ID", "gc-5");
		Environment.SetEnvironmentVariable("FACEBOOK_PERFIL", PERFIL);
		EntrarAlTutorial("Login");
		EsperarHasta(() => Estado() == "Slide1");

		Assert.Equal("gc-5", PlayerPrefs.GetString("Jugador.IdGameCenter"));
		// The Game Center id is saved both locally and on the registered player, and the social
		// login is not used.
		Assert.Equal("gc-5", api.Jugadores.Single(j => j.login != "prueba").idGameCenter);
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void SinGameCenterNoPasaNada()
	{
		EntrarAlTutorial("Login");
		Motor.CorrerSegundos(3);

		Assert.Single(api.Jugadores);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Jugador.IdGameCenter"));
		// With no Game Center id, no player is added and the state remains Login.
		Assert.Equal("Login", Estado());
	}
}
