/*
 * Reads the player's saved avatar options from PlayerPrefs, each defaulting to 1, shows the body
 * model chosen by cuerpo and broadcasts the full settings to this object and its children.
 */
using UnityEngine;

public class CargarConfiguracionAvatar : MonoBehaviour
{
	public GameObject[] avatares;

	private void Start()
	{
		DatosAvatar datosAvatar = new DatosAvatar();
		datosAvatar.cuerpo = PlayerPrefs.GetInt("Jugador.Avatar.Cuerpo", 1);
		datosAvatar.pelo = PlayerPrefs.GetInt("Jugador.Avatar.Pelo", 1);
		datosAvatar.bigote = PlayerPrefs.GetInt("Jugador.Avatar.Bigote", 1);
		datosAvatar.boca = PlayerPrefs.GetInt("Jugador.Avatar.Boca", 1);
		datosAvatar.ojos = PlayerPrefs.GetInt("Jugador.Avatar.Ojos", 1);
		datosAvatar.cachos = PlayerPrefs.GetInt("Jugador.Avatar.Cachos", 1);
		datosAvatar.sombrero = PlayerPrefs.GetInt("Jugador.Avatar.Sombrero", 1);
		datosAvatar.orejas = PlayerPrefs.GetInt("Jugador.Avatar.Orejas", 1);
		EstablecerAvatar(datosAvatar.cuerpo);
		// The broadcast also reaches this component's own empty EstablecerAvatar(DatosAvatar)
		// overload; DontRequireReceiver keeps objects without a receiver from raising an error.
		BroadcastMessage("EstablecerAvatar", datosAvatar, SendMessageOptions.DontRequireReceiver);
	}

	public void EstablecerAvatar(DatosAvatar da)
	{
	}

	/// <summary>
	/// cuerpo is 1-based: 1 activates avatares[0] and hides the rest; it must lie between 1 and
	/// avatares.Length, because avatares[cuerpo - 1] is indexed below.
	/// </summary>
	public void EstablecerAvatar(int cuerpo)
	{
		int i = 0;
		for (i = 0; i < avatares.Length; i++)
		{
			avatares[i].SetActive(cuerpo - 1 == i);
		}
		// Sent only to components on this GameObject, passing the now active avatar.
		SendMessage("SetAvatarAnimator", avatares[cuerpo - 1], SendMessageOptions.DontRequireReceiver);
	}

	private void Update()
	{
	}
}
