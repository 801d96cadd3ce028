/*
 * Drives the three block-building scenes through simulated input and checks where the preview
 * block goes, how it turns, and what gets placed when the player accepts. Each test loads a scene,
 * sends keys or click commands, advances the engine by frames or seconds, and finds objects by
 * their clone names. The last test also captures the log so it can catch errors on a ground that
 * has no block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasConstructores : PruebaDeEscena
{
	[Fact]
	public void ConstruccionLibreMueveGiraYColocaElBloque()
	{
		Escena("Construccion");
		Pulsar("2");
		Pulsar("1");
		GameObject vista = Objeto("BloqueSeleccionado(Clone)");
		Assert.NotNull(vista);
		// Only one Bloque exists right after selecting, so the preview itself carries the Bloque
		// component.
		Assert.Single(Object.FindObjectsOfType<Bloque>());

		Pulsar("Adelante");
		Pulsar("Derecha", 1);
		Motor.CorrerSegundos(3);
		Assert.Equal(3.01f, vista.transform.position.z, 2);
		// Three seconds move the preview to z 3.01, checked to two decimals. The yaw is checked as
		// a range because eulerAngles can drift slightly around 90.
		Assert.InRange(vista.transform.rotation.eulerAngles.y, 89f, 91f);

		Pulsar("Aceptar");
		Motor.Frame();
		GameObject colocado = Objeto("Bloque(Clone)");
		Assert.NotNull(colocado);
		Assert.Equal(vista.transform.position, colocado.transform.position);
		Assert.Null(Objeto("BloqueSeleccionado(Clone)"));
	}

	[Fact]
	public void ConstruccionConSnapApoyaElBloqueEnElSueloYMueveLaVistaAUnPuntoLibre()
	{
		Escena("Construccion2");
		Pulsar("1");
		Motor.CorrerSegundos(2);
		GameObject vista = Objeto("BloqueSeleccionado(Clone)");
		Assert.Equal(1f, vista.transform.position.y, 3);
		Pulsar("Aceptar");
		GameObject colocado = Objeto("Bloque(Clone)");
		Assert.Equal(vista.transform.position, colocado.transform.position);

		Pulsar("1");
		Motor.CorrerFrames(3);
		vista = Objeto("BloqueSeleccionado(Clone)");
		// A new preview snaps on top of the placed block, two units up. Derecha moves it onto the
		// right face, and the placed block then links to it through bloqueDerecha.
		Assert.Equal(colocado.transform.position + new Vector3(0, 2, 0), vista.transform.position);
		Pulsar("Derecha");
		Motor.Frame();
		Assert.Equal(colocado.transform.position + new Vector3(2, 0, 0), vista.transform.position);
		Assert.Same(vista.GetComponent<Bloque>(), colocado.GetComponent<Bloque>().bloqueDerecha);

		Pulsar("Derecha", 1);
		Assert.InRange(vista.transform.rotation.eulerAngles.y, 89f, 91f);

		Pulsar("Aceptar");
		Pulsar("1");
		Motor.CorrerFrames(3);
		vista = Objeto("BloqueSeleccionado(Clone)");
		Pulsar("Izquierda");
		Motor.Frame();
		// With the right face taken, Izquierda sends the preview back to the free top point.
		Assert.Equal(colocado.transform.position + new Vector3(0, 2, 0), vista.transform.position);
	}

	[Fact]
	public void ConstruccionTresPoneElBloqueDondeSeApuntaYElSiguienteContraElBloqueApuntado()
	{
		Escena("Construccion3");
		Pulsar("1");
		Comandos("clic 600 400", "tecla Return");
		GameObject colocado = Objeto("Bloque(Clone)");
		Vector3 apuntado = Camera.main.WorldToScreenPoint(new Vector3(colocado.transform.position.x, 0, colocado.transform.position.z));
		Assert.Equal(1f, colocado.transform.position.y, 3);
		Assert.Equal(600f, apuntado.x, 0);
		// The block's centre sits one unit above the ground, so the test projects the ground point
		// below it. That point must land on the clicked x of 600 and at y 368.
		Assert.Equal(368f, apuntado.y, 0);

		Pulsar("1");
		Comandos(ClicEn(Camera.main, colocado.transform.position), "tecla Return");
		Bloque[] bloques = Object.FindObjectsOfType<Bloque>();
		Assert.Equal(2, bloques.Length);
		Assert.Equal(2f, Vector3.Distance(bloques[0].transform.position, bloques[1].transform.position), 3);
		Assert.Null(Objeto("BloqueSeleccionado(Clone)"));
	}

	[Fact]
	public void LosConstructoresConSnapNoFallanSobreUnSueloSinBloque()
	{
		foreach (string escena in new[] { "Construccion2", "Construccion3" })
		{
			System.Collections.Generic.List<string> registro = new System.Collections.Generic.List<string>();
			Debug.Salida = registro.Add;
			Escena(escena);
			GameObject loma = new GameObject("Loma");
			// The hill is a bare collider on layer 8 with no Bloque on it. Clicking its centre and
			// waiting 0.1 seconds must not log any line that starts with Error.
			loma.layer = 8;
			loma.transform.position = new Vector3(0, 0.5f, 2);
			loma.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
			Comandos(ClicEn(Camera.main, loma.transform.position), "esperar 0.1");
			Assert.DoesNotContain(registro, l => l.StartsWith("Error"));
		}
	}
}
