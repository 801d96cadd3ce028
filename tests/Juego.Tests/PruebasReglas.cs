/*
 * Unit tests for block snapping, tutorial state actions and the avatar editor's id mapping, using
 * GameObjects built in code rather than loaded scenes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasReglas : PruebaDeJuego
{
	/// <summary>
	/// Builds a bare block with six children tagged PuntoSnap, each one unit from the centre along
	/// a world axis. BuscarPuntosDeSnap runs only after the children exist, so it can collect them.
	/// </summary>
	static Bloque NuevoBloque(string nombre, Vector3 posicion)
	{
		GameObject go = new GameObject(nombre);
		go.transform.position = posicion;
		string[] nombres = { "snapUp", "snapDown", "snapLeft", "snapRight", "snapForward", "snapBackward" };
		Vector3[] direcciones = { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
		for (int i = 0; i < nombres.Length; i++)
		{
			GameObject punto = new GameObject(nombres[i]);
			punto.tag = "PuntoSnap";
			punto.transform.parent = go.transform;
			punto.transform.localPosition = direcciones[i];
		}
		Bloque bloque = go.AddComponent<Bloque>();
		bloque.BuscarPuntosDeSnap();
		return bloque;
	}

	[Fact]
	public void LosBloquesSePeganCaraACaraYAlGirarLosPuntosSiguenLosEjesDelMundo()
	{
		Bloque base_ = NuevoBloque("Base", Vector3.zero), nuevo = NuevoBloque("Nuevo", new Vector3(7, 7, 7));

		nuevo.PegarASnapPoint(base_.transform.FindChild("snapRight"));
		// The base's right point is at (1,0,0), and the new centre goes one more unit out to
		// (2,0,0). Its left point meets the base's right point, and both blocks link to each
		// other.
		Assert.Equal(new Vector3(2, 0, 0), nuevo.transform.position);
		Assert.Same(nuevo, base_.bloqueDerecha);
		Assert.Same(base_, nuevo.bloqueIzquierda);
		// With the right face taken, the first free point is snapUp.
		Assert.Equal("snapUp", base_.buscarPuntoSnapLibre().name);

		nuevo.LimpiarPosiciones();
		Assert.Null(base_.bloqueDerecha);
		Assert.Null(nuevo.bloqueIzquierda);

		Transform antesAdelante = base_.transform.FindChild("snapForward");
		base_.GirarBloqueDerecha();
		// After a right turn, the child that pointed forward is named snapRight. The child now at
		// (0,0,1) is named snapForward, so the names follow world axes.
		Assert.Equal("snapRight", antesAdelante.name);
		Transform adelante = base_.puntosDeSnap.Single(p => p.name == "snapForward");
		Assert.Equal(new Vector3(0, 0, 1), adelante.position);
	}

	[Fact]
	public void CadaEstadoDelTutorialApagaSoloSusPropiosObjetos()
	{
		GameObject panel = new GameObject("Panel");
		AccionesTutorial acciones = new GameObject("Acciones").AddComponent<AccionesTutorial>();
		acciones.objetosActivados = new[]
		{
			new AccionesTutorial.MapAccionesTutorial { estado = "Slide1", objetos = new[] { panel }, objetosDesactivados = new GameObject[0] },
			new AccionesTutorial.MapAccionesTutorial { estado = "Slide2", objetos = new GameObject[0], objetosDesactivados = new[] { panel } }
		};
		Motor.Frame();

		NotificationCentre.LanzarNotificacion(acciones, "Tutorial.EstadoActual", new System.Collections.Hashtable { { "estado", "Slide1" } });
		Assert.True(panel.activeSelf);
		NotificationCentre.LanzarNotificacion(acciones, "Tutorial.EstadoActual", new System.Collections.Hashtable { { "estado", "Slide2" } });
		// Slide2 lists the panel among its deactivated objects, so only that state turns it off.
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void ElEditorTraduceLosIdsDeLaTiendaALasPartesDelAvatar()
	{
		EditorAvatar editor = new GameObject("Editor").AddComponent<EditorAvatar>();
		editor.avatares = new GameObject[0];
		editor.mapaBotonesComprados = new BotonesObjetosComprados[0];
		Motor.Frame();

		editor.ActivarComponenteAvatar(22);
		editor.ActivarComponenteAvatar(14);
		editor.ActivarComponenteAvatar(19);
		editor.ActivarComponenteAvatar(9);
		// The four ids set ears 2, eyes 3, mouth 3 and body 5.
		Assert.Equal(2, PlayerPrefs.GetInt("Jugador.Avatar.Orejas"));
		Assert.Equal(3, PlayerPrefs.GetInt("Jugador.Avatar.Ojos"));
		Assert.Equal(3, PlayerPrefs.GetInt("Jugador.Avatar.Boca"));
		Assert.Equal(5, PlayerPrefs.GetInt("Jugador.Avatar.Cuerpo"));

		Assert.False(editor.DesactivarAccesorioSiEstaEquipado(23));
		Assert.True(editor.DesactivarAccesorioSiEstaEquipado(22));
		Assert.Equal(0, editor.orejas);
		// 23 was never activated and returns false. 22 is removed and resets orejas to 0. 14
		// returns false even though it was activated.
		Assert.False(editor.DesactivarAccesorioSiEstaEquipado(14));
	}
}
