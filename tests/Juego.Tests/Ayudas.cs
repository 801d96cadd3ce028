using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ServidorAPI;
using UnityEngine;
using Xunit;

/// <summary>Pruebas que cargan las escenas del reproductor y, si hace falta, la API en este proceso.</summary>
public abstract class PruebaDeEscena : PruebaDeJuego, IDisposable
{
	protected Reproductor reproductor;
	protected System.IO.StringWriter salida = new System.IO.StringWriter();
	protected Servidor api;

	protected PruebaDeEscena()
	{
		Escenas.Registrar();
		reproductor = new Reproductor(salida);
	}

	protected void IniciarAPI()
	{
		TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
		libre.Start();
		int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
		libre.Stop();
		api = new Servidor(Servidor.RutaDatosPredeterminada);
		api.Iniciar(puerto);
		Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:" + puerto);
	}

	public void Dispose()
	{
		if (api != null) api.Detener();
		foreach (string v in new[] { "WWW_BASE_URL", "FACEBOOK_PERFIL", "GAMECENTER_ID", "NORMA_USUARIO", "UNITY_ABSOLUTE_URL" }) Environment.SetEnvironmentVariable(v, null);
	}

	protected void Escena(string nombre)
	{
		Motor.CargarEscena(nombre);
		Motor.Frame();
	}

	protected void Comandos(params string[] lineas)
	{
		foreach (string linea in lineas)
		{
			reproductor.Ejecutar(linea);
			Assert.DoesNotContain("No se pudo", salida.ToString());
			Motor.Frame();
			while (reproductor.Esperando) Motor.Frame();
		}
	}

	/// <summary>Clic en el centro del control IMGUI con ese texto, como lo haria el usuario.</summary>
	protected void Pulsar(string texto, int cual = 0)
	{
		GUI.Control control = GUI.Controles.Where(c => c.texto == texto && c.tipo != "Label" && c.tipo != "Box").ElementAt(cual);
		Input.SimularClic(control.rect.x + control.rect.width / 2, control.rect.y + control.rect.height / 2);
		Motor.Frame();
	}

	/// <summary>El comando de un clic en el punto de la pantalla donde la camara ve ese punto del mundo.</summary>
	protected static string ClicEn(Camera camara, Vector3 punto)
	{
		Vector3 p = camara.WorldToScreenPoint(punto);
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "clic {0} {1}", p.x, Screen.height - p.y);
	}

	/// <summary>Corre frames hasta que se cumpla la condicion o pase el limite de tiempo real.</summary>
	protected void EsperarHasta(Func<bool> condicion, double segundos = 10)
	{
		Stopwatch reloj = Stopwatch.StartNew();
		while (!condicion())
		{
			Assert.True(reloj.Elapsed.TotalSeconds < segundos, "no se cumplio a tiempo");
			Motor.Frame();
			Thread.Sleep(1);
		}
	}

	protected static GameObject Objeto(string nombre) { return GameObject.Find(nombre); }
}

public abstract class PruebaDeAPI : PruebaDeEscena
{
	protected ConectorAPI conector;

	protected PruebaDeAPI()
	{
		IniciarAPI();
		Escena("PruebaAPI");
		conector = UnityEngine.Object.FindObjectsOfType<ConectorAPI>().Single();
	}

	/// <summary>Hace la accion y espera la notificacion; devuelve sus datos.</summary>
	protected System.Collections.Hashtable Esperar(string notificacion, Action accion)
	{
		Oyente oyente = new GameObject("Oyente " + notificacion).AddComponent<Oyente>();
		NotificationCentre.AgregarObservador(oyente, notificacion);
		accion();
		EsperarHasta(() => oyente.recibidas.Count > 0);
		return oyente.recibidas[0].data;
	}
}
