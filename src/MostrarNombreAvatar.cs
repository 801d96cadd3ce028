/*
 * Shows the saved player nickname in a label, at start and on each "Jugador.DatosActualizados"
 * notification. It is empty when none is saved.
 */
using UnityEngine;

public class MostrarNombreAvatar : MonoBehaviour, INotificable {

	public UILabel label;
	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"Jugador.DatosActualizados");
		ActualizarValor();
	}
	
	public void RecibirNotificacion(Notification n){
		if(n.name == "Jugador.DatosActualizados"){
			ActualizarValor();
		}
	}
	
	
	public void ActualizarValor(){
		label.text = PlayerPrefs.GetString("Jugador.nickname",string.Empty);
	}
	
	public Component ObtenerComponente(){
		return this;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
