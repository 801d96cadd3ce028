using UnityEngine;
using System.Globalization;
using System;

/// <summary>
/// Facebook login holder kept alive across scenes; stores the player's profile in PlayerPrefs.
/// </summary>
public class GestionFacebook : MonoBehaviour {
	//singleton //
	private static GestionFacebook instancia; //instancia unica que se conserva entre escenas

	
	string mensaje = "Hola";


	SimpleJSON.JSONNode perfil;
	
	void Awake() {

		// A duplicate from a reloaded scene destroys itself, leaving the first instance as the
		// only one.
		if(instancia != null && instancia != this) //si ya existe otra instancia
			{
			
				Destroy(this.gameObject);//destruye esta copia y deja la existente
				return;
				
				}else{
				
					DontDestroyOnLoad(this.gameObject);//conserva esta instancia al cambiar de escena
					
					}
		
		instancia = this;

		
		
		
		// Kept disabled until FB.Init calls SetInit.
		enabled=false;
		
		FB.Init(SetInit, OnHideUnity);
		 
		

	}

	public void Iniciar()
	{
		enabled=false;
		FB.Init(SetInit, OnHideUnity);
	}

	private void SetInit()
	{
		
		Debug.Log ("SetInit");
		
		enabled=true;
		
		// Already logged in only sets the message; the profile is fetched only after Login
		// succeeds through OnLoggedIn2.
		if (FB.IsLoggedIn)
		{
			mensaje = "Already logged in";
			OnLoggedIn();
			
			
		}
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		mensaje = "OnHideUnity";
		if (!isGameShown)
		{
			// pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// start the game back up - we're getting focus again
			Time.timeScale = 1;
		}
	}
	
	private void OnLoggedIn()
	{
		mensaje = "Logged in. ID: " + FB.UserId;
		
		
		
	}
	const string meQueryString = "/v2.1/me";
	private void OnLoggedIn2()
	{
		mensaje = "Logged in. ID: " + FB.UserId;
		FB.API(meQueryString, Facebook.HttpMethod.GET, APICallback);
	}
	
	
	private void APICallback(FBResult result)
	{
		mensaje = "APICallback";
		if (result.Error != null)
		{
			Debug.Log("Error"+result.Error);
			// On error the same request is sent again right away, with no limit on retries.
			FB.API(meQueryString, Facebook.HttpMethod.GET, APICallback);
			return;
		}

		//Guardar datos del jugador
		GuardarDatosDelJugador(result.Text);
		
		
		Util.Mensaje("DATOS_FACEBOOK "+result.Text);
		
		//Lanzar notificacion a controlador login
		NotificationCentre.LanzarNotificacion(this, "Facebook.DatosJugadorObtenidos");
				
		
		mensaje = result.Text;
	}//apicallback

	void GuardarDatosDelJugador(string json)
	{
			//Guardar datos del jugador
			RespuestaMMO respuesta = new RespuestaMMO(json);
			
			PlayerPrefs.SetString("Jugador.Nombres", respuesta.ObtenerCadena("first_name", "Nombres"));
			PlayerPrefs.SetString("Jugador.Apellidos",  respuesta.ObtenerCadena("last_name", "Apellidos"));
			PlayerPrefs.SetString("Jugador.LinkFacebook",  respuesta.ObtenerCadena("link", string.Empty));
			PlayerPrefs.SetString("Jugador.IdFacebook",  respuesta.ObtenerCadena("id", string.Empty));
			// Cleared on every Facebook login.
			PlayerPrefs.SetString("Jugador.IdNorma", string.Empty);
			
			
			string stringfecha = respuesta.ObtenerCadena("birthday", "11/09/1985");
			DateTime fechanacimiento;
			// The Graph birthday arrives as MM/dd/yyyy; a missing or partial value falls back to
			// the fixed default and is stored as yyyy-MM-dd.
			if(!DateTime.TryParseExact(stringfecha, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out fechanacimiento)) {
				fechanacimiento = DateTime.ParseExact("11/09/1985", "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			}
			
			PlayerPrefs.SetString("Jugador.FechaDeNacimiento",  fechanacimiento.ToString("yyyy-MM-dd"));
			
			
			
			PlayerPrefs.SetString("Jugador.Genero",  respuesta.ObtenerCadena("gender", string.Empty));
			PlayerPrefs.SetInt("Jugador.Timezone",  respuesta.ObtenerEntero("timezone", 0));
			PlayerPrefs.SetString("Jugador.Email",  respuesta.ObtenerCadena("email", "sindatos@sindatos.sindatos"));
			
			
			//ciudad de origen
			SimpleJSON.JSONNode nx = respuesta.ObtenerNodo("hometown", null);
			if(nx!=null) {
				respuesta.establecerContenido(nx);
				PlayerPrefs.SetString("Jugador.CiudadOrigen",  respuesta.ObtenerCadena("name", string.Empty));				
			}
			//ciudad actual
			respuesta = new RespuestaMMO(json);
			nx = respuesta.ObtenerNodo("location", null);
			if(nx!=null) {
				respuesta.establecerContenido(nx);
				PlayerPrefs.SetString("Jugador.CiudadActual",  respuesta.ObtenerCadena("name", string.Empty));				
			}
			
			//Finalizar guardado datos
	}
	
	private void LoginCallback(FBResult result)
	{
		if (FB.IsLoggedIn)
		{
			OnLoggedIn2();
		}
		else
		{
			// A failed or cancelled login opens the dialog again, so it repeats until the player
			// logs in.
			Login();
		}
	}
	
	void OnGUI(){

	}
	
	public void Login(){
		
			mensaje = "Ejecutando login facebook";
			FB.Login("user_about_me,user_birthday,user_friends,user_hometown,user_location,user_photos,user_activities,email", LoginCallback); //solo permite leer estos metodos (en principio, por ahora)
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}

}
