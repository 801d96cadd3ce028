/*
 * Runs the login flow. Start registers for the login notifications and finds the optional
 * Facebook, Norma, Game Center and API connector components by tag. EnEstado clears stored profile
 * data and starts a provider login, whose result arrives as a notification. RecibirNotificacion
 * then checks the registry, authenticates or registers, fetches the profile and finally loads a
 * scene or starts the tutorial, with autenticado gating repeated checks. OnGUI offers a name and
 * password form when enabled.
 */
using UnityEngine;
using System.Collections;

public class Login : MonoBehaviour,INotificable {

	/// <summary>
	/// Selects which stored id ConsultarSiExisteElRegistro sends; kLoginBase matches no case there,
	/// so it sends an empty query.
	/// </summary>
	public enum ETipoLogin {
		kLoginBase,
		kLoginNorma,
		kLoginFacebook,
		kLoginGameCenter,
	}
	
	/// <summary>
	/// 0 means Norma-or-Facebook login and 1 means Game Center, as chosen in EnEstado from the
	/// stored tutorial state.
	/// </summary>
	private int tipoProcedimientoLogeo;
	private bool mostrarInterfazNativa;
	
	private GestionFacebook gestionFacebook;
	private GestionNorma gestionNorma;
	private GestionGameCenter gestionGameCenter;
	private ConectorAPI comunic;
	/// <summary>
	/// Set once the API reports a successful authentication or a player data update; while false,
	/// each Creado notification re-queries the registry.
	/// </summary>
	private bool autenticado;

	/// <summary>
	/// Bound to the OnGUI text fields and also overwritten from stored provider ids when a registry
	/// already exists, before Autenticar copies both into the connector.
	/// </summary>
	private string nombreDeUsuario = string.Empty;
	private string password = string.Empty;
	
	// Use this for initialization
	void Start () {
	
		// Resets the stored multiplayer connected flag to 0 every time this login object starts.
		PlayerPrefs.SetInt("Multiplayer.Conectado",0);
	
		// Each name is matched by the switch in RecibirNotificacion, so the two lists must stay in
		// step.
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroFacebookExiste");
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroNormaExiste");
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroGameCenterExiste");
	
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroFacebookNoExiste");
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroNormaNoExiste");
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroGameCenterNoExiste");
		
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroFacebookCreado");
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroNormaCreado");
		NotificationCentre.AgregarObservador(this,"Jugador.RegistroGameCenterCreado");
		
		NotificationCentre.AgregarObservador(this,"Facebook.DatosJugadorObtenidos");
		NotificationCentre.AgregarObservador(this,"Norma.NombreUsuarioRecuperado");
		NotificationCentre.AgregarObservador(this,"GameCenter.JugadorAutenticado");
		
		NotificationCentre.AgregarObservador(this,"API.autenticacionDeUsuarioExitosa");
		NotificationCentre.AgregarObservador(this,"Jugador.DatosActualizados");
		
		// Each manager is optional: a missing tagged object leaves its field null, and later calls
		// test the field before use.
		GameObject goFacebook = GameObject.FindGameObjectWithTag("gestionfacebook");
		if (goFacebook) {
			gestionFacebook = goFacebook.GetComponent<GestionFacebook>();
		}
		GameObject goNorma = GameObject.FindGameObjectWithTag("gestionnorma");
		if (goNorma) {
			gestionNorma = goNorma.GetComponent<GestionNorma>();
		}
		GameObject goGameCenter = GameObject.FindGameObjectWithTag("gestiongamecenter");
		if (goGameCenter) {
			gestionGameCenter = goGameCenter.GetComponent<GestionGameCenter>();
		}
		GameObject goComunic = GameObject.FindGameObjectWithTag("comunicacion");
		if (goComunic) {
			comunic = goComunic.GetComponent<ConectorAPI>();
		}
	}
	
	void OnGUI () {
		if (mostrarInterfazNativa) {
			// The group starts at a quarter of the screen and spans half of it, so all coordinates
			// below are relative to that centred box.
			GUI.BeginGroup(new Rect(Screen.width /4, Screen.height/4,Screen.width /2,Screen.height /2));//grupo inicial
			
			GUI.Box(new Rect(0,0,Screen.width/2,Screen.height/2),"Inicio");
		
			// x = (W/2 - W/2.5)/2 centres a field of width W/2.5 inside the group of width W/2;
			// for W = 1000 that is a 400 wide field at x = 50.
			GUI.Label(new Rect((Screen.width /2f - Screen.width/2.5f)/2,40,Screen.width/2.5f,30),"Nombre de usuario");
			nombreDeUsuario = GUI.TextField(new Rect((Screen.width /2f - Screen.width/2.5f)/2,60,Screen.width/2.5f,30),nombreDeUsuario);

			GUI.Label(new Rect((Screen.width /2f - Screen.width/2.5f)/2,100,Screen.width/2.5f,30),"Password");
			password = GUI.PasswordField(new Rect((Screen.width /2f - Screen.width/2.5f)/2,120,Screen.width/2.5f,30),password,'*');
			
			if (GUI.Button(new Rect(Screen.width /2f - 100 ,Screen.height/2 - 60,70,30),"Continuar"))
			{
				// Stores the typed name before authenticating; the password is passed to the
				// connector without being written to PlayerPrefs.
				PlayerPrefs.SetString("NombreDeUsuario",nombreDeUsuario);
				Autenticar();
			}
			GUI.EndGroup();	
		}
	}
	
	
	/// <summary>
	/// Copies the current name and password into the connector and starts authentication; success
	/// comes back later as API.autenticacionDeUsuarioExitosa. With no connector it only shows the
	/// message.
	/// </summary>
	private void Autenticar () {
		Util.Mensaje ("Autenticando");
		if (comunic) {
			comunic.usuario = nombreDeUsuario;
			comunic.password = password;
			comunic.AutenticarUsuario ();			
		}
	}
	
	private void ConsultaPerfil () {
		Util.Mensaje ("Obteniendo datos");
		if (comunic) {
			comunic.ConsultarPerfil ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	#region INotificable Members
	
		/// <summary>
		/// Each case is one step: provider data triggers an existence query, Existe authenticates
		/// with the stored id, NoExiste registers and the Creado reply queries again, and success
		/// fetches the profile.
		/// </summary>
		public void RecibirNotificacion (Notification n) {
			switch (n.name) {
				case "Jugador.RegistroFacebookExiste":
					Util.Mensaje ("Jugador.RegistroFacebookExiste");
					// The stored Facebook id serves as both user name and password; when the key
					// is absent both become empty strings.
					nombreDeUsuario = PlayerPrefs.GetString("Jugador.IdFacebook",string.Empty);
					password = PlayerPrefs.GetString("Jugador.IdFacebook",string.Empty);
					Autenticar();
					// After starting authentication, this case also sends the registration data to
					// the connector.
					if (comunic) {
						comunic.RegistarJugadorFacebook (ObtenerHashtableDeDatosJugador());
					}
					break;
				
				case "Jugador.RegistroFacebookNoExiste":
					Util.Mensaje ("Jugador.RegistroFacebookNoExiste");
				
					if (comunic) {
						comunic.RegistarJugadorFacebook (ObtenerHashtableDeDatosJugador());
					}
					break;
				
				case "Jugador.RegistroNormaExiste":
					Util.Mensaje ("Jugador.RegistroNormaExiste");
					nombreDeUsuario = PlayerPrefs.GetString("Jugador.IdNorma",string.Empty);
					password = PlayerPrefs.GetString("Jugador.IdNorma",string.Empty);
					Autenticar();
					break;
				
				case "Jugador.RegistroNormaNoExiste":
					Util.Mensaje ("Jugador.RegistroNormaNoExiste");
					
					// Looks up the connector again rather than relying on the one cached in Start.
					GameObject goComunic = GameObject.FindGameObjectWithTag("comunicacion");
					if (goComunic) {
						comunic = goComunic.GetComponent<ConectorAPI>();
					}
				
					if (comunic) {
						Util.Mensaje ("Registrando jugador");
						comunic.RegistarJugadorFacebook(ObtenerHashtableDeDatosJugador());
					}
					else {
						Util.Mensaje ("Api de comunicacion no existe");
					}
					
					break;
				
				case "Jugador.RegistroGameCenterExiste":
					Util.Mensaje ("Jugador.RegistroGameCenterExiste");
					nombreDeUsuario = PlayerPrefs.GetString("Jugador.IdGameCenter",string.Empty);
					password = PlayerPrefs.GetString("Jugador.IdGameCenter",string.Empty);
					Autenticar();
					break;
				
				case "Jugador.RegistroGameCenterNoExiste":
					Util.Mensaje ("Jugador.RegistroGameCenterNoExiste");
					// goComunic is the variable declared in the Norma case; switch sections share
					// one scope, so this only assigns it.
					goComunic = GameObject.FindGameObjectWithTag("comunicacion");
					if (goComunic) {
						comunic = goComunic.GetComponent<ConectorAPI>();
					}
				
					if (comunic) {
						Util.Mensaje ("Registrando jugador");
						comunic.RegistarJugadorFacebook (ObtenerHashtableDeDatosJugador());
					}
					else {
						Util.Mensaje ("Api de comunicacion no existe");
					}
					
					break;
					
				
				case "Jugador.RegistroFacebookCreado":
					Util.Mensaje ("Jugador.RegistroFacebookCreado");
					// Without this guard a Creado notification arriving after authentication would
					// start another existence query.
					if (!autenticado) {
						ConsultarSiExisteElRegistro(Login.ETipoLogin.kLoginFacebook);
					}
					break;
				case "Jugador.RegistroNormaCreado":
					Util.Mensaje ("Jugador.RegistroNormaCreado");
					
					if (!autenticado) {
						ConsultarSiExisteElRegistro(Login.ETipoLogin.kLoginNorma);
					}
					break;
				case "Jugador.RegistroGameCenterCreado":
					Util.Mensaje ("Jugador.RegistroNormaCreado");
					if (!autenticado) {
						ConsultarSiExisteElRegistro(Login.ETipoLogin.kLoginGameCenter);						
					}
					break;
					
				case "Facebook.DatosJugadorObtenidos":
					Util.Mensaje ("Jugador.DatosJugadorObtenidos");
					ConsultarSiExisteElRegistro(Login.ETipoLogin.kLoginFacebook);
					Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
					break;
				
				case "Norma.NombreUsuarioRecuperado":
					Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
					Util.Mensaje ("Norma.NombreUsuarioRecuperado");
					ConsultarSiExisteElRegistro(Login.ETipoLogin.kLoginNorma);
					break;
				
				
				case "GameCenter.JugadorAutenticado":
					Util.Mensaje ("GameCenter.JugadorAutenticado");
					ConsultarSiExisteElRegistro(Login.ETipoLogin.kLoginGameCenter);
					break;
				
				case "API.autenticacionDeUsuarioExitosa":
					ConsultaPerfil();
					autenticado = true;
					break;
					
				case "Jugador.DatosActualizados":  
				
					Util.Mensaje ("Jugador.DatosActualizados continuando con flujo de juego");
					// Tutorial.Visto equal to 1 loads the building scene directly; any other
					// value, including the default 0, starts the tutorial through a notification.
					int tvisto = PlayerPrefs.GetInt("Tutorial.Visto",0);
					autenticado = true;
					Handheld.StopActivityIndicator();
					if (tvisto == 1) {
						Application.LoadLevel("EscenarioJugadorConstruir");
					} else {
						NotificationCentre.LanzarNotificacion(this,"Tutorial.ActivarPrimerSlide");
					}
					break;
			}
		}
	
		/// <summary>
		/// Builds the registration payload from PlayerPrefs, substituting a placeholder default for
		/// each missing key. Login identity prefers a usable Norma id, then Facebook, then Game
		/// Center, with empty, "null" and "NULL" counting as missing; IdNorma empty and IdFacebook
		/// "abc" gives login "abc". With none usable, login and the fallback password stay "login"
		/// and "password".
		/// </summary>
		public Hashtable ObtenerHashtableDeDatosJugador () {
			Hashtable jugador = new Hashtable();
			
			string idNorma = PlayerPrefs.GetString("Jugador.IdNorma",string.Empty);
			string idFacebook = PlayerPrefs.GetString("Jugador.IdFacebook",string.Empty);
			string idGameCenter = PlayerPrefs.GetString("Jugador.IdGameCenter",string.Empty);
			string loginId = "login";
			string registro = "password";
			
			if (idNorma != null && idNorma.Length > 0 && idNorma != "null" && idNorma != "NULL" && idNorma != "idNorma") {
				registro = idNorma;
				loginId = idNorma;
			} else if (idFacebook != null && idFacebook.Length > 0 && idFacebook != "null" && idFacebook != "NULL" && idNorma != "idFacebok") {
				registro = idFacebook;
				loginId = idFacebook;
			} else if (idGameCenter != null && idGameCenter.Length > 0 && idGameCenter != "null" && idGameCenter != "NULL" && idGameCenter != "idGameCenter") {
				registro = idGameCenter;
				loginId = idGameCenter;
			}
			
			Util.Mensaje ("idFacebook  " +idFacebook+" idNorma " + idNorma + " idGameCenter " + idGameCenter);
			
			jugador.Add("login",loginId);
			jugador.Add("nickname","playername");
			jugador.Add("idFacebook",PlayerPrefs.GetString("Jugador.IdFacebook","idFacebook"));
			jugador.Add ("idNorma",PlayerPrefs.GetString("Jugador.IdNorma","IdNorma"));
			jugador.Add ("idGameCenter",PlayerPrefs.GetString("Jugador.IdGameCenter","IdGameCenter"));
			jugador.Add ("birthday",PlayerPrefs.GetString("Jugador.FechaDeNacimiento","1990-01-01"));
			jugador.Add ("fechaDeNacimiento",PlayerPrefs.GetString("Jugador.FechaDeNacimiento","1990-01-01"));
			jugador.Add ("nombres",PlayerPrefs.GetString("Jugador.Nombres","nombre"));
			jugador.Add ("apellidos",PlayerPrefs.GetString("Jugador.Apellidos","apellidos"));
			jugador.Add ("linkFacebook",PlayerPrefs.GetString("Jugador.LinkFacebook","linkFacebook"));
			jugador.Add ("email",PlayerPrefs.GetString("Jugador.Email","email"));
			jugador.Add ("gender",PlayerPrefs.GetString("Jugador.Genero","u"));
			jugador.Add ("ciudadOrigen",PlayerPrefs.GetString("Jugador.CiudadOrigen","CiudadOrigen"));
			jugador.Add ("ciudadActual",PlayerPrefs.GetString("Jugador.CiudadActual","CiudadActual"));
			jugador.Add ("timezone",PlayerPrefs.GetInt("Jugador.Timezone",0));
			// Uses the stored Facebook id whenever that key exists; only when it is absent does
			// the chosen identity apply, so no Facebook key and IdNorma "n7" gives password "n7".
			jugador.Add ("password",PlayerPrefs.GetString("Jugador.IdFacebook",registro));
			jugador.Add ("telefono","unknown");
			jugador.Add ("direccion","unknown");
			jugador.Add ("dragimonedas",2000);
			return jugador;
		}
	
		/// <summary>
		/// Sends a one-entry query keyed by the provider's id name; every provider goes through
		/// ConsultarSiExisteRegistroFacebook, and a missing connector means no query at all.
		/// </summary>
		public void ConsultarSiExisteElRegistro (Login.ETipoLogin tipoLogin) {
			if (comunic) {
				Hashtable consulta = new Hashtable();
				switch (tipoLogin) {
					case Login.ETipoLogin.kLoginFacebook:
						consulta.Add("idFacebook",PlayerPrefs.GetString("Jugador.IdFacebook",string.Empty));
						Util.Mensaje ("idFacebook "+ PlayerPrefs.GetString("Jugador.IdFacebook",string.Empty));
						break;
					case Login.ETipoLogin.kLoginNorma:
						consulta.Add("idNorma",PlayerPrefs.GetString("Jugador.IdNorma",string.Empty));
						break;
					case Login.ETipoLogin.kLoginGameCenter:
						consulta.Add("idGameCenter",PlayerPrefs.GetString("Jugador.IdGameCenter",string.Empty));
						break;
				}
				comunic.ConsultarSiExisteRegistroFacebook (consulta);
			}
		}
	
	#endregion
	public Component ObtenerComponente() {
		return this;
	}
	
	/// <summary>
	/// Deletes the stored player profile keys so ObtenerHashtableDeDatosJugador falls back to its
	/// defaults until they are written again; deleting an absent key does nothing.
	/// </summary>
	private void LimpiarDatos () {
		PlayerPrefs.DeleteKey("Jugador.IdFacebook");
		PlayerPrefs.DeleteKey("Jugador.IdNorma");
		PlayerPrefs.DeleteKey("Jugador.IdGameCenter");
		PlayerPrefs.DeleteKey("Jugador.FechaDeNacimiento");
		PlayerPrefs.DeleteKey("Jugador.Nombres");
		PlayerPrefs.DeleteKey ("Jugador.Apellidos");
		PlayerPrefs.DeleteKey ("Jugador.LinkFacebook");
		PlayerPrefs.DeleteKey ("Jugador.Genero");
		PlayerPrefs.DeleteKey ("Jugador.CiudadOrigen");
		PlayerPrefs.DeleteKey ("Jugador.Email");
		PlayerPrefs.DeleteKey ("Jugador.CiudadActual");
		PlayerPrefs.DeleteKey ("Jugador.Timezone");
		PlayerPrefs.DeleteKey ("Jugador.Email");
		PlayerPrefs.DeleteKey ("Jugador.Email");
	}
	
	/// <summary>
	/// Chooses and starts a provider login: a missing or "LoginFacebookNorma" tutorial state gives
	/// procedure 0, any other value procedure 1. Stored profile data is cleared first, so the
	/// provider's results start from empty keys.
	/// </summary>
	private void EnEstado() {
		string estadoActual = PlayerPrefs.GetString("Tutorial.EstadoActual","LoginFacebookNorma");
		
		if (estadoActual == "LoginFacebookNorma") {
			tipoProcedimientoLogeo = 0;
		} else {
			tipoProcedimientoLogeo = 1;
		}
		
		GameObject goFacebook = GameObject.FindGameObjectWithTag("gestionfacebook");
		if (goFacebook) {
			gestionFacebook = goFacebook.GetComponent<GestionFacebook>();
		}
		GameObject goNorma = GameObject.FindGameObjectWithTag("gestionnorma");
		if (goNorma) {
			gestionNorma = goNorma.GetComponent<GestionNorma>();
		}
		GameObject goGameCenter = GameObject.FindGameObjectWithTag("gestiongamecenter");
		if (goGameCenter) {
			gestionGameCenter = goGameCenter.GetComponent<GestionGameCenter>();
		}
		
		Util.Mensaje("ejecutando EnEstado de Login");
		LimpiarDatos();
		if (tipoProcedimientoLogeo == 0) {
			// Norma is preferred when its manager reports the Norma page; otherwise Facebook is
			// tried, and with neither only a message is shown.
			if (gestionNorma && gestionNorma.CheckEstaEnPaginaNorma()) {
				gestionNorma.SolicitarNombreDeUsuario();
			}
			else if (gestionFacebook) {
				gestionFacebook.Login();
			} else {
				Util.Mensaje ("No existe objeto gestor de login");
			}
		} else {
			
			// Game Center is the only option for procedure 1; no fallback to the other providers
			// exists here.
			if (gestionGameCenter) {
				gestionGameCenter.IniciarSesionGameCenter();
			} else {
				Util.Mensaje ("Imposible recuperar gestor de gamecenter");
			}
		}
	}
}
