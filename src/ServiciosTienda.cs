using UnityEngine;
using System.Collections;
using SimpleJSON;

/// <summary>
/// Clase que reemplaza a Tienda.cs pues esta esta en desuso, aca estan todos los servicios necesarios para comunicar la logica con el servidor
/// </summary>
public class ServiciosTienda : MonoBehaviour, INotificable{
	[SerializeField]
	public System.Collections.Generic.List<Tienda.ItemTienda> items;
	public bool mostrarInventario = false;
	public bool mostrarDraguiMonedas = true;
	//solo se pueden tener totalizados
	public int draguiMonedas = 0;
	public BotonesObjetosComprados[] mapaBotonesObjetosComprados;
	// Use this for initialization
	
	//EXPERIMENTAL PARA MONITOREAR BLOQUEADOS
	static private System.Collections.Generic.Dictionary<string,int> items_bloqueados;
	/// <summary>
	/// Registers before asking for inventory, so the Jugador.ItemsRecuperados reply coming back
	/// from ConsultarItemsComprados has a listener.
	/// </summary>
	void Start () {
		NotificationCentre.AgregarObservador(this,"Tienda.ItemsRecuperados");
		NotificationCentre.AgregarObservador(this,"Jugador.ItemsRecuperados");
		NotificationCentre.AgregarObservador(this,"Tienda.ItemCompradoEnServidor");
		NotificationCentre.AgregarObservador(this,"Tienda.RecuperarItems");
		NotificationCentre.AgregarObservador(this,"Tienda.ClickEnItem");
		NotificationCentre.AgregarObservador(this,"Jugador.CompraPackVeinteMil");
		NotificationCentre.AgregarObservador(this,"Jugador.CompraPackDocientosMil");
		NotificationCentre.AgregarObservador(this,"Jugador.CompraPackUnMillon");
		ConsultarItemsComprados();
	}
	
	
	/// <summary>
	/// Does nothing when no object tagged "comunicacion" exists in the scene; the same rule holds
	/// for every remote action below.
	/// </summary>
	public void ConsultarItemsComprados(){
		GameObject go = GameObject.FindGameObjectWithTag("comunicacion");
		
		if(go!= null){
			ConectorAPI conector = go.GetComponent<ConectorAPI>();
			conector.ObtenerItemsDeInventario();
		}
	}
	
	/// <summary>
	/// Every button entry with this id is updated, so several buttons may share one item. Null
	/// button or label fields are skipped.
	/// </summary>
	public void EstablecerItemComprado(int idItem){
		foreach(BotonesObjetosComprados b in mapaBotonesObjetosComprados){
			if(b.idObjeto == idItem){
				if(b.botonComprar != null){
					b.botonComprar.SetActive(false);
				}
				if(b.labelComprado != null){
					b.labelComprado.SetActive(true);
				}
			}			
		}
	}
	
	private void InicializarTienda(){
	}
	
	#region AccionesRemotas
	
	/// <summary>
	/// The player id falls back to 0 when none is stored.
	/// </summary>
	private void ComprarItem(ref Tienda.ItemTienda item){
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
	
	/// <summary>
	/// The pack id is sent as a string ("0", "1" or "2"), while ComprarItem sends an int id.
	/// </summary>
	private void ComprarPack(string idItem){
		GameObject go = GameObject.FindGameObjectWithTag("comunicacion");
		if(go != null){
			ConectorAPI conector = go.GetComponent<ConectorAPI>();
			int idJugador = PlayerPrefs.GetInt("Jugador.id",0);
			Hashtable datos = new Hashtable();
			datos["jugador"] = idJugador;
			datos["itemtienda"] = idItem;
			conector.ComprarPackMonedas(datos);
		}
	}
	
	public void ConsultarItemsTienda(){
		GameObject go = GameObject.FindGameObjectWithTag("comunicacion");
		if(go!= null){
			ConectorAPI conector = go.GetComponent<ConectorAPI>();
			conector.ObtenerItemsDeTienda();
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
	
	/// <summary>
	/// Items are de-duplicated by name and not by id, so two entries with the same name keep only
	/// the first.
	/// </summary>
	public void AgregarItem(Tienda.ItemTienda item){
		bool encontrado = false;
		foreach(Tienda.ItemTienda it in items){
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
		// The purchase is announced and the profile is re-queried so the coin balance refreshes.
		// The "itemtabla" cast assumes an int is stored there.
		case "Tienda.ItemCompradoEnServidor":
			int idItemComprado = (int)data["itemtabla"];
			NotificationCentre.LanzarNotificacion(this,"Tienda.ItemComprado");
			ConsultarPerfil();
			EstablecerItemComprado(idItemComprado);
			break;
		// The list is rebuilt from the server reply. An item is locked when its price exceeds the
		// stored balance, so a price equal to the balance stays buyable, e.g. 500 against 500.
		case "Tienda.ItemsRecuperados":
			System.Collections.Generic.List<string> bloqueados = new System.Collections.Generic.List<string>();
			JSONNode itemsTienda = (JSONNode)data["itemstienda"];
			int draguisJugador = PlayerPrefs.GetInt("Jugador.draguiMonedas",0);
			Debug.Log("determinando bloqueados con draguimonedas"+draguisJugador );
			items.Clear();
			foreach(JSONNode it in itemsTienda.Childs){
				Tienda.ItemTienda itemTienda = new Tienda.ItemTienda();
				itemTienda.id = it["id"].AsInt;
				itemTienda.enStock = 100;
				// ToString on a SimpleJSON node keeps the JSON quotes around strings, so nombre
				// holds the quoted form, and the name de-duplication compares that form.
				itemTienda.nombre = it["nombre"].ToString();
				itemTienda.precio = it["precio"].AsInt;
				if(itemTienda != null){
					AgregarItem(itemTienda);
					//ahora chequeamos si el usuario puede comprarlo
					if(itemTienda.precio > draguisJugador){
						Debug.Log("BLOQUEANDO ITEM"+itemTienda.id );
						bloqueados.Add(""+itemTienda.id);
					}
				}
			}
			
			// Always sent, even with an empty list, so ManejadorCandado clears padlocks left from
			// an earlier balance.
			NotificarBloqueados(bloqueados);
			
			break;
		case "Tienda.RecuperarItems":
			ConsultarItemsTienda();
			break;
		case "Jugador.CompraPackVeinteMil":
			ComprarPack("0");
			break;
		case "Jugador.CompraPackDocientosMil":
			ComprarPack("1");
			break;
		case "Jugador.CompraPackUnMillon":
			ComprarPack("2");
			break;
		// "idItem" arrives as a string and is parsed with Convert.ToInt32, which throws on text
		// that is not numeric.
		case "Tienda.ClickEnItem":
			Debug.Log("procesando click en item");
			Hashtable datos = n.data;
			if(datos.ContainsKey("idItem")){
				string idi = (string)datos["idItem"];
				int id = System.Convert.ToInt32(idi);
				
				EditorAvatar editorAvatar = ObtenerEditorAvatar();
				Debug.Log("Editor Avatar"+(editorAvatar == null));
				// Clicking an equipped accessory unequips it instead of buying it; a purchase is
				// sent only when it is not equipped or no avatar editor exists.
				if(editorAvatar != null && editorAvatar.DesactivarAccesorioSiEstaEquipado(id)){
					//desaciamos el item y actualizamos la vista del avatar si es neesarioyy hacer esto solo desde aquii
					//nada mas asi no duplicamos el codigo,otra alternativa es usar el mismo mecanimo del editor avatar
					//que se comunica con la tienda por medio de notificaciones
					Debug.Log("Item desactivado ");
					editorAvatar.ActualizarEstadoAvatar();
				}
				else{
					//si no esta equipado procedemos a compralo
					Tienda.ItemTienda infoItemComprado = ObtenerInfoItem(id);
					Debug.Log("comprando item "+infoItemComprado);
					// An item not in the loaded list (the shop items not yet retrieved) is not bought.
					if(infoItemComprado != null){
						ComprarItem(ref infoItemComprado);
					}
				}
				
				
			}
			break;
		case "Jugador.ItemsRecuperados":
			//hay items equipados
			JSONNode itemsJugador = (JSONNode)data["itemsjugador"];
			foreach(JSONNode it in itemsJugador.Childs){
				int itemTienda = it["itemtienda"].AsInt;
				int cantidad = it["cantidad"].AsInt;
				
				if(cantidad > 0){
					EstablecerItemComprado(itemTienda);
				}
			}
			break;
		}
	}
	
	#region AUXILIARES
	/// <summary>
	/// Gets the editor avatar.
	/// </summary>
	/// <returns>
	/// The editor avatar o null.
	/// </returns>
	public EditorAvatar ObtenerEditorAvatar(){
		GameObject go = GameObject.FindGameObjectWithTag("EditorAvatar");
		
		if(go != null){
			EditorAvatar editorAvatar = go.GetComponent<EditorAvatar>();
			return editorAvatar;
		}
		
		return null;
	}
	
	public void NotificarBloqueados(System.Collections.Generic.List<string> bloqueados){
		Hashtable datos = new Hashtable();
		datos.Add("ids",bloqueados);
		NotificationCentre.LanzarNotificacion(this,"Tienda.BloquearItems",datos);
	}
	
	
	public Tienda.ItemTienda ObtenerInfoItem(int idItem){
		foreach(Tienda.ItemTienda it in items){
			if(it.id == idItem){
				return it;
			}
		}
		return null;
	}
	#endregion
	
	public Component ObtenerComponente(){
		return this;
	}
}
