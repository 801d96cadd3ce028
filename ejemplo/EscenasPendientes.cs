public static partial class Escenas
{
	static void TerceraPersonaCliente() { }
	static void TerceraPersonaServidor() { }
	static void TerceraPersonaServidorNuevo() { }
}
