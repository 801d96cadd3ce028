/*
 * Keeps the player's item list, rebuilds it from a JSON payload when the
 * "Jugador.ItemsRecuperados" notification arrives, and draws it as a button grid while
 * mostrarInventario is set. Clicking an item sends a use request to the ConectorAPI on the object
 * tagged "comunicacion". When "Jugador.ItemUsadoEnServidor" arrives, it asks that connector to
 * fetch the items again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using SimpleJSON;

public class Inventario : MonoBehaviour, INotificable {

	public bool mostrarInventario=false;
	
	[System.Serializable]
	public class ItemJugador
	{
		public int id;
		public string nombre;
		public string descripcion;
		public int cantidad;
	}
	[SerializeField]
	public List<ItemJugador> items;

	void Start()
	{
		NotificationCentre.AgregarObservador(this, "Jugador.ItemsRecuperados");
		NotificationCentre.AgregarObservador(this, "Jugador.ItemUsadoEnServidor");
	}
	
	void Update () {
		
	}
	
	void OnGUI () {
		
		
		if(mostrarInventario)
		{
			GUI.BeginGroup(new Rect(Screen.width*0.6f, 30 , 300 , Screen.height));
			GUI.Box(new Rect(0,0 , 300 ,430), "Tienda");
			
			
			int k=0,j=0, h=60;
			
			for(k=0; k<items.Count; k++)
			{
				// The grid has four columns 60 pixels apart. Item 5 lands in column 1, row 1, so
				// its button is at x 80, y 100.
				int posicionX = (k % 4) *60;
				ItemJugador item =items[k];
				j = k/4;
				// Items with zero quantity are drawn disabled, and GUI.enabled is reset afterwards
				// so later controls stay clickable.
				GUI.enabled = item.cantidad > 0;
				
				if(GUI.Button(new Rect(20 + posicionX,40 + h*j,52,52), item.nombre))
				{
					UsarItem(item);
				}
				GUI.enabled = true;
				
			}
			
			
			GUI.EndGroup();
		}
	}
	public void UsarItem(ItemJugador item)
	{
		GameObject objComm = GameObject.FindGameObjectWithTag("comunicacion");
		if(objComm)
		{
			ConectorAPI scriptAPI = objComm.GetComponent<ConectorAPI>();
			// Player id 0 is used when no id has been saved.
			int id =  PlayerPrefs.GetInt("Jugador.id", 0);
			Hashtable param = new Hashtable();
			param["jugador"]= id ;
			param["itemtienda"]=item.id;
			
			scriptAPI.UsarItem(param);
		}
	}

	public void RecibirNotificacion(Notification n)
	{
		System.Collections.Hashtable data = n.data;
		if (n.name=="Jugador.ItemUsadoEnServidor") 
		{
			ConsultarItemsInventario();
		}
		else if(n.name == "Jugador.ItemsRecuperados")
		{
			JSONNode itmJug = (JSONNode) data["itemsjugador"];
			Debug.Log ("" + itmJug.ToString());
			// The list is cleared first, so each recovered payload replaces the whole inventory.
			items.Clear();
			// aqui se inicia la carga de items del jugador
			foreach(JSONNode item in itmJug.Childs)
			{	ItemJugador itJug = new ItemJugador();
				itJug.id = item["itemtienda"].AsInt;
				// The name and description come from the first entry of the item's
				// registroItemtienda array.
				itJug.nombre = item["registroItemtienda"][0]["nombre"].Value;
				itJug.descripcion = item["registroItemtienda"][0]["descripcion"].Value;
				itJug.cantidad = item["cantidad"].AsInt;
				
				if(itJug!=null)
				{
					AgregarItem( itJug);
				}
			}
		}
	}
	public void ConsultarItemsInventario()
	{
		Debug.Log("Consultando items inventario");
		GameObject objComm = GameObject.FindGameObjectWithTag("comunicacion");
		if(objComm)
		{
			ConectorAPI scriptAPI = objComm.GetComponent<ConectorAPI>();
			
			scriptAPI.ObtenerItemsDeInventario();
		}
	}

	public void AgregarItem(ItemJugador item)
	{
		// Items are de-duplicated by name, not by id. A later entry with a name already listed is
		// dropped, so the first entry's quantity is kept.
		bool existe=false;
		foreach(ItemJugador ij in items)
		{
			if(ij.nombre == item.nombre)
			{
				existe=true;
				break;
			}
		}
		if(!existe)
		{
			items.Add(item);
		}
	}
	
	public Component ObtenerComponente()
	{
		return this;
	}
}
