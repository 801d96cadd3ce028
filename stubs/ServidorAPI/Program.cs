// Stand-in for the game's web API: `dotnet run --project stubs/ServidorAPI -- PORT`.
using System;
using System.Threading;

namespace ServidorAPI
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int puerto = args.Length > 0 ? int.Parse(args[0]) : 5080;
			Servidor servidor = new Servidor(args.Length > 1 ? args[1] : Servidor.RutaDatosPredeterminada);
			servidor.Iniciar(puerto);
			Console.WriteLine("ServidorAPI escuchando en http://127.0.0.1:" + puerto + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
