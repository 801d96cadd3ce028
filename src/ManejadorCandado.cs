/*
 * Shows padlock objects over shop items. When "Tienda.BloquearItems" arrives, it first hides every
 * padlock, then shows only those whose id is in the notification's "ids" list.
 */
using UnityEngine;
using System.Collections;

public class ManejadorCandado : MonoBehaviour, INotificable {

	[System.Serializable]
	public class ObjetoBloqueable{
		public string id;
		public GameObject gameobjectCandado;
	}
	public ObjetoBloqueable[] objetosBloqueables;
	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"Tienda.BloquearItems");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RecibirNotificacion(Notification n){
		if(n.name == "Tienda.BloquearItems"){
			Hashtable data = n.data;
			// The "ids" entry must be a List<string>. Ids are compared as strings, and an id with
			// no matching entry is ignored.
			System.Collections.Generic.List<string>bloqueados = (System.Collections.Generic.List<string>) data["ids"];
			Debug.Log("items bloqueados :::"+bloqueados);
			//primero ocultamos todos
			foreach(ObjetoBloqueable objetoBloqueado in objetosBloqueables){
				objetoBloqueado.gameobjectCandado.SetActive(false);
			}
			foreach(string itemBloq in bloqueados){
				foreach(ObjetoBloqueable ob in objetosBloqueables){
					if(itemBloq == ob.id){
						ob.gameobjectCandado.SetActive(true);
					}
				}
			}
		}
	}
	
	public Component ObtenerComponente(){
		return this;
	}
}
