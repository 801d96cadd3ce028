/*
 * Tests of the EscenarioJugadorConstruir building scene against the in-process API, whose prueba
 * player gets 2 of item 1 and 1 of item 5 before each test. AbrirEscena loads the scene and blocks
 * until Construccion.UltimoBloqueRecuperadoEnPosicion is posted, so stored blocks are in place
 * before the test acts. EntrarEnModoConstruir likewise waits for the block icon. Tests then send
 * tap and click commands and compare the scene (Bloque clones, the Construccion4 state, the Conteo
 * label) with the API's record. This includes a scene rebuilt after Motor.Reiniciar from that
 * record alone.
 */
using System.Linq;
using ServidorAPI;
using UnityEngine;
using Xunit;

public class PruebasConstruccion : PruebaDeEscena
{
	Jugador prueba;
	Construccion4 construccion;

	public PruebasConstruccion()
	{
		IniciarAPI();
		prueba = api.Jugadores.Single(j => j.login == "prueba");
		// Inventory is keyed by item id: the 2 of item 1 give the Conteo of "2" checked first.
		prueba.inventario[1] = 2;
		prueba.inventario[5] = 1;
	}

	/// <summary>Abre la escena y espera a que lleguen de la API los bloques ya construidos.</summary>
	void AbrirEscena()
	{
		Escena("EscenarioJugadorConstruir");
		construccion = UnityEngine.Object.FindObjectsOfType<Construccion4>().Single();
		Oyente cargados = new GameObject("Oyente").AddComponent<Oyente>();
		NotificationCentre.AgregarObservador(cargados, "Construccion.UltimoBloqueRecuperadoEnPosicion");
		EsperarHasta(() => cargados.recibidas.Count > 0);
	}

	void EntrarEnModoConstruir()
	{
		Comandos("tocar Construir");
		EsperarHasta(() => Objeto("IconoBloque(Clone)") != null);
	}

	/// <summary>
	/// Only instantiated Bloque(Clone) objects count as placed; other Bloque components in the
	/// scene are left out.
	/// </summary>
	Bloque[] Colocados() { return UnityEngine.Object.FindObjectsOfType<Bloque>().Where(b => b.name == "Bloque(Clone)").ToArray(); }

	string Conteo() { return Objeto("IconoBloque(Clone)").transform.FindChild("Conteo").GetComponent<UILabel>().text; }

	[Fact]
	public void ColocarGirarYEliminarBloquesGuardadosEnLaAPIYRecuperarlos()
	{
		prueba.inventario[2] = 1;
		AbrirEscena();
		EntrarEnModoConstruir();
		Assert.Equal("2", Conteo());

		// Tapping the house icon selects nothing. After the 1.1 s wait, the click at (500, 500)
		// puts a BloqueSeleccionado preview in the scene and opens the submenu.
		Comandos("tocar IconoCasa(Clone)", "tocar IconoBloque(Clone)", "esperar 1.1", "clic 500 500", "esperar 0.1");
		Assert.Null(Objeto("CasaSeleccionado(Clone)"));
		GameObject vista = Objeto("BloqueSeleccionado(Clone)");
		Assert.Equal(Construccion4.EstadosConstruccion.kSubmenu, construccion.EstadoActual);
		Assert.NotNull(Objeto("InterfazConstruccion"));
		Comandos("tocar GiroDerecha");
		// GiroDerecha turns the preview 90 degrees about y; the range allows float error in
		// eulerAngles.
		Assert.InRange(vista.transform.rotation.eulerAngles.y, 89f, 91f);
		Comandos("tocar Mover");
		Assert.Equal(Construccion4.EstadosConstruccion.kPosicionar, construccion.EstadoActual);
		// Mover returns to positioning, so another click sets the place and Aceptar sends the
		// block to the API.
		Comandos("esperar 1.1", "clic 500 500", "tocar Aceptar");

		// An idOnline above 0 means the server's id has come back for the block; it is then
		// compared with the stored id.
		EsperarHasta(() => Colocados().Length == 1 && Colocados()[0].idOnline > 0);
		Bloque primero = Colocados()[0];
		Assert.Equal(1f, primero.transform.position.y, 3);
		Assert.Equal(primero.idOnline, (int)prueba.bloques.Single()["id"]);
		Assert.Equal(90f, (float)prueba.bloques.Single()["rotacionY"], 1);
		// Placing used one of the 2 item-1 blocks, so the count drops to 1 once the API has
		// answered.
		EsperarHasta(() => Conteo() == "1");

		Camera camara = Objeto("CamaraConstruccion").GetComponent<Camera>();
		// Clicking at the first block's own position places the new block against it: their
		// centres are expected to be 2 units apart.
		Comandos("tocar IconoBloque(Clone)", "esperar 1.1", ClicEn(camara, primero.transform.position), "esperar 0.1", "tocar Aceptar");
		EsperarHasta(() => prueba.bloques.Count == 2);
		Vector3 segundo = Colocados().Single(b => b != primero).transform.position;
		Assert.Equal(2f, Vector3.Distance(primero.transform.position, segundo), 3);
		Assert.Equal(segundo, new Vector3((float)prueba.bloques[1]["posicionX"], (float)prueba.bloques[1]["posicionY"], (float)prueba.bloques[1]["posicionZ"]));

		// Reiniciar empties the world, so the block matched below by position and id can only come
		// from the API's stored record.
		Motor.Reiniciar();
		PlayerPrefs.SetString("Tutorial.EstadoActual", "FinTutorial");
		AbrirEscena();
		Bloque ultimo = Colocados().Single(b => b.transform.position == segundo);
		Assert.Equal((int)prueba.bloques[1]["id"], ultimo.idOnline);
		EntrarEnModoConstruir();
		camara = Objeto("CamaraConstruccion").GetComponent<Camera>();
		// After one frame the building camera is centred on the last block's ground point: it
		// projects to the screen centre, to one decimal.
		Motor.Frame();
		Vector3 centro = camara.WorldToScreenPoint(new Vector3(segundo.x, 0, segundo.z));
		Assert.Equal(Screen.width / 2f, centro.x, 1);
		Assert.Equal(Screen.height / 2f, centro.y, 1);
		Comandos("tocar GirarCamaraDerecha");
		Assert.InRange(camara.transform.rotation.eulerAngles.y, 89f, 91f);

		Comandos("esperar 1.1", ClicEn(camara, segundo));
		// Compared with == rather than Assert.Null, because a destroyed Unity object equals null
		// only through UnityEngine.Object's operator; clicking the block replaced it with a
		// preview.
		Assert.True(ultimo == null);
		Assert.NotNull(Objeto("BloqueSeleccionado(Clone)"));
		Comandos("tocar Eliminar");
		EsperarHasta(() => prueba.bloques.Count == 1);
		Assert.Equal(primero.idOnline, (int)prueba.bloques.Single()["id"]);
		// Two placements started from 2 of item 1, so a count of 1 shows the deleted block's item
		// went back to the inventory.
		Assert.Equal(1, prueba.inventario[1]);

		Comandos("tocar Volver");
		Assert.NotNull(Objeto("Jugador"));
		// Volver leaves building mode, so the player is back and construir is false.
		Assert.False(construccion.construir);
	}

	[Fact]
	public void SoloEntranAlMenuLosBloquesConExistencias()
	{
		prueba.inventario[2] = 0;
		AbrirEscena();
		EntrarEnModoConstruir();

		// Sorted so that the check does not depend on the order of the menu.
		Assert.Equal(new[] { 1, 2 }, construccion.bloquesDisponibles.Select(b => b.idItem).OrderBy(i => i).ToArray());
		Assert.Null(Objeto("IconoCuerpo(Clone)"));
		Comandos("tocar IconoCasa(Clone)");
		Assert.Null(Objeto("CasaSeleccionado(Clone)"));
		// The house icon selects nothing: no CasaSeleccionado appears and ObjetoSeleccionado stays
		// 0.
		Assert.Equal(0, Objeto("Construccion").GetComponent<ConstruccionGUI4>().ObjetoSeleccionado);
	}

	[Fact]
	public void ElLugarDelJugadorSeGuardaAlIrseYVuelveAlRegresar()
	{
		PlayerPrefs.SetInt("Jugador.Avatar.Cuerpo", 2);
		AbrirEscena();
		// Body 2, set before the scene opened, shows Cuerpo2 on the player and hides Cuerpo1.
		Assert.True(Objeto("Jugador").transform.FindChild("Cuerpo2").gameObject.activeSelf);
		Assert.False(Objeto("Jugador").transform.FindChild("Cuerpo1").gameObject.activeSelf);
		Transform jugador = Objeto("Jugador").transform;
		jugador.position = new Vector3(3, 0, 4);
		jugador.rotation = Quaternion.Euler(0, 90, 0);
		// Clicking the IMGUI Jugar button loads CarreraRunning and saves the player's place, here
		// x = 3.
		Pulsar("Jugar");
		Motor.Frame();
		Assert.Equal("CarreraRunning", Application.loadedLevelName);
		Assert.Equal(3f, PlayerPrefs.GetFloat("Jugador.PosicionX"));

		// Nothing resets PlayerPrefs in between, so reopening restores (3, 0, 4) and the 90 degree
		// turn, with a small range for float error.
		AbrirEscena();
		jugador = Objeto("Jugador").transform;
		Assert.Equal(new Vector3(3, 0, 4), jugador.position);
		Assert.InRange(jugador.rotation.eulerAngles.y, 89.9f, 90.1f);
	}
}
