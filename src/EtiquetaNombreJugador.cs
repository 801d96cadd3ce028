using UnityEngine;

/// <summary>
/// Muestra en su UILabel el nombre que le llega con SetLabel, el del jugador dueno del avatar.
/// </summary>
public class EtiquetaNombreJugador : MonoBehaviour {

	public UILabel label;

	public void SetLabel(string nombre) {
		label.text = nombre;
	}
}
