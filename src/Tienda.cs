using UnityEngine;
using System.Collections;
using SimpleJSON;

public class Tienda : MonoBehaviour, INotificable{
	[System.Serializable]
	public class ItemTienda{
		public int id;
		public string nombre;
		public int precio;
		public int enStock;
	}
	
	[SerializeField]
	public System.Collections.Generic.List<ItemTienda> todosLosItems;
	public System.Collections.Generic.List<ItemTienda> items;
	public bool mostrarInventario = false;
	public bool mostrarDraguiMonedas = true;
	//solo se pueden tener totalizados
	public int draguiMonedas = 0;
	// Use this for initialization
	
	//EXPERIMENTAL PARA MONITOREAR BLOQUEADOS
	static private System.Collections.Generic.Dictionary<string,int> items_bloqueados;
	void Start () {
		//inicializamos las variables necesarias
		NotificationCentre.AgregarObservador(this,"Tienda.ItemsRecuperados");
		NotificationCentre.AgregarObservador(this,"Tienda.ItemCompradoEnServidor");
	}
	
	private void OnGUI(){
		if(mostrarDraguiMonedas){
			// The balance is only refreshed while this box is shown, yet the enabled check below
			// still uses it.
			draguiMonedas = PlayerPrefs.GetInt("Jugador.draguiMonedas",0);
			GUI.Box(new Rect(Screen.width * 0.6f,Screen.height - 100,300,30),"Dragui Monedas "+draguiMonedas);
		}
		
		
		if(mostrarInventario){
			GUI.BeginGroup(new Rect(Screen.width * 0.6f,30,300,Screen.height));
			GUI.Box(new Rect(0,0,300,430),"Tienda");
			int row = 0;
			int dPop;
			for (int ii = 0; ii < items.Count; ii++) {
				int columnaActual ;
				columnaActual = ii % 4;
				dPop = columnaActual * 60;
				ItemTienda it = items[ii];
				// Four items per row in 60-pixel cells: index 5 gives column 1, row 1, a button at
				// (80, 100) inside the group.
				row = ii /4;
				// The button needs stock and a balance strictly above the price, so 100 coins
				// leaves a 100-coin item disabled.
				GUI.enabled = (it.enStock > 0 && draguiMonedas > it.precio);
				if(GUI.Button(new Rect(20 + dPop,40+(60 * row),52,52),it.nombre+"\n"+it.precio)){
					ComprarItem(ref it);
				}
				// Reset so controls drawn after the loop are not left disabled.
				GUI.enabled = true;
			}
			
			GUI.EndGroup();
		}
	}
	
	private void InicializarTienda(){
	}
	
	#region AccionesRemotas
	
	/// <summary>
	/// Sends the stored player id (0 if none) and the item id. Nothing is sent when no object has
	/// the tag.
	/// </summary>
	private void ComprarItem(ref ItemTienda item){
		GameObject go = GameObject.FindGameObjectWithTag("comunicacion");
		if(go != null){
			ConectorAPI conector = go.GetComponent<ConectorAPI>();
			int idJugador = PlayerPrefs.GetInt("Jugador.id",0);
			Hashtable datos = new Hashtable();
			datos["jugador"] = idJugador;
			datos["itemtienda"] = item.id;
			conector.ComprarItem(datos);
		}
	}
	
	public void ConsultarPerfil(){
		GameObject go = GameObject.FindGameObjectWithTag("comunicacion");
		if(go!= null){
			ConectorAPI conector = go.GetComponent<ConectorAPI>();
			conector.ConsultarPerfil();
		}
	}
	
	#endregion
	
	public void AgregarItem(ItemTienda item){
		bool encontrado = false;
		foreach(ItemTienda it in items){
			// Duplicates are found by name, not id, so of two entries sharing a name only the
			// first is added.
			if(it.nombre == item.nombre){
				encontrado = true;
				break;
			}
		}
		
		//si no lo encontramos, lo agregamos
		if(!encontrado){
			items.Add(item);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	public void RecibirNotificacion(Notification n){
		Hashtable data = n.data;
		switch(n.name){
		case "Tienda.ItemCompradoEnServidor":
			NotificationCentre.LanzarNotificacion(this,"Tienda.ItemComprado");
			ConsultarPerfil();
			break;
		case "Tienda.ItemsRecuperados":
			JSONNode itemsTienda = (JSONNode)data["itemstienda"];
			Debug.Log(""+itemsTienda.ToString());
			items.Clear();
			foreach(JSONNode it in itemsTienda.Childs){
				//buscamos el item tienda en el listado total
				ItemTienda itemTienda = BuscarItemTiendaEnListadoTotal(it["id"].AsInt);
				
				if(itemTienda != null){
					AgregarItem(itemTienda);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns the first entry with this id, or null.
	/// </summary>
	public ItemTienda BuscarItemTiendaEnListadoTotal(int id){
		foreach(ItemTienda it in todosLosItems){
			if(it.id == id){
				return it;
			}
		}
		return null;
	}
	
	public Component ObtenerComponente(){
		return this;
	}
	
}
