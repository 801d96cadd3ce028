/*
 * Exercises NotificationCentre using Oyente components that record what they receive. The tests
 * cover delivery by name only with the sender and data passed along, duplicate registration,
 * registration during delivery, and destroyed observers.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasNotificaciones : PruebaDeJuego
{
	Oyente NuevoOyente(string nombre)
	{
		return new GameObject(nombre).AddComponent<Oyente>();
	}

	[Fact]
	public void EntregaSoloALosObservadoresDelNombreConSusDatos()
	{
		Oyente a = NuevoOyente("a"), b = NuevoOyente("b");
		NotificationCentre.AgregarObservador(a, "Prueba.Uno");
		NotificationCentre.AgregarObservador(b, "Prueba.Dos");
		Hashtable datos = new Hashtable();
		datos["valor"] = 7;

		// b sends under Prueba.Uno, so only a, which is registered for that name, receives it. b
		// gets nothing even though it is the sender.
		NotificationCentre.LanzarNotificacion(b, "Prueba.Uno", datos);

		Assert.Single(a.recibidas);
		Assert.Empty(b.recibidas);
		Assert.Equal(7, a.recibidas[0].data["valor"]);
		Assert.Same(b, a.recibidas[0].sender);
	}

	[Fact]
	public void UnObservadorRegistradoDosVecesLaOyeDosVeces()
	{
		Oyente a = NuevoOyente("a");
		NotificationCentre.AgregarObservador(a, "Prueba.Doble");
		NotificationCentre.AgregarObservador(a, "Prueba.Doble");

		NotificationCentre.LanzarNotificacion(a, "Prueba.Doble");

		// Registering the same observer twice is not merged, so it is delivered twice.
		Assert.Equal(2, a.recibidas.Count);
	}

	[Fact]
	public void UnObservadorPuedeRegistrarOtroDuranteLaEntrega()
	{
		Oyente a = NuevoOyente("a"), b = NuevoOyente("b");
		NotificationCentre.AgregarObservador(a, "Prueba.Cadena");
		a.alRecibir = n => NotificationCentre.AgregarObservador(b, "Prueba.Cadena");

		NotificationCentre.LanzarNotificacion(a, "Prueba.Cadena");
		// An observer added during a delivery misses that delivery and only gets the next one.
		Assert.Empty(b.recibidas);

		NotificationCentre.LanzarNotificacion(a, "Prueba.Cadena");
		Assert.Single(b.recibidas);
	}

	[Fact]
	public void UnObservadorDestruidoDejaDeRecibir()
	{
		Oyente a = NuevoOyente("a"), b = NuevoOyente("b");
		NotificationCentre.AgregarObservador(a, "Prueba.Fin");
		NotificationCentre.AgregarObservador(b, "Prueba.Fin");

		Object.Destroy(a.gameObject);
		// A frame is run so the destroy takes effect before the send.
		Motor.Frame();
		NotificationCentre.LanzarNotificacion(b, "Prueba.Fin");

		Assert.Empty(a.recibidas);
		Assert.Single(b.recibidas);
	}
}
