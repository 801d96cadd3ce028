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
		prueba.inventario[1] = 2;
		prueba.inventario[5] = 1;
	}

	void AbrirEscena()
	{
		Escena("EscenarioJugadorConstruir");
		construccion = UnityEngine.Object.FindObjectsOfType<Construccion4>().Single();
	}

	void EntrarEnModoConstruir()
	{
		Comandos("tocar Construir");
		EsperarHasta(() => Objeto("IconoBloque(Clone)") != null);
	}

	Bloque[] Colocados() { return UnityEngine.Object.FindObjectsOfType<Bloque>().Where(b => b.name == "Bloque(Clone)").ToArray(); }

	[Fact]
	public void ColocarGirarYEliminarBloquesGuardadosEnLaAPIYRecuperarlos()
	{
		AbrirEscena();
		EntrarEnModoConstruir();
		Assert.Equal("2", Objeto("IconoBloque(Clone)").transform.FindChild("Conteo").GetComponent<UILabel>().text);

		Comandos("tocar IconoBloque(Clone)", "esperar 1.1", "clic 500 500", "esperar 0.1");
		GameObject vista = Objeto("BloqueSeleccionado(Clone)");
		Assert.Equal(Construccion4.EstadosConstruccion.kSubmenu, construccion.EstadoActual);
		Assert.NotNull(Objeto("InterfazConstruccion"));
		Comandos("tocar GiroDerecha");
		Assert.InRange(vista.transform.rotation.eulerAngles.y, 89f, 91f);
		Comandos("tocar Mover");
		Assert.Equal(Construccion4.EstadosConstruccion.kPosicionar, construccion.EstadoActual);
		Comandos("esperar 1.1", "clic 500 500", "tocar Aceptar");

		EsperarHasta(() => Colocados().Length == 1 && Colocados()[0].idOnline > 0);
		Bloque colocado = Colocados()[0];
		Assert.Equal(colocado.idOnline, (int)prueba.bloques.Single()["id"]);
		Assert.Equal(90f, (float)prueba.bloques.Single()["rotacionY"], 1);
		EsperarHasta(() => Objeto("IconoBloque(Clone)").transform.FindChild("Conteo").GetComponent<UILabel>().text == "1");

		Motor.Reiniciar();
		PlayerPrefs.SetString("Tutorial.EstadoActual", "FinTutorial");
		AbrirEscena();
		EsperarHasta(() => Colocados().Length == 1);
		Assert.Equal(colocado.transform.position, Colocados()[0].transform.position);
		Assert.Equal(colocado.idOnline, Colocados()[0].idOnline);
		EntrarEnModoConstruir();
		Transform camara = Objeto("CamaraConstruccion").transform;
		Motor.Frame();
		Assert.Equal(colocado.transform.position.x, camara.position.x, 3);
		Assert.Equal(colocado.transform.position.z, camara.position.z, 3);
		Comandos("tocar GirarCamaraDerecha");
		Assert.InRange(camara.rotation.eulerAngles.y, 89f, 91f);

		construccion.SeleccionarBloqueConGameObject(Colocados()[0].gameObject);
		Motor.Frame();
		Comandos("tocar Eliminar");
		EsperarHasta(() => prueba.bloques.Count == 0);
		Assert.Equal(2, prueba.inventario[1]);

		Comandos("tocar Volver");
		Assert.NotNull(Objeto("Jugador"));
		Assert.False(construccion.construir);
	}

	[Fact]
	public void SoloEntranAlMenuLosBloquesConExistencias()
	{
		prueba.inventario[2] = 0;
		AbrirEscena();
		EntrarEnModoConstruir();

		Assert.Equal(new[] { 1, 2 }, construccion.bloquesDisponibles.Select(b => b.idItem).OrderBy(i => i).ToArray());
		Assert.Null(Objeto("IconoCuerpo(Clone)"));
		Comandos("tocar IconoCasa(Clone)");
		Assert.Null(Objeto("CasaSeleccionado(Clone)"));
		Assert.Equal(0, Objeto("Construccion").GetComponent<ConstruccionGUI4>().ObjetoSeleccionado);
	}

	[Fact]
	public void ElLugarDelJugadorSeGuardaAlIrseYVuelveAlRegresar()
	{
		PlayerPrefs.SetInt("Jugador.Avatar.Cuerpo", 2);
		AbrirEscena();
		Assert.True(Objeto("Jugador").transform.FindChild("Cuerpo2").gameObject.activeSelf);
		Assert.False(Objeto("Jugador").transform.FindChild("Cuerpo1").gameObject.activeSelf);
		Transform jugador = Objeto("Jugador").transform;
		jugador.position = new Vector3(3, 0, 4);
		jugador.rotation = Quaternion.Euler(0, 90, 0);
		Pulsar("Jugar");
		Motor.Frame();
		Assert.Equal("CarreraRunning", Application.loadedLevelName);
		Assert.Equal(3f, PlayerPrefs.GetFloat("Jugador.PosicionX"));

		AbrirEscena();
		jugador = Objeto("Jugador").transform;
		Assert.Equal(new Vector3(3, 0, 4), jugador.position);
		Assert.InRange(jugador.rotation.eulerAngles.y, 89.9f, 90.1f);
	}
}
