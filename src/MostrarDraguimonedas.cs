/*
 * Keeps a label showing the player's coin count from PlayerPrefs. It refreshes at start and after
 * either player notification.
 */
using UnityEngine;

public class MostrarDraguimonedas : MonoBehaviour, INotificable {

	public UILabel label;
	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"Jugador.DatosActualizados");
		NotificationCentre.AgregarObservador(this,"Jugador.DraguiMonedasActualizadas");
		ActualizarValor();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RecibirNotificacion(Notification n){
		if(n.name == "Jugador.DatosActualizados"){
		}
		else if(n.name == "Jugador.DraguiMonedasActualizadas"){
			// The count is saved to PlayerPrefs first because ActualizarValor reads only from
			// there.
			int draguimonedas= (int)n.data["draguimonedas"];
			PlayerPrefs.SetInt("Jugador.draguiMonedas",draguimonedas);
		}
		
		ActualizarValor();
	}
	
	
	public void ActualizarValor(){
		int dragui = PlayerPrefs.GetInt("Jugador.draguiMonedas",0);
		// N0 adds digit grouping and drops decimals: 20000 shows as 20,000 in an English culture.
		label.text = string.Empty+string.Format("{0:N0}",dragui);;
	}
	
	public Component ObtenerComponente(){
		return this;
	}
}
