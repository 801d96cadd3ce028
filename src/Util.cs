using UnityEngine;

public static class Util
{
	/// <summary>
	/// Muestra un mensaje en el log.
	/// </summary>
	public static void Mensaje(string mensaje)
	{
		Debug.Log(mensaje);
	}
}
