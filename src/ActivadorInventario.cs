/*
 * Listens for the construction-inventory notification and then turns on the Inventario on the same
 * object and asks a ConectorAPI for the inventory items. Start must run first, since it caches the
 * Inventario and registers both observers.
 */
using UnityEngine;

public class ActivadorInventario : MonoBehaviour, INotificable {
	Inventario inventario;
	// Use this for initialization
	void Start () {
		inventario = GetComponent<Inventario>();
		NotificationCentre.AgregarObservador(this, "Jugador.ActivarInventarioConstruccion");
		NotificationCentre.AgregarObservador(this, "Jugador.DesactivarInventario");
				
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ActivarInventario()
	{
		inventario.mostrarInventario=true;
		inventario.enabled =true;
		ConsultarItemsInventario();
	}
	
	public void ConsultarItemsInventario()
	{
		// With no object tagged comunicacion, the item request is skipped.
		GameObject objConector = GameObject.FindGameObjectWithTag("comunicacion");
		if(objConector) {
			ConectorAPI conector = objConector.GetComponent<ConectorAPI>();
			conector.ObtenerItemsDeInventario();
		}		
		
	}
	public void RecibirNotificacion(Notification n)
	{
		switch(n.name) {
			case "Jugador.ActivarInventarioConstruccion":
				ActivarInventario();
				break;
			case "Jugador.DesactivarInventario":
				break;
		}
	}
	public Component ObtenerComponente()
	{
		return this;
	}
}
