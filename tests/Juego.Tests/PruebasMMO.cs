/*
 * Runs the multiplayer scenes end to end. The server scene runs in a separate player process
 * driven by text commands, while the in-process client connects to it. In one test a second client
 * process joins as well. Tests wait on process output or on objects appearing. Debug output goes
 * into a list under a lock and is read through a ToList copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasMMO : PruebaDeEscena
{
	List<string> registro = new List<string>();

	public PruebasMMO()
	{
		IniciarAPI();
		Debug.Salida = l => { lock (registro) registro.Add(l); };
		PlayerPrefs.SetString("Jugador.nickname", "Ana");
		// The nickname and body 3 set here are what the assertions on the own avatar and on the
		// server listing expect.
		PlayerPrefs.SetInt("Jugador.Avatar.Cuerpo", 3);
	}

	void Frame() { Motor.Frame(); }

	string Mensajes() { return Objeto("ListaMensajes").GetComponent<GUIText>().text; }

	void Conectar()
	{
		Escena("TerceraPersonaCliente");
		Comandos("tocar Conectar");
		EsperarHasta(() => Objeto("AvatarDueno(Clone)") != null, 20);
	}

	[Fact]
	public void ElMundoSocialEntreDosClientesYElServidor()
	{
		using (ProcesoReproductor servidor = new ProcesoReproductor("TerceraPersonaServidor"))
		{
			servidor.EsperarTexto("Server successfully started on port 7101", Frame);
			// The client connects only after the server has printed its port line and the
			// MasterServer line.
			servidor.EsperarTexto("MasterServer", Frame);
			Conectar();
			GameObject propio = Objeto("AvatarDueno(Clone)");
			Assert.True(propio.transform.FindChild("Cuerpo3").gameObject.activeSelf);
			// Both coin pickups must exist, along with the join message, before the server listing
			// is checked.
			EsperarHasta(() => Mensajes().Contains("Ana has joined") && UnityEngine.Object.FindObjectsOfType<PickMoneda>().Length == 2);
			servidor.Enviar("ver");
			servidor.EsperarTexto("Nombre \"Ana\"", Frame);
			Assert.Contains("Cuerpo3", servidor.Salida);

			using (ProcesoReproductor otro = new ProcesoReproductor("TerceraPersonaCliente", "", Environment.GetEnvironmentVariable("WWW_BASE_URL")))
			{
				otro.Enviar("esperar 0.5");
				otro.Enviar("tocar Conectar");
				EsperarHasta(() => Objeto("AvatarProxy(Clone)") != null, 20);
				GameObject proxy = Objeto("AvatarProxy(Clone)");
				// The second client has no nickname or body set, so its proxy shows jugador and
				// Cuerpo1.
				Assert.Equal("jugador", proxy.transform.FindChild("Nombre").GetComponent<UILabel>().text);
				Assert.True(proxy.transform.FindChild("Cuerpo1").gameObject.activeSelf);

				otro.Enviar("esperar 0.5");
				otro.Enviar("tocar Bailar");
				otro.Enviar("tocar Mensaje2");
				GameObject globo = proxy.transform.FindChild("Globo2").gameObject;
				EsperarHasta(() => globo.activeSelf);
				EsperarHasta(() => proxy.transform.FindChild("Cuerpo1").GetComponent<Animator>().disparadores.Any(d => d.StartsWith("baile_")));
				Motor.CorrerSegundos(2.1f);
				// The speech bubble must have hidden itself within 2.1 seconds of appearing.
				Assert.False(globo.activeSelf);
				otro.Enviar("teclear \\nhola\\n");
				EsperarHasta(() => Mensajes().Contains("jugador: hola"));

				Comandos("teclear \\nhola a todos\\n");
				otro.Enviar("esperar 0.5");
				otro.Enviar("ver");
				otro.EsperarTexto("Ana: hola a todos", Frame);

				int monedas = api.Jugadores.Single(j => j.login == "prueba").draguiMonedas;
				servidor.Enviar("entrar MonedaCreador(Clone) AvatarCreador(Clone)");
				// Moving the creator avatar into the coin creator on the server must add exactly
				// 100 coins to this client's player. It must also hide one coin's renderer.
				EsperarHasta(() => PlayerPrefs.GetInt("Jugador.draguiMonedas") == monedas + 100);
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<PickMoneda>(), m => !m.renderer.enabled);

				otro.Enviar("tocar Salir");
				EsperarHasta(() => Objeto("AvatarProxy(Clone)") == null && Mensajes().Contains("jugador has quit"));
			}
			servidor.Enviar("ver");
			servidor.Enviar("fin");
			servidor.EsperarTexto("Comando", Frame);
			string ultimaVista = servidor.Salida.Substring(servidor.Salida.LastIndexOf("Escena TerceraPersonaServidor"));
			// Only the last scene dump is searched. It must hold exactly one AvatarCreador line,
			// which shows the avatar of the client that quit was removed.
			Assert.Single(ultimaVista.Split('\n'), l => l.Trim().StartsWith("AvatarCreador(Clone)"));
		}
	}

	[Fact]
	public void ElServidorNuevoDaLosAvataresNuevos()
	{
		using (ProcesoReproductor servidor = new ProcesoReproductor("TerceraPersonaServidor", "nuevo"))
		{
			servidor.EsperarTexto("Server successfully started on port 7101", Frame);
			Escena("TerceraPersonaCliente");
			Comandos("tocar Conectar");
			EsperarHasta(() => Objeto("AvatarDuenoNuevo(Clone)") != null, 20);
			Assert.True(Objeto("AvatarDuenoNuevo(Clone)").transform.FindChild("Cuerpo3").gameObject.activeSelf);
		}
	}

	[Fact]
	public void SinServidorLaConexionAutomaticaFalla()
	{
		PlayerPrefs.SetInt("TutorialVisto", 1);
		Escena("TerceraPersonaCliente");
		// With TutorialVisto set and no server running, the client tries to connect on its own.
		// The failure is detected through the log, and Conectado stays 0.
		EsperarHasta(() => registro.ToList().Any(l => l.StartsWith("uLink: no se pudo conectar con 127.0.0.1:7101")));
		Assert.Equal(0, PlayerPrefs.GetInt("Multiplayer.Conectado"));
		Assert.Null(Objeto("AvatarDueno(Clone)"));
	}
}
