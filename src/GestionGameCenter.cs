using UnityEngine;

public class GestionGameCenter : MonoBehaviour {
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	}

	/// <summary>
	/// Inicia la sesión con GameCenter.
	/// </summary>
	public void IniciarSesionGameCenter()
	{
		// An already authenticated local user triggers no second sign-in request; the login goes
		// on with it.
		if (!UsuarioAutenticado)
		{
			Social.localUser.Authenticate (ProcesarAutenticacion); 
		}
		else
		{
			ProcesarAutenticacion(true);
		}
	}

	private void ProcesarAutenticacion( bool success )
	{
		// Con la sesion iniciada se guarda el id del jugador y se avisa al login
		if (success)
		{
			PlayerPrefs.SetString("Jugador.IdGameCenter", Social.localUser.id);
			NotificationCentre.LanzarNotificacion(this, "GameCenter.JugadorAutenticado");
		}
	}

	/// <summary>
	/// Determina si el usuario está autenticado con GameCenter.
	/// </summary>
	public bool UsuarioAutenticado
	{
		get{
			// Read live from Social.localUser on every access.
			return Social.localUser.authenticated;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
	}
}
