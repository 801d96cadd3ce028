using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// El reproductor: hace la parte del motor. Carga la escena pedida, corre los frames en tiempo real
/// y lee un comando por linea de la entrada estandar.
/// </summary>
public static class Programa
{
	public static void Main(string[] args)
	{
		Escenas.Registrar();
		Escenas.Variante = args.Length > 1 ? args[1] : string.Empty;
		Reproductor reproductor = new Reproductor(Console.Out);
		Motor.CargarEscena(args.Length > 0 ? args[0] : "Inicio");
		// Como en el motor, la escena no recibe entrada antes de su primer frame (Awake, OnEnable y Start).
		Motor.Frame();

		BlockingCollection<string> comandos = new BlockingCollection<string>();
		Thread lector = new Thread(() =>
		{
			string linea;
			while ((linea = Console.ReadLine()) != null) comandos.Add(linea);
			comandos.CompleteAdding();
		});
		lector.IsBackground = true;
		lector.Start();

		Stopwatch reloj = Stopwatch.StartNew();
		long frames = 0;
		while (!reproductor.Terminado)
		{
			string linea;
			while (!reproductor.Esperando && !reproductor.Terminado && comandos.TryTake(out linea)) reproductor.Ejecutar(linea);
			if (reproductor.Terminado || (!reproductor.Esperando && comandos.IsCompleted)) break;
			Motor.Frame();
			frames++;
			long espera = (long)(frames * Motor.PASO * 1000) - reloj.ElapsedMilliseconds;
			if (espera > 0) Thread.Sleep((int)espera);
		}
	}
}
