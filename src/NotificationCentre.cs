using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Centro de notificaciones: entrega cada notificacion a los observadores de ese nombre,
/// en el orden en que se registraron.
/// </summary>
public static class NotificationCentre
{
	private class Registro
	{
		public INotificable observador;
		public string nombre;
	}

	private static List<Registro> registros = new List<Registro>();

	/// <summary>
	/// Un observador registrado dos veces para el mismo nombre la recibe dos veces.
	/// </summary>
	public static void AgregarObservador(INotificable observador, string nombre)
	{
		Registro registro = new Registro();
		registro.observador = observador;
		registro.nombre = nombre;
		registros.Add(registro);
	}

	public static void LanzarNotificacion(Component emisor, string nombre)
	{
		LanzarNotificacion(emisor, nombre, null);
	}

	public static void LanzarNotificacion(Component emisor, string nombre, Hashtable datos)
	{
		Notification notificacion = new Notification(emisor, nombre, datos);
		// Se recorre una copia, pues un observador puede registrar otros o cargar una escena mientras recibe
		foreach (Registro registro in new List<Registro>(registros))
		{
			if (!registros.Contains(registro))
			{
				continue;
			}
			//los observadores cuyo componente ya fue destruido se descartan
			if (registro.observador.ObtenerComponente() == null)
			{
				registros.Remove(registro);
				continue;
			}
			if (registro.nombre == nombre)
			{
				registro.observador.RecibirNotificacion(notificacion);
			}
		}
	}
}
