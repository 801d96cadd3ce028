using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasConstructores : PruebaDeEscena
{
	[Fact]
	public void ConstruccionLibreMueveGiraYColocaElBloque()
	{
		Escena("Construccion");
		Pulsar("1");
		GameObject vista = Objeto("BloqueSeleccionado(Clone)");
		Assert.NotNull(vista);

		Pulsar("Adelante");
		Pulsar("Derecha", 1);
		Motor.CorrerSegundos(3);
		Assert.Equal(3.01f, vista.transform.position.z, 2);
		Assert.InRange(vista.transform.rotation.eulerAngles.y, 89f, 91f);

		Pulsar("Aceptar");
		Motor.Frame();
		GameObject colocado = Objeto("Bloque(Clone)");
		Assert.NotNull(colocado);
		Assert.Equal(vista.transform.position, colocado.transform.position);
		Assert.Null(Objeto("BloqueSeleccionado(Clone)"));
	}

	[Fact]
	public void ConstruccionConSnapPoneLaSiguienteVistaSobreUnPuntoLibre()
	{
		Escena("Construccion2");
		Pulsar("1");
		Pulsar("Aceptar");
		GameObject colocado = Objeto("Bloque(Clone)");
		Pulsar("1");
		Motor.CorrerFrames(3);
		GameObject vista = Objeto("BloqueSeleccionado(Clone)");

		Assert.Equal(colocado.transform.position + new Vector3(0, 2, 0), vista.transform.position);
		Assert.Same(vista.GetComponent<Bloque>(), colocado.GetComponent<Bloque>().bloqueArriba);

		Pulsar("Derecha", 1);
		Assert.InRange(vista.transform.rotation.eulerAngles.y, 89f, 91f);
	}

	[Fact]
	public void ConstruccionTresColocaConEnterYEligeUnSnapDelBloqueColocado()
	{
		Escena("Construccion3");
		Pulsar("1");
		Comandos("tecla Return");
		GameObject colocado = Objeto("Bloque(Clone)");

		Assert.NotNull(colocado);
		Assert.Null(Objeto("BloqueSeleccionado(Clone)"));
		Transform snap = Object.FindObjectsOfType<Construccion3>().Single().snapActual;
		Assert.Same(colocado.transform, snap.parent);
	}
}
