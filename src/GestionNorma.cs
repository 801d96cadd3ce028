using UnityEngine;
using System.Collections;

public class GestionNorma : MonoBehaviour {
	private string nombre = string.Empty;

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () 
	{
	}

	void Awake()
	{
	}

	void OnGUI()
	{
	}

	/// <summary>
	/// Comprueba si invocar métodos a JS de norma.
	/// </summary>
	public bool CheckEstaEnPaginaNorma()
	{
		// Returns true only when the player was loaded from exactly this URL. Any other host
		// returns false.
		return ( Application.absoluteURL == "https://construarte.example/MiMundoArte.unity3d" ); 
	}

	public void SolicitarNombreDeUsuario()
	{
		// Shown until HelloGame delivers the real name.
		nombre = "buscando...";
		Application.ExternalCall ("solicitarLogin");
	}

	/// <summary>
	/// Recibe el nombre del usuario autenticado y lo notifica.
	/// </summary>
	public void HelloGame(string n)
	{
		// The name is kept in PlayerPrefs under Jugador.IdNorma and broadcast under the key
		// nombre.
		nombre = n;

		Hashtable userInfo = new Hashtable ();
		userInfo.Add ("nombre", nombre);

		PlayerPrefs.SetString ("Jugador.IdNorma", nombre);

		NotificationCentre.LanzarNotificacion (this, "Norma.NombreUsuarioRecuperado", userInfo);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
	}
}
