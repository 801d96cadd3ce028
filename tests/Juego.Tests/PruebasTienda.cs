/*
 * Drives the avatar editor and the in-game shop against a local API, whose player prueba is looked
 * up in the constructor. Tests change its coins or inventory before opening a scene. They then
 * check the API record, PlayerPrefs, and which buttons, locks and avatar parts are active.
 */
using System.Linq;
using ServidorAPI;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class PruebasTienda : PruebaDeEscena
{
	Jugador prueba;

	public PruebasTienda()
	{
		IniciarAPI();
		prueba = api.Jugadores.Single(j => j.login == "prueba");
	}

	void AbrirEditor()
	{
		Escena("EditorAvatar");
		// The editor counts as ready only once PlayerPrefs mirrors the API's coins and nickname,
		// so no step acts on stale local values.
		EsperarHasta(() => PlayerPrefs.GetInt("Jugador.draguiMonedas") == prueba.draguiMonedas && PlayerPrefs.GetString("Jugador.nickname") == prueba.nickname);
	}

	bool Activo(string nombre) { return Objeto(nombre) != null; }

	[Fact]
	public void ElEditorCompraPonePartesGuardaElAvatarYQuitaAccesorios()
	{
		System.Collections.Generic.List<string> registro = new System.Collections.Generic.List<string>();
		Debug.Salida = registro.Add;
		AbrirEditor();
		Comandos("tocar Item26", "esperar 0.5");
		// Before the items are fetched, touching Item26 must neither log an error nor charge
		// anything.
		Assert.DoesNotContain(registro, l => l.StartsWith("Error"));
		Assert.Equal(2000, prueba.draguiMonedas);

		Comandos("tocar RecuperarItems");
		EsperarHasta(() => UnityEngine.Object.FindObjectsOfType<ServiciosTienda>().Single().items.Count == 11);

		Comandos("tocar Item26");
		// Buying Item26 drops the balance from 2000 to 1500, a price of 500. It stores sombrero 1
		// on the API avatar and swaps Item26 for Comprado26.
		EsperarHasta(() => prueba.avatar != null && PlayerPrefs.GetInt("Jugador.draguiMonedas") == 1500);
		Assert.Equal(1, (int)prueba.avatar["sombrero"]);
		Assert.True(Activo("Comprado26"));
		Assert.False(Activo("Item26"));
		Assert.NotNull(Objeto("Sombrero"));
		Assert.Equal(string.Format("{0:N0}", 1500), Objeto("Saldo").GetComponent<UILabel>().text);

		Comandos("tocar Item6");
		// Item6 costs 300, taking the balance from 1500 to 1200, and switches the body from 1 to
		// 2.
		EsperarHasta(() => (int)prueba.avatar["cuerpo"] == 2 && PlayerPrefs.GetInt("Jugador.draguiMonedas") == 1200);
		Assert.True(Activo("Cuerpo2"));
		Assert.False(Activo("Cuerpo1"));

		Comandos("tocar Comprado26");
		EsperarHasta(() => (int)prueba.avatar["sombrero"] == 0);
		// Touching the bought item takes the hat off without charging again.
		Assert.Equal(1200, prueba.draguiMonedas);

		Comandos("escribir Nickname Ana", "tocar GuardarNickname");
		EsperarHasta(() => prueba.nickname == "Ana" && Objeto("NombreAvatar").GetComponent<UILabel>().text == "Ana");
	}

	[Fact]
	public void SinMonedasSuficientesLaCompraSeRechazaYNadaCambia()
	{
		prueba.draguiMonedas = 100;
		AbrirEditor();
		Comandos("tocar RecuperarItems");
		EsperarHasta(() => Activo("Candado25"));
		Oyente rechazo = new GameObject("Rechazo").AddComponent<Oyente>();
		NotificationCentre.AgregarObservador(rechazo, "Tienda.ItemNoCompradoEnServidor");

		Comandos("tocar Item25");
		EsperarHasta(() => rechazo.recibidas.Count == 1);
		Assert.Null(prueba.avatar);
		Assert.Equal(0, PlayerPrefs.GetInt("Jugador.Avatar.Cachos"));
		// The rejection arrives as a notification, and the avatar, the Cachos key and the item
		// button all stay as they were.
		Assert.True(Activo("Item25"));
	}

	[Fact]
	public void ElCandadoVaEnLoQueCuestaMasQueElSaldo()
	{
		prueba.draguiMonedas = 300;
		AbrirEditor();
		Comandos("tocar RecuperarItems");
		EsperarHasta(() => Activo("Candado22"));

		// With 300 coins, 26 is locked because it cost 500 above. 6 cost exactly 300 and is not
		// locked, so a price equal to the balance is allowed.
		Assert.True(Activo("Candado26"));
		Assert.False(Activo("Candado24"));
		Assert.False(Activo("Candado6"));
		Assert.False(Activo("Candado5"));
	}

	[Fact]
	public void LosPacksDeMonedasNoSeCobranSinPago()
	{
		AbrirEditor();
		Comandos("tocar Pack0", "esperar 1");
		Assert.Equal(2000, prueba.draguiMonedas);
		Assert.Equal(2000, PlayerPrefs.GetInt("Jugador.draguiMonedas"));

		StoreInventory.PagarEnPruebas(true);
		Comandos("tocar Pack1");
		// Without payment, Pack0 changes nothing. Once test payment is on, Pack1 adds 200000,
		// taking the balance from 2000 to 202000.
		EsperarHasta(() => PlayerPrefs.GetInt("Jugador.draguiMonedas") == 202000);
		Assert.Equal(202000, prueba.draguiMonedas);
		Assert.Equal(string.Format("{0:N0}", 202000), Objeto("Saldo").GetComponent<UILabel>().text);
	}

	GUI.Control Boton(string texto)
	{
		// Returns the first Button whose text starts with the prefix, or null if there is none.
		return GUI.Controles.FirstOrDefault(c => c.tipo == "Button" && c.texto.StartsWith(texto));
	}

	[Fact]
	public void LaTiendaEnPantallaCobraEnLaAPIYNoDejaPulsarLoCaroOAgotado()
	{
		prueba.draguiMonedas = 550;
		Escena("EscenarioJugadorConstruir");
		EsperarHasta(() => PlayerPrefs.GetInt("Jugador.draguiMonedas") == 550);
		Pulsar("Activar Tienda");
		EsperarHasta(() => Boton("Bloque") != null);
		Assert.False(Boton("Cohete").habilitado);
		Assert.True(Boton("Casa").habilitado);

		Pulsar(Boton("Casa").texto);
		EsperarHasta(() => GUI.Controles.Any(c => c.texto == "Dragui Monedas 50"));
		// From 550 coins, Casa leaves 50 and puts one unit in inventario[2]. Bloque then becomes
		// disabled because it costs more than 50.
		Assert.Equal(1, prueba.inventario[2]);
		Assert.False(Boton("Bloque").habilitado);

		Tienda tienda = Objeto("Tienda").GetComponent<Tienda>();
		NotificationCentre.LanzarNotificacion(tienda, "Tutorial.DesactivarTienda");
		Assert.False(tienda.enabled);
		NotificationCentre.LanzarNotificacion(tienda, "Tutorial.ActivarTiendaMostrarDraguiMonedas");
		Assert.True(tienda.enabled);
		// DesactivarTienda disables the shop. The second notification enables it again with the
		// inventory view off.
		Assert.False(tienda.mostrarInventario);
	}

	[Fact]
	public void ElInventarioUsaLoQueTieneYNoDejaUsarLoAgotado()
	{
		prueba.inventario[1] = 1;
		prueba.inventario[3] = 2;
		Escena("EscenarioJugadorConstruir");
		Pulsar("Activar Inventario Construccion");
		EsperarHasta(() => Boton("Bloque") != null);
		Assert.True(Boton("Cohete").habilitado);

		Pulsar("Bloque");
		EsperarHasta(() => !Boton("Bloque").habilitado);
		Assert.Equal(0, prueba.inventario[1]);
		// Using Bloque spends its single unit and disables its button, while Cohete stays enabled.
		Assert.True(Boton("Cohete").habilitado);
	}
}
