/*
 * Drives a scripted tutorial as a state machine kept in PlayerPrefs. ordenEstados lists the states
 * in play order and indiceEstadoActual points into it; AvanzarASiguienteEstado moves the index
 * forward, and EstablecerEstadoTutorial applies a state by saving it, broadcasting
 * "Tutorial.NuevoEstado" and running that state's handler through PostOperacionesCambioEstado.
 * Handlers load the scene a state needs, toggle scene objects or post notifications for the shop,
 * race and MMO code. RecibirNotificacion decides when to advance, and Start reads the saved state
 * again, so a newly loaded scene picks up where the last one left off.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour,  INotificable{

	
	
	/// <summary>
	/// Members are numbered from 0 (kTutorialLogin) to 30 (kTutorialFin), and these ints are what
	/// gets saved and broadcast, so reordering or inserting members changes the meaning of saved
	/// progress and of values chosen in the inspector.
	/// </summary>
	public enum EstadosTutorial{
		kTutorialLogin, // si se hace login de nuevo lo mandamos a continuar el tutorial
		kTutorialIntro1,
		kTutorialIntro2,
		kTutorialIntro3,
		kTutorialAvatar1,
		kTutorialAvatar2,
		kTutorialAvatar3,
		kTutorialAvatar4, // lo manda a botonera construccion en edidcto
		kTutorialConstruccion1,// lo manda a mundo de construccion con dragon
		kTutorialConstruccion2, // toca la tienda
		kTutorialConstruccion3, // toca el cohete
		kTutorialConstruccion4, // toca el boton playspace o jugar mundo al dragon
		kTutorialConstruccion5, // en el menu de bloques como cruz gigante
		kTutorialConstruccion6, // construye el cohete

		kTutorialCarrera1, // lo manda a carrera con dragon

		kTutorialCarrera2, // lo manda a construccion con dragon
		kTutorialCarrera3, // lo manda a carrera con dragon
		kTutorialCarrera4, // lo manda a carrera con tercera persona
		kTutorialCarrera5, // en carrera, el dragon lo manda a construccion con dragon
		kTutorialCarrera6,  // en construccion el dragon lo manda a comprar cohete
		kTutorialCarrera7, // lo manda a construccion con cámara default
		kTutorialCarrera8, // el dragon lo manda a carrera
		
		
		kTutorialSocial1, // seguramente a construccion

		kTutorialSocial2, // lo manda a construccion
		kTutorialSocial3, // lo manda al área social
		kTutorialSocial4, // en social lo manda a construccion
		
		kTutorialSocial5, // en construccion lo manda a compar la casa
		kTutorialSocial6, // lo pone en el mundo social
		kTutorialSocial7, // juega la carrera
		kTutorialSocial8, // fin de carrera mundo de construccion
		
		kTutorialFin, 
	};
	
	/// <summary>
	/// Start and AvanzarASiguienteEstado index this with indiceEstadoActual, so it needs at least
	/// one element.
	/// </summary>
	public Tutorial.EstadosTutorial[] ordenEstados;

	
	public GameObject[] planos;
	
	public GameObject gameObjectConstruccion;
	public GameObject gameObjectTerceraPersona;
	public GameObject gameObjectCamaraConstruccion;
	
	public EstadosTutorial estadoActual;
	public EstadosTutorial siguienteEstado;
	int planoActual;
	
	/// <summary>
	/// Saved as "IndiceEstadoTutorial"; after the last step it is left at ordenEstados.Length.
	/// </summary>
	public int indiceEstadoActual;
	
	
	
	
	/// <summary>
	/// Handlers compare these names with the level that was loaded, to decide whether they must
	/// load a scene.
	/// </summary>
	public string escenaEditorAvatar = "EditorAvatar";
	public string escenaTutorial = "Tutorial";
	public string escenaConstruccion = "EscenarioJugadorConstruir";
	public string escenaCarrera = "CarreraRunning";
	public string escenaMundoSocial = "TerceraPersonaCliente";
	
	public int dragiMonedas = 2000;
		
	/// <summary>
	/// Captured once in Start, so it still holds the old level name after a handler calls
	/// LoadLevel.
	/// </summary>
	string nombreDeUsuario = string.Empty;
	string nombreNivel = string.Empty;
	
	
	
	bool recibeMouseUp = true;
	
	
	// Use this for initialization
	void Start () {
		// The saved int becomes a digit string and is parsed back, so a stored 9 gives
		// kTutorialConstruccion2; with no saved value it is 0, kTutorialLogin.
		estadoActual =  (EstadosTutorial)System.Enum.Parse(typeof(EstadosTutorial),PlayerPrefs.GetInt("EstadoTutorial",0).ToString(), true);
		indiceEstadoActual = PlayerPrefs.GetInt("IndiceEstadoTutorial",0);
		
		nombreNivel = Application.loadedLevelName;
		// The Inicio level restarts the tutorial. DeleteAll clears every PlayerPrefs key, not just
		// the tutorial ones, and then the first state of ordenEstados is applied and the Tutorial
		// scene loads.
		if(nombreNivel == "Inicio")
		{
			PlayerPrefs.DeleteAll();
			indiceEstadoActual = 0;
			PlayerPrefs.SetInt("TutorialVisto",0);
			EstablecerEstadoTutorial(ordenEstados[indiceEstadoActual]);
			Application.LoadLevel("Tutorial");
		}else
		{
			// Any other level reapplies the saved state after a one second wait.
			StartCoroutine(DelayedActualizarEstadoTutorial());
		}

		// These six notifications are the ones that move the tutorial forward; see
		// RecibirNotificacion.
		NotificationCentre.AgregarObservador(this,"Tienda.ItemComprado");
		NotificationCentre.AgregarObservador(this,"Race.TerminaResumen");
		NotificationCentre.AgregarObservador(this,"API.autenticacionDeUsuarioExitosa");
		NotificationCentre.AgregarObservador(this,"Tutorial.MensajeDragonContinua");
		NotificationCentre.AgregarObservador(this,"Construccion.BotonJugar");
		NotificationCentre.AgregarObservador(this,"Construccion.BotonSocial");
		
		
		// checar si ya vio el tutorial
		StartCoroutine(ComprobarTutorialVisto());
	}

	
	/// <summary>
	/// Example: with three entries and the index at 2, the increment gives 3, which ends the
	/// tutorial, and no new state is applied or saved.
	/// </summary>
	public void AvanzarASiguienteEstado()
	{
		Debug.Log("En estado "+indiceEstadoActual +" avanzando a siguiente estado");
		indiceEstadoActual+=1;
		if(indiceEstadoActual >= ordenEstados.Length)
		{
			TerminarTutorial();
		}else{
			EstablecerEstadoTutorial(ordenEstados[indiceEstadoActual]);
		}
	}
	
	IEnumerator DelayedActualizarEstadoTutorial()
	{
		yield return new WaitForSeconds(1f);
		EstablecerEstadoTutorial(ordenEstados[indiceEstadoActual]);
		Debug.Log("Actualizando estado de tutorial");
	}
	
	/// <summary>
	/// Waits 1.1 s, just past the 1 s delay of DelayedActualizarEstadoTutorial, so the state is
	/// reapplied first. Once the tutorial is marked seen, it runs the usual setup for the current
	/// level. The case labels are literal names equal to the default escena* values, so changing
	/// those fields leaves this switch unchanged.
	/// </summary>
	IEnumerator ComprobarTutorialVisto()
	{
		yield return new WaitForSeconds(1.1f);
		int tutorialVisto = PlayerPrefs.GetInt("TutorialVisto",0);
		if(tutorialVisto == 1)
		{
			switch(nombreNivel)
			{
			case "CarreraRunning":
					IniciarCarrera();
				break;
			case "EditorAvatar":
					CorrerEditorAvatar();
				break;
			case "EscenarioJugadorConstruir":
					CorrerEscenaConstruccion();
				break;
			case "TerceraPersonaCliente":
					CorrerEscenarioSocial();
				break;
			default:	
				break;	
			}
			
		}
	}
	
	
	void IniciarCarrera()
	{
		Debug.Log("Iniciando carrera");
		NotificationCentre.LanzarNotificacion(this,"Race.GetReady");
	}
	
	void CorrerEditorAvatar()
	{
		
	}
	
	/// <summary>
	/// Turns on the construction and third-person objects, then asks Construccion4, if that
	/// component is present, to load the built blocks.
	/// </summary>
	void CorrerEscenaConstruccion()
	{
		gameObjectConstruccion.SetActive(true);
		gameObjectTerceraPersona.SetActive(true);
		
		Construccion4 construccion = gameObjectConstruccion.GetComponent<Construccion4>();
		if(construccion)
		{
			construccion.CargarBloquesConstruidos();	
		}
	}
	
	void CorrerEscenarioSocial()
	{
		NotificationCentre.LanzarNotificacion(this,"MMO.Conectar");
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void MostrarDragiMonedas()
	{
		
	}
	
	void ManejarEstado1()
	{
		
	}

	void ManejarEstado2()
	{
		
	}
	
	void ManejarEstado3()
	{
			
	}
	
	void ManejarEstadoAvatar1()
	{
		// Loads only when not already in that scene. In the new scene Start reapplies this saved
		// state, and the name check then skips a second load.
		if(nombreNivel != escenaEditorAvatar)
		{
			Application.LoadLevel(escenaEditorAvatar);
		}
	}
	
	void ManejarEstadoAvatar2()
	{
		
	}
	
	void ManejarEstadoAvatar3()
	{
		
	}
	
	void ManejarEstadoAvatar4()
	{
		
	}
	
	/// <summary>
	/// Replaces the 2000 default with the shop's own draguiMonedas count, finding the shop by its
	/// Shop tag.
	/// </summary>
	void ActualizarDraguiMonedas()
	{
		GameObject tiendaGameObject = GameObject.FindGameObjectWithTag("Shop");
		Tienda tienda = tiendaGameObject.GetComponent<Tienda>();
		dragiMonedas = tienda.draguiMonedas;
	}
	
	/// <summary>
	/// Uses the same load guard as the avatar step, then hides the construction camera when one is
	/// assigned.
	/// </summary>
	void ManejarEstadoConstruccion1()
	{
		if(nombreNivel != escenaConstruccion)
		{
			Application.LoadLevel(escenaConstruccion);
		}
		
		
		if(gameObjectCamaraConstruccion != null)
		{
			gameObjectCamaraConstruccion.SetActive(false);
		}
	}
	
	void ManejarEstadoConstruccion2()
	{
		NotificationCentre.LanzarNotificacion(this,"Tutorial.ActivarTiendaMostrarDraguiMonedas");
		NotificationCentre.LanzarNotificacion(this,"Tutorial.ActivarTiendaCasa");
	}
	
	void ManejarEstadoConstruccion3()
	{
		NotificationCentre.LanzarNotificacion(this,"Tienda.DesactivarTienda");
	}
	
	void ActivarTienda(bool activar)
	{
		GameObject tiendaGameObject = GameObject.FindGameObjectWithTag("Shop");
		if(tiendaGameObject)
		{
			Tienda tienda = tiendaGameObject.GetComponent<Tienda>();
			tienda.enabled = activar;
		}
		
	}
	
	/// <summary>
	/// Adds a free Cohete item (price 0, one in stock, id 3) when a Shop-tagged object exists; if
	/// none exists, nothing happens.
	/// </summary>
	void AgregarCoheteATienda()
	{
		GameObject tiendaGameObject = GameObject.FindGameObjectWithTag("Shop");
		if(tiendaGameObject)
		{
			Tienda tienda = tiendaGameObject.GetComponent<Tienda>();
			Tienda.ItemTienda cohete = new Tienda.ItemTienda();
			cohete.nombre = "Cohete";
			cohete.precio = 0;
			cohete.enStock = 1;
			cohete.id = 3;
			tienda.AgregarItem(cohete);
		}
		
	}
	
	void ManejarEstadoConstruccion4()
	{
		NotificationCentre.LanzarNotificacion(this,"Tienda.DesactivarTienda");
		
	}
	
	void ManejarEstadoConstruccion5()
	{
		
		
	}
	
	void ManejarEstadoConstruccion6()
	{
		NotificationCentre.LanzarNotificacion(this,"Tutorial.ActivarTiendaCohete");
	}
	
	void ManejarEstadoCarrera1()
	{
		NotificationCentre.LanzarNotificacion(this,"Tienda.DesactivarTienda");
	}
	
	void ManejarEstadoCarrera2()
	{	
		gameObjectTerceraPersona.SetActive(true);
	}
	
	void ManejarEstadoCarrera3()
	{
		if(nombreNivel != escenaCarrera)
		{
			Application.LoadLevel(escenaCarrera);
		}
		
	}
	void ManejarEstadoCarrera4()
	{
		
		
	}
	void ManejarEstadoCarrera5()
	{
		Debug.Log("En estado carrera 5");
	}
	
	/// <summary>
	/// Posts Race.GetReady; when the race later posts Race.TerminaResumen, the tutorial advances
	/// only from this state.
	/// </summary>
	void ManejarEstadoCarrera6()
	{
		Debug.Log("En estado carrera 6"+nombreNivel);
		IniciarCarrera();
		
	}
	
	void ManejarEstadoCarrera7()
	{	
		if(nombreNivel != escenaConstruccion)
		{
			Application.LoadLevel(escenaConstruccion);
		}
		
		Debug.Log("Manejando estado de carrera 7 en nivel "+nombreNivel);
		if(gameObjectCamaraConstruccion != null)
		{
			gameObjectCamaraConstruccion.SetActive(false);
		}
		
		
		
	}
	void ManejarEstadoCarrera8()
	{
		Debug.Log("Manejando estado de carrera 8"+nombreNivel);
		
		
	}
	
	void ManejarEstadoSocial1()
	{
		
		
	}
	
	void ManejarEstadoSocial2()
	{
		gameObjectTerceraPersona.SetActive(true);
	}
	
	/// <summary>
	/// MMO.Conectar is posted whether or not a scene load was just started.
	/// </summary>
	void ManejarEstadoSocial3()
	{
		if(nombreNivel != escenaMundoSocial)
		{
			Application.LoadLevel(escenaMundoSocial);
		}
		NotificationCentre.LanzarNotificacion(this,"MMO.Conectar");
	}
	
	void ManejarEstadoSocial4()
	{
		
	}
	void ManejarEstadoSocial5()
	{
		
	}
	
	void ManejarEstadoSocial6()
	{
		
	}
	
	void ManejarEstadoSocial7()
	{
		
		
	}
	
	void ManejarEstadoSocial8()
	{
		
	}
	
	void ManejarTutorialFin()
	{
		PlayerPrefs.SetInt("TutorialVisto",1);
		TerminarTutorial();
	}
	
	
	/// <summary>
	/// Marking the tutorial seen stops shop purchases from advancing it and lets
	/// ComprobarTutorialVisto run the regular scene setup on later loads.
	/// </summary>
	void TerminarTutorial()
	{
		Debug.Log("Termina tutorial");
		PlayerPrefs.SetInt("TutorialVisto",1);
	}
	
	void MostrarInterfazMundoSocial()
	{
		
	}
	
	/// <summary>
	/// Draws a 100 by 40 button centred horizontally with its top 20 px above the screen middle,
	/// and GUI.Button only draws during OnGUI. A click jumps straight to kTutorialCarrera3 without
	/// moving indiceEstadoActual.
	/// </summary>
	void MostrarBotonJugar()
	{
		if(GUI.Button(new Rect(Screen.width/2 - 50, Screen.height/2-20, 100, 40), "Jugar"))
		{
			EstablecerEstadoTutorial(EstadosTutorial.kTutorialCarrera3);
		}
	}
	
	/// <summary>
	/// The Jugar button ends 20 px below the middle and this one starts 30 px below it, leaving a
	/// 10 px gap.
	/// </summary>
	void MostrarBotonMundoSocial()
	{
		if(GUI.Button(new Rect(Screen.width/2 - 50, Screen.height/2+30, 100, 40), "Mundo Social"))
		{
			EstablecerEstadoTutorial(EstadosTutorial.kTutorialSocial3);
		}
	}
	
	
	void OnGUI()
	{
	}
	
	System.Collections.IEnumerator DelayedShowPlane(float delay,int plane)
	{
		yield return new WaitForSeconds(delay);
		ActivarPlano(plane);
	}
	
	void DibujarEstadoLogin()
	{
		
	}
	
	
	/// <summary>
	/// Both the state and the index are saved before anything else runs, so a handler that loads a
	/// scene leaves the new scene's Start reading this state. The index is saved as it is, because
	/// this method never changes it.
	/// </summary>
	void EstablecerEstadoTutorial(EstadosTutorial estado)
	{
		estadoActual = estado;
		PlayerPrefs.SetInt("EstadoTutorial",(int)estadoActual);
		PlayerPrefs.SetInt("IndiceEstadoTutorial",indiceEstadoActual);
		Hashtable datos = new Hashtable();
		datos.Add("numeroEstado",(int)estadoActual);
		// Listeners such as ActivadorEstadoTutorial receive the new state number before this
		// state's handler runs.
		NotificationCentre.LanzarNotificacion(this,"Tutorial.NuevoEstado",datos);
		recibeMouseUp = false;
		PostOperacionesCambioEstado();
	}
	
	void ManejarEstadoIntro3()
	{
			
	}
	
	/// <summary>
	/// Dispatches to the handler for estadoActual. Several handlers are empty, so for those states
	/// only the listeners react.
	/// </summary>
	void PostOperacionesCambioEstado()
	{
		switch(estadoActual)
		{
			case EstadosTutorial.kTutorialLogin:
				ManejarEstado1();
			break;
			case EstadosTutorial.kTutorialIntro1:
				ManejarEstado2();
			break;
			case EstadosTutorial.kTutorialIntro2:
				ManejarEstado3();
			break;
			case EstadosTutorial.kTutorialIntro3:
				ManejarEstadoIntro3();
			break;
			case EstadosTutorial.kTutorialAvatar1:
				ManejarEstadoAvatar1();
			break;
			case EstadosTutorial.kTutorialAvatar2:
				ManejarEstadoAvatar2();
			break;
			case EstadosTutorial.kTutorialAvatar3:
				ManejarEstadoAvatar3();
			break;	
			case EstadosTutorial.kTutorialAvatar4:
				ManejarEstadoAvatar4();
			break;
			case EstadosTutorial.kTutorialConstruccion1:
				ManejarEstadoConstruccion1();
			break;
			case EstadosTutorial.kTutorialConstruccion2:
				Debug.Log("En construccion 2");
				ManejarEstadoConstruccion2();
			break;
			case EstadosTutorial.kTutorialConstruccion3:
				ManejarEstadoConstruccion3();
			break;
			case EstadosTutorial.kTutorialConstruccion4:
				ManejarEstadoConstruccion4();
			break;
			case EstadosTutorial.kTutorialConstruccion5:
				ManejarEstadoConstruccion5();
			break;
			case EstadosTutorial.kTutorialConstruccion6:
				ManejarEstadoConstruccion6();
			break;
			case EstadosTutorial.kTutorialCarrera1:
				ManejarEstadoCarrera1();
			break;
			case EstadosTutorial.kTutorialCarrera2:
				ManejarEstadoCarrera2();
			break;
			case EstadosTutorial.kTutorialCarrera3:
				ManejarEstadoCarrera3();
			break;
			case EstadosTutorial.kTutorialCarrera4:
				ManejarEstadoCarrera4();
			break;
			case EstadosTutorial.kTutorialCarrera5:
				ManejarEstadoCarrera5();
			break;
			case EstadosTutorial.kTutorialCarrera6:
				ManejarEstadoCarrera6();
			break;
			case EstadosTutorial.kTutorialCarrera7:
				ManejarEstadoCarrera7();
			break;
			case EstadosTutorial.kTutorialCarrera8:
				ManejarEstadoCarrera8();
			break;
			
			case EstadosTutorial.kTutorialSocial1:
				ManejarEstadoSocial1();
			break;
			
			case EstadosTutorial.kTutorialSocial2:
				ManejarEstadoSocial2();
			break;
			
			case EstadosTutorial.kTutorialSocial3:
				ManejarEstadoSocial3();
			break;
			
			case EstadosTutorial.kTutorialSocial4:
				ManejarEstadoSocial4();
			break;
			
			case EstadosTutorial.kTutorialSocial5:
				ManejarEstadoSocial5();
			break;
			
			case EstadosTutorial.kTutorialSocial6:
				ManejarEstadoSocial6();
			break;
			
			
			case EstadosTutorial.kTutorialSocial7:
				ManejarEstadoSocial7();
			break;
			
			case EstadosTutorial.kTutorialSocial8:
				ManejarEstadoSocial8();
			break;
		// No action here: the tutorial ends when AvanzarASiguienteEstado passes the end of
		// ordenEstados.
		case EstadosTutorial.kTutorialFin:
		break;
		}
	}
	
	IEnumerator HabilitarMouseUp()
	{
		yield return new WaitForSeconds(0.4f);
		recibeMouseUp = true;
	}
	
	/// <summary>
	/// Shows planos[num] and hides the rest; for example, with three planes and num 1, planes 0 and
	/// 2 are turned off. A num outside the array hides every plane but is still stored in
	/// planoActual.
	/// </summary>
	void ActivarPlano(int num)
	{
		Debug.Log("Activando plano"+num);
		for(int i = 0; i < planos.Length; ++i)
		{
			if( i == num)
			{
				planos[i].SetActive(true);	
			}else{
				planos[i].SetActive(false);	
			}
		}
		planoActual = num;
	}
	
	/// <summary>
	/// Draws a 70 by 30 button 100 px from the right edge and 60 px from the bottom. The parameter
	/// hides the field of the same name.
	/// </summary>
	void DibujarBotonContinuar(EstadosTutorial siguienteEstado)
	{
		if(GUI.Button(new Rect(Screen.width-100, Screen.height-60, 70, 30), "Continuar"))
		{
			EstablecerEstadoTutorial(siguienteEstado);
		}
	}
	
	/// <summary>
	/// Each case advances under its own condition: a purchase while the tutorial is unseen, login
	/// success from kTutorialLogin, the Jugar and Social buttons from kTutorialCarrera2 and
	/// kTutorialSocial2, and the dragon message at any time.
	/// </summary>
	public void RecibirNotificacion(Notification n)
	{
		switch(n.name)
		{
			case "Tienda.ItemComprado":
				if(PlayerPrefs.GetInt("TutorialVisto",0) == 0)
				{
					AvanzarASiguienteEstado();
				}
			break;
			// A finished race summary advances only from kTutorialCarrera6. From any other state
			// it returns the player to the construction scene, unless that scene is already
			// loaded.
			case "Race.TerminaResumen":
			Debug.Log("Carrera termina, estado actual "+estadoActual);
			if(estadoActual == EstadosTutorial.kTutorialCarrera6)
			{
				AvanzarASiguienteEstado();
			}
			else
			{
				if(nombreNivel != escenaConstruccion)
				{
					Application.LoadLevel(escenaConstruccion);
				}
			}
			break;
			case "API.autenticacionDeUsuarioExitosa":
				if(estadoActual == EstadosTutorial.kTutorialLogin)
				{
					Debug.Log("cambiando de estado");
					AvanzarASiguienteEstado();
				}
			break;
			case "Tutorial.MensajeDragonContinua":
				AvanzarASiguienteEstado();
			break;
			case "Construccion.BotonJugar":
				if(estadoActual == EstadosTutorial.kTutorialCarrera2)
				{
					AvanzarASiguienteEstado();
				}
			break;
			case "Construccion.BotonSocial":
				if(estadoActual == EstadosTutorial.kTutorialSocial2)
				{
					AvanzarASiguienteEstado();
				}
			break;
		}
	}
	
	public Component ObtenerComponente()
	{
		return this;
	}
}
