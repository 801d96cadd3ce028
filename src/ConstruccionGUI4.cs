/*
 * Connects notification-driven construction menus to a Construccion4 on the same object. Start
 * registers for eleven construction notifications, and RecibirNotificacion turns each into a
 * builder call such as rotating, placing, deleting or switching build mode. OnGUI announces
 * entering and leaving the block submenu once per transition. Through the dirty flag, it also
 * pushes a changed ObjetoSeleccionado to the builder. When the available blocks load, the menu
 * icons are rebuilt in the placeholder slots.
 */
using UnityEngine;
using System.Collections;

public class ConstruccionGUI4 : MonoBehaviour, INotificable {

	
	public int ObjetoSeleccionado;
	public GameObject interfazConstruccion;
	public Transform[] placeholders;
	private Construccion4 construccion;
	
	/// <summary>
	/// Next free slot in placeholders, reset to 0 when the menu is rebuilt.
	/// </summary>
	private int indicePlaceholder;
	
	private bool dirty = true;
	
	/// <summary>
	/// Records whether entering the submenu was the last thing announced, so enter and leave
	/// notifications alternate.
	/// </summary>
	private bool activarInterfazConstruccion;
	
	public MapaIconosMenuConstruir[] listaPrefabs;
	
	// Use this for initialization
	void Start () {
		construccion = GetComponent<Construccion4>();
		// Build mode stays off until a Construccion.ClickEnConstruccion notification turns it on.
		construccion.HabilitarModoConstruir(false);
		NotificationCentre.AgregarObservador(this,"Construccion.BloquesDisponiblesCargados");			
		NotificationCentre.AgregarObservador(this,"Construccion.ClickEnItem");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.GiroAbajo");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.GiroIzquierda");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.GiroArriba");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.Volver");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.GiroDerecha");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.Aceptar");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.Mover");		
		NotificationCentre.AgregarObservador(this,"Construccion.ModoConstruir.Eliminar");		
		NotificationCentre.AgregarObservador(this,"Construccion.ClickEnConstruccion");		
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Return))
		{
			construccion.Posicionar(this);
			EstablecerBloque(0);
		}
	}
	
	// Muestra los botones que llevan
	// a la carrera y al mundo social.
	void MostrarBotonesJugarYMundo(){
		if(GUI.Button(new Rect(Screen.width-200,Screen.height-200,70,40),"Carrera"))
			{
				Application.LoadLevel("CarreraRunning");
			}
		if(GUI.Button(new Rect(Screen.width-200,Screen.height-100,70,40),"Mundo Social"))
			{
				Application.LoadLevel("TerceraPersonaCliente");
			}
	}
	
	void OnGUI(){
		if((construccion.bloqueActual != null) && (construccion.EstadoActual==Construccion4.EstadosConstruccion.kSubmenu)){
			if(!activarInterfazConstruccion)
			{ 				// Es para estar seguro que la interfaz se activa SOLO UNA VEZ
				NotificationCentre.LanzarNotificacion(this,"Construccion.EnSubmenuBloque");
				activarInterfazConstruccion = true;
			}
		}else{
			if(activarInterfazConstruccion)
			{ // Es para estar seguro que la interfaz se desactiva SOLO UNA VEZ
				NotificationCentre.LanzarNotificacion(this,"Construccion.SaleDeSubmenuBloque");			
				activarInterfazConstruccion = false;
			}
		}
		

		
   		if(dirty)
		{
			construccion.SeleccionarBloque(this);
			dirty = false;
		}
	}
	
	
	// Funcion responsable de cambiar
	// el tipo de bloque en la interfaz.
	void EstablecerBloque(int tipo)
	{
		if(ObjetoSeleccionado==tipo)
			return;
			
		ObjetoSeleccionado = tipo;
		dirty = true;
	}
	#region INotificable implementation
	public void RecibirNotificacion (Notification n)
	{
		switch(n.name)
		{
		case "Construccion.ClickEnItem":
			Hashtable data = n.data;
			int objeto = 0;
			// Without data the selection becomes 0 and is cleared. idItem must be a string holding
			// an integer, or the conversion throws.
			if(data!=null){
				string objSeleccionado = (string)data["idItem"];
				objeto = System.Convert.ToInt32(objSeleccionado);
			}
			EstablecerBloque(objeto);
			break;
		case "Construccion.BloquesDisponiblesCargados":
			// eliminar todos los placeholders 
			foreach(Transform ph in placeholders)
			{
				foreach(Transform child in ph)
				{
					// Destroy takes effect after the current frame, so the loop over children is
					// not disturbed.
					Destroy(child.gameObject);
				}
			}
			indicePlaceholder = 0;
			// agregar los objetos qe estan disponibles
			foreach(Construccion4.BloqueConstruccion b in construccion.bloquesDisponibles)
			{
			
				AgregarItem(b);
			}			
			break;
			
			
		case "Construccion.ModoConstruir.GiroAbajo":
				construccion.RotarAbajo();
			break;
		case "Construccion.ModoConstruir.GiroIzquierda":
				construccion.RotarIzquierda();
			break;
		case "Construccion.ModoConstruir.GiroArriba":
				construccion.RotarArriba();
			break;
		case "Construccion.ModoConstruir.Volver":
				construccion.HabilitarModoConstruir(false);
				NotificationCentre.LanzarNotificacion(this,"Construccion.DeshabilitarModoConstruccion");	
				audio.Play();
			break;
		case "Construccion.ModoConstruir.GiroDerecha":
				construccion.RotarDerecha();
			break;
		case "Construccion.ModoConstruir.Aceptar":
				construccion.Posicionar(this);
				EstablecerBloque(0);
			break;
		case "Construccion.ModoConstruir.Mover":
				construccion.SeguirMoviendo();
			break;
		case "Construccion.ModoConstruir.Eliminar":
				construccion.DestruirBloque();
				EstablecerBloque(0);
			break;
		case "Construccion.ClickEnConstruccion":
				// Ignored while already building. Otherwise the submenu is announced again if it
				// was open when build mode was left.
				if(!construccion.construir)
				{
					construccion.HabilitarModoConstruir(true);
					NotificationCentre.LanzarNotificacion(this,"Construccion.HabilitarModoConstruccion");
					if(activarInterfazConstruccion)
					{
						NotificationCentre.LanzarNotificacion(this,"Construccion.EnSubmenuBloque");
					}
				}
			break;

		}
	}
	
	public void AgregarItem(Construccion4.BloqueConstruccion bl){
		GameObject prefab = null; 
		
		// obtenemos el prefab que corresponda.
		foreach(MapaIconosMenuConstruir m in listaPrefabs)
		{
			// There is no break, so the last entry with a matching idAsset wins.
			if(m.idAsset == bl.idItem)
			{
				prefab = m.prefab;
			}	
		}
		
		// Unmatched items are logged and take no slot, so later items move up one slot.
		if(prefab == null)
		{
			Debug.Log("NO ENCONTRADO "+bl.idItem);
			return;
		}
		
		
		GameObject o = (GameObject)Instantiate(prefab);
		// The number of added items must stay below placeholders.Length.
		o.transform.parent = placeholders[indicePlaceholder];
		o.transform.localPosition = Vector3.zero;
		o.transform.localScale = new Vector3(1,1,1);
		
		// Configuramos su item con la cantidad disponible.
		Transform t = o.transform.FindChild("Conteo");
		if(t)
		{
			UILabel l = t.GetComponent<UILabel>();
			l.text = ""+bl.cantidadDisponible;
		}
		
		indicePlaceholder++;
	}
	
	#endregion

	public Component ObtenerComponente ()
	{
		return this;
	}
	
	[System.Serializable]
	public class MapaIconosMenuConstruir{		
		public GameObject prefab;
		public int idAsset;
	}

	public enum EstadosConstruccion
	{
		kEstadoPosicionar = 0,
		kEstadoRotar = 1
	}
	
	
}
