/*
 * Unity component that forwards game requests to a ServiciosMMO on the same GameObject and
 * recovers from expired tokens. Each request method unpacks its Hashtable arguments, if any, and
 * calls ServiciosMMO, passing itself and an operation name that in most calls equals its own
 * method name. On a token-failure notification the operation name and the notification data are
 * queued, and the client or user is authenticated again. The matching success notification replays
 * the queue through SendMessage. A successful user login also fetches the profile, whose fields
 * are copied into PlayerPrefs before Jugador.DatosActualizados is broadcast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;


public class ConectorAPI : MonoBehaviour, INotificable {
	
	public const string API_URL_ENDPOINT = "https://mimundoarte.sampleco.example/ws/data";
	
	public string servidor;
	public string puerto;
	public string nombreCliente;
	public string secretoCliente;
	public string usuario;
	public string password;	
	public string documentRoot = "backendmmosampleco";
	
	public string mensaje = string.Empty;
	
	private ServiciosMMO serviciosApi;
	
	/// <summary>
	/// Operation names waiting for replay after reauthentication. Entries are enqueued in step with
	/// parametrosOperacionesFallidas, so the nth name pairs with the nth Hashtable.
	/// </summary>
	private Queue<string> operacionesFallidas = new Queue<string>();
	
	private Queue<Hashtable> parametrosOperacionesFallidas = new Queue<Hashtable>();
		
	public delegate void ItemsDeTiendaObtenidos(Tienda.ItemTienda[] items);
	
	public event ItemsDeTiendaObtenidos enItemsDeTiendaObtenidos;
	
	// Use this for initialization
	void Start () {
		// The ServiciosMMO component must sit on the same GameObject. Until Start has run,
		// serviciosApi is null.
		this.serviciosApi = GetComponent<ServiciosMMO>();
		
		// Observers are registered here, so RecibirNotificacion receives nothing before Start.
		NotificationCentre.AgregarObservador(this,"API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado");		
		NotificationCentre.AgregarObservador(this,"API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado");

		NotificationCentre.AgregarObservador(this,"API.autenticacionDeClienteExitosa");
		NotificationCentre.AgregarObservador(this,"API.autenticacionDeUsuarioExitosa");
		NotificationCentre.AgregarObservador(this,"API.PerfilJugadorObtenido");
		NotificationCentre.AgregarObservador(this,"Jugador.AvatarActualizado");
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void AutenticarCliente()
	{
		serviciosApi.AutenticarCliente(this,string.Empty);
	}
	
	public void AutenticarUsuario()
	{
		serviciosApi.AutenticarUsuario(this,"AutenticarUsuario");
	}
	
	public void ObtenerItemsDeAvatar()
	{
		serviciosApi.ObtenerItemsDeTienda(this,"ObtenerItemsDeAvatar","Avatar.");
	}
	
	public void ObtenerItemsDeTienda()
	{
		serviciosApi.ObtenerItemsDeTienda(this,"ObtenerItemsDeTienda",string.Empty);
	}
	
	public void ObtenerItemsDeInventario()
	{
		
		
		// Only this method and ComprarItem check serviciosApi for null. The other request methods
		// depend on Start having found the component.
		if( serviciosApi != null )
		{
			serviciosApi.ObtenerItemsDeInventario(this,"ObtenerItemsDeInventario",string.Empty);	
		}
	}
	
	public void ObtenerBloquesDisponibles()
	{
		serviciosApi.ObtenerItemsDeInventario(this,"ObtenerItemsDeInventario",string.Empty);	
	}
	
	public void MarcarFinDeCarrera(Hashtable parametros)
	{
		// An explicit (int) cast unboxes only a boxed int. A value stored as long, short or float
		// makes the cast throw InvalidCastException, and the same holds for every cast from the
		// Hashtable below.
		int posicion = (int) parametros["posicion"];
		serviciosApi.FinDeCarrera(this,"MarcarFinDeCarrera",posicion);	
	}
	
	public void GuardarAvatar(Hashtable parametros)
	{
		int bigote = (int) parametros["bigote"];
		int cachos = (int) parametros["cachos"];
		int orejas= (int) parametros["orejas"];
		int cuerpo= (int) parametros["cuerpo"];
		int ojos= (int) parametros["ojos"];
		int sombrero= (int) parametros["sombrero"];
		int boca= (int) parametros["boca"];
		int pelo= (int) parametros["pelo"];
		string nickname= (string) parametros["nickname"];
		
		serviciosApi.GuardarAvatar(this,"GuardarAvatar",bigote,cachos,orejas,cuerpo,ojos,sombrero,boca,pelo,nickname);	
	}

	
	public void PosicionarBloque(Hashtable parametros)
	{
		
		
	  int indice = (int) parametros["indice"];
	  int itemTienda = (int) parametros["itemtienda"];
	  // The "id" key is optional and stays 0 when absent. Every other key read here is required.
	  int id = 0;
		
	  if( parametros.ContainsKey("id") )
	  {
		id = (int) parametros["id"];
	  }
		
	  // These casts need boxed floats. A double such as 1.5 stored in the Hashtable makes the cast
	  // throw.
	  float posicionX = (float) parametros["posicionX"];
	  float posicionY = (float) parametros["posicionY"];
	  float posicionZ = (float) parametros["posicionZ"];
	  float rotacionX = (float) parametros["rotacionX"];
	  float rotacionY = (float) parametros["rotacionY"];
	  float rotacionZ = (float) parametros["rotacionZ"];
	  int material = (int) parametros["material"];
	 		
	  serviciosApi.PosicionarBloque(this,"PosicionarBloque",id,itemTienda,indice,posicionX,posicionY,posicionZ,rotacionX,rotacionY,rotacionZ,material);
	}
	
	public string Url
	{
		get
		{
			return string.Format(API_URL_ENDPOINT,servidor,puerto,documentRoot);
		}
	}

	public void ObtenerBloquesConstruidos()
	{
		serviciosApi.ObtenerBloquesConstruidos(this,"ObtenerBloquesConstruidos");
	}
	
	public void EliminarBloque(Hashtable parametros)
	{
		int id = (int) parametros["id"];
		serviciosApi.EliminarBloqueConstruido(this,"EliminarBloque",id);		
	}

	public void RecibirNotificacion(Notification n)
	{
		string operacion = "ninguna";
		Hashtable datosOperacion = n.data;

		if(n.name == "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado")
		{
			operacion = (string)n.data["nombreOperacion"];
			Debug.Log("Solicitud fallida por error de token de cliente " + operacion);
		
			operacionesFallidas.Enqueue(operacion);
			// The whole notification data is queued, including "nombreOperacion". On replay it
			// becomes the method's Hashtable argument, so it must still hold that method's keys,
			// for example "posicion" for MarcarFinDeCarrera.
			parametrosOperacionesFallidas.Enqueue(datosOperacion);

			AutenticarCliente();
		}
		else if( n.name == "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado" )
		{
			operacion = (string)n.data["nombreOperacion"];
			
			Debug.Log("Solicitud fallida por error de token de usuario " + operacion);
			
			operacionesFallidas.Enqueue(operacion);
			parametrosOperacionesFallidas.Enqueue(datosOperacion);
			//Autenticamos con el usuario
			
			AutenticarUsuario();
		}
		else if( n.name  == "API.autenticacionDeClienteExitosa")
		{
			Debug.Log("Autenticacion de cliente exitosa");
			// Queued operations are replayed only after a success notification, never directly
			// after the failure.
			ReiniciarOperacionesFallidas();
		}
		else if( n.name == "API.autenticacionDeUsuarioExitosa")
		{
			// Queued operations are replayed first, and then the profile is requested.
			ReiniciarOperacionesFallidas();	
			ConsultarPerfil();
		}
		else if( n.name== "API.PerfilJugadorObtenido")
		{
			
			JSONNode datosPerfil = (JSONNode) datosOperacion["datosperfil"];
			
			int id = datosPerfil["id"].AsInt;
			int draguiMonedas = datosPerfil["draguiMonedas"].AsInt;
			int vehiculo = datosPerfil["vehiculo"].AsInt;
			// Only the first entry of the "avatars" array is read.
			JSONNode avatar = datosPerfil["avatars"][0];
			int tutorialVisto = datosPerfil["tutorialVisto"].AsInt;
			
			Debug.Log("Perfil Consultado " + id + " draguimonedas " + draguiMonedas);
			
			PlayerPrefs.SetInt("Jugador.id",id);
			PlayerPrefs.SetInt("Jugador.draguiMonedas",draguiMonedas);
			PlayerPrefs.SetInt("Jugador.vehiculo",vehiculo);
			 
			PlayerPrefs.SetInt("Tutorial.Visto",tutorialVisto);
			
			// When tutorialVisto is not 1, Tutorial.EstadoActual keeps whatever value it already
			// had.
			if( tutorialVisto == 1 )
			{
				PlayerPrefs.SetString("Tutorial.EstadoActual","FinTutorial");
			}
			
			// SimpleJSON's ToString on a string node returns it in JSON form with quotes. Removing
			// every double quote turns "abc" (quoted) into abc, and it also removes any quotes
			// inside the nickname itself.
			PlayerPrefs.SetString("Jugador.nickname",datosPerfil["nickname"].ToString().Replace("\"",string.Empty));
			
			
			RespuestaMMO respuestaAvatar = new RespuestaMMO(avatar.ToString());			
						
			// Each field gets a second argument: 1 for cuerpo, boca and ojos, and 0 for pelo,
			// bigote, cachos, sombrero and orejas.
			PlayerPrefs.SetInt("Jugador.Avatar.Cuerpo",respuestaAvatar.ObtenerEntero("cuerpo",1));
			PlayerPrefs.SetInt("Jugador.Avatar.Pelo",respuestaAvatar.ObtenerEntero("pelo",0));
			PlayerPrefs.SetInt("Jugador.Avatar.Bigote",respuestaAvatar.ObtenerEntero("bigote",0));
			PlayerPrefs.SetInt("Jugador.Avatar.Boca",respuestaAvatar.ObtenerEntero("boca",1));
			PlayerPrefs.SetInt("Jugador.Avatar.Ojos",respuestaAvatar.ObtenerEntero("ojos",1));
			PlayerPrefs.SetInt("Jugador.Avatar.Cachos",respuestaAvatar.ObtenerEntero("cachos",0));
			PlayerPrefs.SetInt("Jugador.Avatar.Sombrero",respuestaAvatar.ObtenerEntero("sombrero",0));
			PlayerPrefs.SetInt("Jugador.Avatar.Orejas",respuestaAvatar.ObtenerEntero("orejas",0));
			
			NotificationCentre.LanzarNotificacion(this,"Jugador.DatosActualizados");
			
			
		}
		else if( n.name== "Jugador.AvatarActualizado")
		{	
			// Unlike the profile branch, this branch reads the avatar fields with AsInt and passes
			// no per-field second argument.
			JSONNode datosAvatar = (JSONNode) datosOperacion["datosavatar"];
			
			PlayerPrefs.SetInt("Jugador.Avatar.Cuerpo",datosAvatar["cuerpo"].AsInt);
			PlayerPrefs.SetInt("Jugador.Avatar.Pelo",datosAvatar["pelo"].AsInt);
			PlayerPrefs.SetInt("Jugador.Avatar.Bigote",datosAvatar["bigote"].AsInt);
			PlayerPrefs.SetInt("Jugador.Avatar.Boca",datosAvatar["boca"].AsInt);
			PlayerPrefs.SetInt("Jugador.Avatar.Ojos",datosAvatar["ojos"].AsInt);
			PlayerPrefs.SetInt("Jugador.Avatar.Cachos",datosAvatar["cachos"].AsInt);
			PlayerPrefs.SetInt("Jugador.Avatar.Sombrero",datosAvatar["sombrero"].AsInt);
			PlayerPrefs.SetInt("Jugador.Avatar.Orejas",datosAvatar["orejas"].AsInt);
			
			NotificationCentre.LanzarNotificacion(this,"Jugador.DatosActualizados");
		}
	}
	
	
	public void ReiniciarOperacionesFallidas()
	{
		// The loop drains the queue in FIFO order, so operations are replayed in the order they
		// failed.
		while(operacionesFallidas.Count > 0)
		{
			string operacion = operacionesFallidas.Dequeue();
		
			// When the parameter queue is empty, SendMessage is called with the name alone.
			// Otherwise the next Hashtable is dequeued and passed as the single argument.
			if(parametrosOperacionesFallidas.Count == 0 )
			{
				// SendMessage calls the method of that name on every component of this GameObject.
				// For the method to be found, the operation name passed to ServiciosMMO must match
				// a method name, as "EliminarBloque" does.
				SendMessage(operacion);
			}			
			else
			{
				Hashtable parametros = parametrosOperacionesFallidas.Dequeue();
				SendMessage(operacion,parametros);
			}
		}
	}
	
	public void ConsultarPerfil()
	{		
  		serviciosApi.ConsultarPerfil(this,"ConsultarPerfil");
	}
	
	
	public void ComprarItem(Hashtable parametros)
	{
		int jugador = (int) parametros["jugador"];
		int itemTienda = (int) parametros["itemtienda"];
		
		if( serviciosApi != null )
		{
			serviciosApi.ComprarItem(this,"ComprarItem",jugador,itemTienda);	
		}
	}
	
	public void UsarItem(Hashtable parametros)
	{
		int jugador = (int) parametros["jugador"];
		int itemTienda = (int) parametros["itemtienda"];
		serviciosApi.UsarItem(this,"UsarItem",jugador,itemTienda);
	}

	//Metodos para la gestion de social	
	public void ConsultarSiExisteRegistroFacebook(Hashtable parametros)
	{
		// A key missing from parametros leaves its id as an empty string, and the query is still
		// sent.
		string idFacebook= string.Empty;
		string idMMO= string.Empty;	
		string idGameCenter = string.Empty;
		
		if( parametros.ContainsKey("idFacebook") )
		{
			idFacebook = (string)parametros["idFacebook"];
		}

		if( parametros.ContainsKey("idNorma") )
		{
			// The "idNorma" key supplies the value sent as the MMO id.
			idMMO = (string)parametros["idNorma"];
		}
		
		if( parametros.ContainsKey("idGameCenter") )
		{
			idGameCenter = (string)parametros["idGameCenter"];
		}
		
		Util.Mensaje("Enviando id facebook " + idFacebook + "id sampleco " + idMMO + " id gamecenter " + idGameCenter);
				
		serviciosApi.ConsultarSiExisteRegistroFacebook(this,"ConsultarSiExisteRegistroFacebook",idFacebook,idMMO,idGameCenter);
	}
	
	public void RegistarJugadorFacebook(Hashtable parametros)
	{		
		Util.Mensaje("ConectorAPI - RegistrandoJugadorFacebook");
		
		// The Hashtable is passed on to ServiciosMMO unchanged, and no key is checked here.
		serviciosApi.RegistrarUsuarioFacebook(this,"RegistarJugadorFacebook",parametros);
	}
	
		
	public void RecogerMoneda()
	{
		serviciosApi.RecogerMoneda(this,"RecogerMoneda");
	}
		
	public void ComprarPackMonedas(Hashtable parametros)
	{		
		serviciosApi.ComprarPackMonedas(this,"ComprarPackMonedas",parametros);
	}
	
	/// <summary>
	/// Returns this component as the Component required by INotificable.
	/// </summary>
	public Component ObtenerComponente()
	{
		return this;
	}
	
	public void EnviarTutorialVisto()
	{
		serviciosApi.SEnviarTutorialVisto(this,"EnviarTutorialVisto");
	}
}
