public static partial class Escenas
{
	static void Inicio() { }
	static void Tutorial() { }
	static void EditorAvatar() { }
	static void EscenarioJugadorConstruir() { }
	static void CarreraRunning() { }
	static void TerceraPersonaCliente() { }
	static void TerceraPersonaServidor() { }
	static void TerceraPersonaServidorNuevo() { }
}
