using UnityEngine;

public class TriggerLanzador : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Reports only objects tagged "Player" entering or leaving this trigger volume; other
	/// colliders are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other) {
	  	if(other.tag == "Player"){
			NotificationCentre.LanzarNotificacion(this,"Construccion.JugadorEnLanzador");
		}
	}

  	void OnTriggerExit(Collider other) {
		if(other.tag == "Player"){
			NotificationCentre.LanzarNotificacion(this,"Construccion.JugadorSaleDelLanzador");	
		}
	}
	
	// Update is called once per frame
	void Update() {
	}
}
