/*
 * xUnit tests that drive ConectorAPI against the in-process API server started by PruebaDeAPI,
 * either by clicking the IMGUI panel's buttons or by calling the connector directly. Each test
 * then waits for a PlayerPrefs value, the panel's result label, a notification (through Esperar)
 * or a change in api.Jugadores before checking it. Two tests call an operation before the token it
 * needs has been requested and expect it still to reach the server with its original values.
 */
using System.Collections;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class PruebasAPI : PruebaDeAPI
{
	/// <summary>
	/// The result label is told apart from other labels only by its x position of 400; First throws
	/// if no label was drawn there.
	/// </summary>
	string Etiqueta()
	{
		return GUI.Controles.First(c => c.tipo == "Label" && c.rect.x == 400).texto;
	}

	[Fact]
	public void ElPanelMuestraLasRespuestasDeLaAPI()
	{
		Pulsar("Pedir Token Cliente");
		EsperarHasta(() => Etiqueta().Contains("token"));
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("API.tokenCliente"));

		Pulsar("Pedir Token Usuario");
		EsperarHasta(() => PlayerPrefs.GetString("API.tokenUsuario").Length > 0);

		Pulsar("Obtener items de tienda");
		EsperarHasta(() => Etiqueta().Contains("Avatar.Cuerpo"));
		Assert.Contains("\"Bloque\"", Etiqueta());
	}

	[Fact]
	public void ConCredencialesMalasNoGuardaTokenYLaEtiquetaQuedaVacia()
	{
		conector.secretoCliente = "otro";
		Pulsar("Pedir Token Cliente");
		// A failure posts nothing to wait for, so the test runs a fixed 100 frames with 2 ms
		// sleeps (at least about 200 ms) before checking that nothing was stored.
		for (int i = 0; i < 100; i++) { Motor.Frame(); System.Threading.Thread.Sleep(2); }

		Assert.Equal(string.Empty, PlayerPrefs.GetString("API.tokenCliente"));
		Assert.Equal(string.Empty, Etiqueta());
	}

	[Fact]
	public void UnaOperacionFallidaPorTokenDeClienteSeRepiteConSusParametros()
	{
		PlayerPrefs.SetString("Jugador.IdFacebook", "fb-77");
		conector.RegistarJugadorFacebook(new Login().ObtenerHashtableDeDatosJugador());

		// No client token has been requested in this test, so a player with login fb-77 shows up
		// only if the registration is sent again after one is obtained.
		EsperarHasta(() => api.Jugadores.Any(j => j.login == "fb-77"));
		Assert.Equal(2000, api.Jugadores.Single(j => j.login == "fb-77").draguiMonedas);
	}

	[Fact]
	public void UnaOperacionFallidaPorTokenDeUsuarioSeRepiteConSusParametros()
	{
		// Only the client token is fetched here, so PosicionarBloque starts without a user token.
		conector.AutenticarCliente();
		EsperarHasta(() => PlayerPrefs.GetString("API.tokenCliente").Length > 0);
		Hashtable bloque = new Hashtable { { "indice", 4 }, { "itemtienda", 1 }, { "posicionX", 2f }, { "posicionY", 0.5f }, { "posicionZ", -1f }, { "rotacionX", 0f }, { "rotacionY", 90f }, { "rotacionZ", 0f }, { "material", 2 } };

		Hashtable datos = Esperar("Construccion.BloquePosicionadoEnServidor", () => conector.PosicionarBloque(bloque));

		// The payload carries back the values of bloque (index 4, x 2, y rotation 90), and the
		// server holds a single block for the prueba account.
		JSONNode colocado = (JSONNode)datos["payload"];
		Assert.Equal(4, colocado["indiceUnity"].AsInt);
		Assert.Equal(2f, colocado["posicionX"].AsFloat);
		Assert.Equal(90f, colocado["rotacionY"].AsFloat);
		Assert.Single(api.Jugadores.Single(j => j.login == "prueba").bloques);
	}

	[Fact]
	public void CadaAccionRecibeLaFormaQueLeenLosServicios()
	{
		// The steps below share one session and build on each other: the id read here goes into
		// later purchases, and each coin check depends on the balance the steps before it left.
		Esperar("Jugador.DatosActualizados", () => conector.AutenticarUsuario());
		Assert.Equal(2000, PlayerPrefs.GetInt("Jugador.draguiMonedas"));
		Assert.Equal("Prueba", PlayerPrefs.GetString("Jugador.nickname"));
		int id = PlayerPrefs.GetInt("Jugador.id");
		Assert.True(id > 0);

		JSONNode tienda = (JSONNode)Esperar("Tienda.ItemsRecuperados", () => conector.ObtenerItemsDeTienda())["itemstienda"];
		// The shop in the server's default data has 11 items.
		Assert.Equal(11, tienda.Count);
		Assert.Equal(1, Esperar("Tienda.ItemCompradoEnServidor", () => conector.ComprarItem(new Hashtable { { "jugador", id }, { "itemtienda", 1 } }))["itemtabla"]);
		JSONNode inventario = (JSONNode)Esperar("Jugador.ItemsRecuperados", () => conector.ObtenerItemsDeInventario())["itemsjugador"];
		Assert.Equal("Bloque", inventario[0]["registroItemtienda"][0]["categoria"].Value);
		Assert.Equal(1, inventario[0]["cantidad"].AsInt);
		Assert.Equal(1, Esperar("Jugador.ItemUsadoEnServidor", () => conector.UsarItem(new Hashtable { { "jugador", id }, { "itemtienda", 1 } }))["itemjugador"]);

		JSONNode bloques = (JSONNode)Esperar("Construccion.BloquesConstruidosRecuperados", () => conector.ObtenerBloquesConstruidos())["payload"];
		Assert.Equal(0, bloques.Count);

		Esperar("Jugador.AvatarActualizado", () => conector.GuardarAvatar(new Hashtable { { "bigote", 0 }, { "cachos", 1 }, { "orejas", 2 }, { "cuerpo", 3 }, { "ojos", 4 }, { "sombrero", 0 }, { "boca", 5 }, { "pelo", 1 }, { "nickname", "Nuevo" } }));
		Assert.Equal(3, PlayerPrefs.GetInt("Jugador.Avatar.Cuerpo"));
		Assert.Equal(5, PlayerPrefs.GetInt("Jugador.Avatar.Boca"));

		// Written as 1900 + 100: the balance after buying item 1 above, plus the coin just
		// collected.
		Assert.Equal(1900 + 100, Esperar("Jugador.DraguiMonedasActualizadas", () => conector.RecogerMoneda())["draguimonedas"]);
		// The coin pack takes itemtienda as the string "0", unlike the other calls, and raises the
		// balance from 2000 to 22000.
		Assert.Equal(22000, Esperar("Jugador.DraguiMonedasActualizadas", () => conector.ComprarPackMonedas(new Hashtable { { "itemtienda", "0" } }))["draguimonedas"]);
		conector.MarcarFinDeCarrera(new Hashtable { { "posicion", 2 } });
		conector.EnviarTutorialVisto();
		// Neither call is awaited through a notification, so the test polls the server's record;
		// 27000 is 22000 plus 5000 for finishing in position 2.
		EsperarHasta(() => api.Jugadores.Single(j => j.id == id).tutorialVisto == 1 && api.Jugadores.Single(j => j.id == id).draguiMonedas == 27000);

		// The tutorial flag and the nickname saved with the avatar are checked only after the
		// profile is loaded, which is when they are expected in PlayerPrefs.
		Esperar("API.PerfilJugadorObtenido", () => conector.ConsultarPerfil());
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial.Visto"));
		Assert.Equal("FinTutorial", PlayerPrefs.GetString("Tutorial.EstadoActual"));
		Assert.Equal("Nuevo", PlayerPrefs.GetString("Jugador.nickname"));

		// No player has the id gc-1, so the test waits only for the does-not-exist notification.
		Esperar("Jugador.RegistroGameCenterNoExiste", () => conector.ConsultarSiExisteRegistroFacebook(new Hashtable { { "idGameCenter", "gc-1" } }));
	}
}
