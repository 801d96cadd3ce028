using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Cada prueba empieza con el mundo vacio.</summary>
public abstract class PruebaDeJuego
{
	protected PruebaDeJuego()
	{
		Motor.Reiniciar();
		Debug.Salida = System.Console.WriteLine;
	}
}

/// <summary>Observador de prueba que guarda lo que recibe.</summary>
public class Oyente : MonoBehaviour, INotificable
{
	public List<Notification> recibidas = new List<Notification>();
	public System.Action<Notification> alRecibir;

	public void RecibirNotificacion(Notification n)
	{
		recibidas.Add(n);
		if (alRecibir != null) alRecibir(n);
	}

	public Component ObtenerComponente()
	{
		return this;
	}
}
