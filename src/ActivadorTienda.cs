/*
 * Configures the Tienda component on the same object when tutorial or store notifications arrive.
 * Start caches that component and subscribes to seven notification names, and RecibirNotificacion
 * maps each name to one of the methods below. Those methods replace tienda.items with a newly
 * built list and set the enabled and display flags. Notifications must come after Start, or tienda
 * is still unassigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivadorTienda : MonoBehaviour, INotificable
{
	private Tienda tienda;
	
	// Use this for initialization
	void Start ()
	{
		tienda = GetComponent<Tienda>();
		// Both "Tienda.*" and "Tutorial.*" variants are subscribed, so tutorial steps and the
		// regular store share the same handlers.
		NotificationCentre.AgregarObservador(this, "Tutorial.ActivarTiendaCasa");
		NotificationCentre.AgregarObservador(this, "Tutorial.ActivarTiendaCohete");
		NotificationCentre.AgregarObservador(this, "Tutorial.ActivarTienda");
		NotificationCentre.AgregarObservador(this, "Tienda.ActivarTienda");
		NotificationCentre.AgregarObservador(this, "Tutorial.DesactivarTienda");
		NotificationCentre.AgregarObservador(this, "Tienda.DesactivarTienda");
		NotificationCentre.AgregarObservador(this, "Tutorial.ActivarTiendaMostrarDraguiMonedas");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ActivarTiendaCasa()
	{
	    List<Tienda.ItemTienda> items = new List<Tienda.ItemTienda>();
	    Tienda.ItemTienda item = new Tienda.ItemTienda();
	    item.id = (int)ModoConstruccion.Categoria.CASAS;
	    item.nombre = "Casa";
	    item.enStock = 1;
	    item.precio = 500;
	    items.Add(item);
	    // The whole list is swapped, so any previously shown items disappear rather than merging
	    // with this one.
	    tienda.items = items;
	    tienda.enabled = true;
	    tienda.mostrarDraguiMonedas = true;
	    tienda.mostrarInventario = true;
	}

    public void ActivarTiendaCohete()
	{
	    List<Tienda.ItemTienda> items = new List<Tienda.ItemTienda>();
	    Tienda.ItemTienda item = new Tienda.ItemTienda();
	    item.id = (int)ModoConstruccion.Categoria.TIENDAS;
	    item.nombre = "Cohete";
	    item.precio = 0;
	    item.enStock = 1;
	    items.Add(item);
	    tienda.items = items;
	    tienda.enabled = true;
	    tienda.mostrarDraguiMonedas = true;
	    tienda.mostrarInventario = true;
	}

	public void ActivarTienda()
	{
	    List<Tienda.ItemTienda> items = new List<Tienda.ItemTienda>();
	    Tienda.ItemTienda item = new Tienda.ItemTienda();
	    item.id = (int)ModoConstruccion.Categoria.CASAS;
	    item.nombre = "Casa";
	    item.precio = 500;
        // The house entry has zero stock here, unlike the tutorial version, which offers one unit
        // at 500.
        item.enStock = 0;
	    items.Add(item);
	    item = new Tienda.ItemTienda();
	    item.id = (int)ModoConstruccion.Categoria.TIENDAS;
	    item.nombre = "Cohete";
	    item.precio = 500;
	    items.Add(item);
	    tienda.items = items;
	    tienda.enabled = true;
	    tienda.mostrarDraguiMonedas = true;
	    tienda.mostrarInventario = true;
		// After the local list is in place, the item list is also requested through ConectorAPI.
		ConsultarItemsTienda ();
	}
	
	public void DesactivarTienda()
	{
	    // Only the enabled flag changes; items and display flags stay, so a later
	    // ActivarTiendaDraguimonedas shows the last list again.
	    tienda.enabled = false;
	}
	
	public void ActivarTiendaDraguimonedas()
	{
	    tienda.enabled = true;
	    tienda.mostrarDraguiMonedas = true;
	    tienda.mostrarInventario = false;
	}

	public void RecibirNotificacion( Notification n )
	{
		switch ( n.name )
		{
			case "Tutorial.ActivarTiendaCasa":
				ActivarTiendaCasa();
				break;
			case "Tutorial.ActivarTiendaCohete":
				ActivarTiendaCohete();
				break;
			case "Tienda.ActivarTienda":
			case "Tutorial.ActivarTienda":
				ActivarTienda();
				break;
			case "Tutorial.ActivarTiendaMostrarDraguiMonedas":
				ActivarTiendaDraguimonedas();
				break;
			case "Tienda.DesactivarTienda":
			case "Tutorial.DesactivarTienda":
				DesactivarTienda();
				break;
		}
	}

	/// <summary>
	/// Consultar los items de la tienda.
	/// </summary>
	public void ConsultarItemsTienda()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("comunicacion");
		// With no object tagged "comunicacion", no request is made and the locally built items
		// remain.
		if (gameObject)
		{
			ConectorAPI conector = gameObject.GetComponent<ConectorAPI>();
			conector.ObtenerItemsDeTienda();
		}
	}

	public Component ObtenerComponente()
	{
		return this;
	}
}
