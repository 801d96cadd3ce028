/*
 * Runs another copy of the player as a child dotnet process (Ejemplo.dll, given scene and variant
 * as arguments) and drives it by writing command lines to its standard input. Standard output and
 * error lines are collected asynchronously into one shared list under a lock. Salida joins them
 * and adds the exit code once the process has ended. EsperarTexto polls that text while running
 * the test's own frames, so the in-process world keeps advancing. Dispose asks the process to quit
 * and kills its whole tree if it has not exited after three seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

/// <summary>Otro proceso del reproductor (el servidor MMO u otro cliente), manejado por su entrada estandar.</summary>
public sealed class ProcesoReproductor : IDisposable
{
	Process proceso;
	List<string> lineas = new List<string>();

	public ProcesoReproductor(string escena, string variante = "", string baseUrl = null)
	{
		ProcessStartInfo inicio = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Ejemplo.dll") + "\" " + escena + " " + variante)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false
		};
		// Set only when given; otherwise the child inherits this process's environment, which
		// includes any WWW_BASE_URL that IniciarAPI has set.
		if (baseUrl != null) inicio.Environment["WWW_BASE_URL"] = baseUrl;
		proceso = Process.Start(inicio);
		proceso.OutputDataReceived += (o, e) => { if (e.Data != null) lock (lineas) lineas.Add(e.Data); };
		proceso.ErrorDataReceived += (o, e) => { if (e.Data != null) lock (lineas) lineas.Add(e.Data); };
		proceso.BeginOutputReadLine();
		proceso.BeginErrorReadLine();
	}

	public void Enviar(string comando)
	{
		proceso.StandardInput.WriteLine(comando);
		proceso.StandardInput.Flush();
	}

	public string Salida { get { lock (lineas) return string.Join("\n", lineas) + (proceso.HasExited ? "\n(termino " + proceso.ExitCode + ")" : string.Empty); } }

	/// <summary>Espera, corriendo el mundo de la prueba, a que su salida contenga el texto.</summary>
	public void EsperarTexto(string texto, Action frame, double segundos = 20)
	{
		Stopwatch reloj = Stopwatch.StartNew();
		while (!Salida.Contains(texto))
		{
			Assert.True(reloj.Elapsed.TotalSeconds < segundos, "el proceso no mostro '" + texto + "':\n" + Salida);
			frame();
			Thread.Sleep(2);
		}
	}

	public void Dispose()
	{
		try
		{
			Enviar("salir");
			if (!proceso.WaitForExit(3000)) proceso.Kill(true);
		}
		catch (Exception) { }
	}
}
