/*
 * Builds the JSON bodies of the game server's requests and wraps each one, with the given url, in
 * a PeticionMMO. Every builder makes a root object with an action string and a payload object.
 * Most builders also add an at field with the user token read from PlayerPrefs under
 * API.tokenUsuario. The registration, Facebook-check, client-auth and user-auth builders leave
 * that field out. Numeric values are written as strings. The class keeps no state, and the token
 * is read when each request is built, so a token saved later does not reach a request that was
 * already built.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Globalization;

public class FabricaDePeticionesMMO
{
	/// <summary>
	/// These are the action names written into the root's action field; each of the seventeen
	/// constants is used by exactly one builder below.
	/// </summary>
	public const string ACTION_AUTORIZAR_CLIENTE = "get_token_cliente";
	public const string ACTION_AUTORIZAR_USUARIO = "get_token_usuario";	
	public const string ACTION_OBTENER_ITEMS_TIENDA = "get_items_tienda";
	public const string ACTION_OBTENER_ITEMS_INVENTARIO = "get_items_comprados";
	public const string ACTION_COMPRAR_ITEM_TIENDA = "comprar";
	public const string ACTION_USAR_ITEM_TIENDA = "usar";
	public const string ACTION_CONSULTAR_PERFIL = "me";
	public const string ACTION_POSICIONAR_BLOQUE = "poner_bloque";
	public const string ACTION_OBTENER_BLOQUES_CONSTRUIDOS = "get_bloques_construidos";
	public const string ACTION_ELIMINAR_BLOQUE = "eliminar_bloque";
	public const string ACTION_FIN_DE_CARRERA = "fin_carrera";
	public const string ACTION_GUARDAR_AVATAR = "create_avatar";
	public const string ACTION_BUSCAR_REGISTRO_FACEBOOK = "existe_facebook";
	public const string ACTION_REGISTRAR_USUARIO = "create_jugador";	
	public const string ACTION_RECOGER_MONEDA = "pick_coin";	
	public const string ACTION_FIN_TUTORIAL = "tute_visto";
	public const string ACTION_REGISTRAR_COMPRA_PACK = "comprar_pack";	
	
	/// <summary>
	/// itemtienda is read from parametros and cast to string; a missing key gives null, and a value
	/// of another type makes the cast throw InvalidCastException.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeRegistroDeCompraDePackMonedas(string url,Hashtable parametros){		
		
		// Parsing "{}" yields an empty JSON object that is then filled by key; every builder
		// creates one for the root and one for the payload.
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		string itemtienda=(string)parametros["itemtienda"];
		mJsonPayload["itemtienda"]=itemtienda;		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_REGISTRAR_COMPRA_PACK;   
		
		// If no token was ever saved under API.tokenUsuario, the default applies and at is sent as
		// an empty string.
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		
		mJsonObjetoDatos["payload"]=mJsonPayload;
		// The request wraps the root node, which by now holds action, at and payload.
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// The payload object stays empty here, so the request carries only the action and the token.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeMarcaDeTutorialVisto(string url){		
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_FIN_TUTORIAL;   
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		
		mJsonObjetoDatos["payload"]=mJsonPayload;
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	

	/// <summary>
	/// Builds the registration request; unlike most builders here it adds no at token.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeRegistroDeUsuario(string url,Hashtable parametros){		

		// Every key is read and cast up front. A missing string key yields null, but timezone and
		// dragimonedas are unboxed to int. If either key is missing, that cast throws
		// NullReferenceException. If either holds another numeric type, such as a long, it throws
		// InvalidCastException.
		string login=(string)parametros["login"];
		string nickname=(string)parametros["nickname"];
		string idFacebook=(string)parametros["idFacebook"];
		string idNorma=(string)parametros["idNorma"];
		string idGameCenter=(string)parametros["idGameCenter"];
		string birthday=(string)parametros["birthday"];
		string nombres=(string)parametros["nombres"];
		string apellidos=(string)parametros["apellidos"];
		string linkFacebook=(string)parametros["linkFacebook"];
		string email=(string)parametros["email"];
		string gender=(string)parametros["gender"];
		string ciudadOrigen=(string)parametros["ciudadOrigen"];
		string ciudadActual=(string)parametros["ciudadActual"];
		int timezone=(int)parametros["timezone"];
		string password=(string)parametros["password"];
		string telefono=(string)parametros["telefono"];
		string direccion=(string)parametros["direccion"];
		int dragimonedas=(int)parametros["dragimonedas"];
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_REGISTRAR_USUARIO;   
		mJsonPayload["login"]=login;
		mJsonPayload["nickname"]=nickname;
		mJsonPayload["idFacebook"]=idFacebook;
		mJsonPayload["idNorma"]=idNorma;
		mJsonPayload["idGameCenter"]=idGameCenter;
		mJsonPayload["birthday"]=birthday;
		// The same birthday value is written under two keys, birthday and fechaDeNacimiento.
		mJsonPayload["fechaDeNacimiento"]=birthday;
		mJsonPayload["nombres"]=nombres;
		mJsonPayload["apellidos"]=apellidos;
		mJsonPayload["linkFacebook"]=linkFacebook;
		mJsonPayload["email"]=email;
		
		//CORRECCION APIWEB: Se envia solo el primer caracter
		mJsonPayload["gender"]=(gender!=null && gender.Length>0)?gender.Substring(0,1):gender;
		
		mJsonPayload["ciudadOrigen"]=ciudadOrigen;
		mJsonPayload["ciudadActual"]=ciudadActual;
		// timezone becomes a string by concatenation, so -5 is sent as "-5".
		mJsonPayload["timezone"]=string.Empty+timezone;
		
		//parametros opcionales	
		mJsonPayload["password"]=password;
		mJsonPayload["telefono"]=telefono;
		mJsonPayload["direccion"]=direccion;
		// The JSON key is draguiMonedas while the Hashtable key is dragimonedas, so renaming one
		// does not rename the other.
		mJsonPayload["draguiMonedas"]=string.Empty+dragimonedas;
		
		mJsonObjetoDatos["payload"]=mJsonPayload;
		// Util.Mensaje is handed the action name before the request object is created.
		Util.Mensaje(FabricaDePeticionesMMO.ACTION_REGISTRAR_USUARIO);
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	public static PeticionMMO ConstruirPeticionDeRecoleccionDeMoneda(string url){		
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_RECOGER_MONEDA;   
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		
		mJsonObjetoDatos["payload"]=mJsonPayload;
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// The three ids are sent as given, with no at token. Null ids are passed straight into the
	/// payload.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeConsultaExistenciaRegistroFacebook(string url,string idFacebook,string idNorma,string idGameCenter){		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_BUSCAR_REGISTRO_FACEBOOK; 
		mJsonPayload["idFacebook"]=idFacebook;
		mJsonPayload["idNorma"]=idNorma;
		mJsonPayload["idGameCenter"]=idGameCenter;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// The client name and secret go under the short keys n and s. This is the only builder that
	/// passes extra constructor arguments (null, true, false) to PeticionMMO; the others use the
	/// two-argument form.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeAutenticacionDeCliente(string url,string nombre,string secreto){		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_AUTORIZAR_CLIENTE;
		mJsonPayload["n"]=nombre;
		mJsonPayload["s"]=secreto;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos,null,true,false);
		return peticion;				
	}
	
	/// <summary>
	/// The user name and password go under u and p, and no at token is added.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeAutenticacionDeUsuario(string url,string usuario,string password){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_AUTORIZAR_USUARIO; //ACTION_AUTORIZAR_CLIENTE(cliente)/ACTION_AUTORIZAR_USUARIO(usuario)
		mJsonPayload["u"]=usuario;
		mJsonPayload["p"]=password;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;		
	}
	
	/// <summary>
	/// categoria defaults to an empty string when the caller omits it.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeItemsDeTienda(string url,string categoria=""){

		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_OBTENER_ITEMS_TIENDA;  
		//param opcional 'categoria'
		if(categoria!=null && categoria.Length>0){
			// The key is only written for a non-empty categoria; null or "" leaves the payload
			// without it.
			mJsonPayload["categoria"]=categoria;
		}
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// posicion is sent under payload key p as a decimal string, so 3 becomes "3".
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeFinDeCarrera(string url,int posicion){

		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_FIN_DE_CARRERA;  
		
		//param obligatorio 
		mJsonPayload["p"]=string.Empty+posicion;
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;

		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}

	/// <summary>
	/// The block's online id is sent as a string under id, with the token in at.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeDestruccionDeBloque(string url,int idOnline){

		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_ELIMINAR_BLOQUE;  
		
		//param obligatorio 
		mJsonPayload["id"]=string.Empty+idOnline;
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;

		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// This builder handles the optional categoria and the token the same way as
	/// ConstruirPeticionDeItemsDeTienda; only the action name differs.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeItemsDeInventario(string url,string categoria=""){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_OBTENER_ITEMS_INVENTARIO; 
		
		//param opcional 'categoria'
		if(categoria!=null && categoria.Length>0){
			mJsonPayload["categoria"]=categoria;
		}
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// idJugador and idItem are sent as strings under the keys jugador and itemtienda.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeCompraDeItem(string url,int idJugador,int idItem){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_COMPRAR_ITEM_TIENDA;    
		mJsonPayload["jugador"]=string.Empty+idJugador;
		mJsonPayload["itemtienda"]=string.Empty+idItem;
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// Each of the eight appearance values is sent as a decimal string under its own parameter
	/// name, and nickname is sent as given.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeRegistroDeAvatar(string url,
	                                                              int bigote,int cachos,int orejas,int cuerpo,int ojos,
	                                                              int sombrero,int boca,int pelo,string nickname){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_GUARDAR_AVATAR;    
		mJsonPayload["bigote"]=string.Empty+bigote;
		mJsonPayload["cachos"]=string.Empty+cachos;
		mJsonPayload["orejas"]=string.Empty+orejas;
		mJsonPayload["cuerpo"]=string.Empty+cuerpo;
		mJsonPayload["ojos"]=string.Empty+ojos;
		mJsonPayload["sombrero"]=string.Empty+sombrero;
		mJsonPayload["boca"]=string.Empty+boca;
		mJsonPayload["pelo"]=string.Empty+pelo;
		mJsonPayload["nickname"]=nickname;
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// This builds the same payload as ConstruirPeticionDeCompraDeItem; only the action value, usar
	/// instead of comprar, tells the two requests apart.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeUsoDeItem(string url,int idJugador,int idItem){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_USAR_ITEM_TIENDA;    
		mJsonPayload["jugador"]=string.Empty+idJugador;
		mJsonPayload["itemtienda"]=string.Empty+idItem;
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
	}
	
	/// <summary>
	/// The payload is empty, so the request carries only the action and the token.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeConsultaDePerfil(string url){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_CONSULTAR_PERFIL; 
		
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;		
	}
	
	/// <summary>
	/// As with the profile query, only the action and the token are sent, inside an otherwise empty
	/// payload.
	/// </summary>
	public static PeticionMMO ConstruirPeticionDeConsultaDeBloquesConstruidos(string url){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_OBTENER_BLOQUES_CONSTRUIDOS; 
		
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		mJsonObjetoDatos["payload"]=mJsonPayload;
		
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;		
	}
	
	public static PeticionMMO ConstruirPeticionDePosicionamientoDeBloque(string url,int idOnline,
	                                                                     int idBloque,int indice,
	                                                                     float posicionX,float posicionY,float posicionZ,
	                                                                     float rotacionX,float rotacionY,float rotacionZ,
	                                                                     int material){
		
		JSONNode mJsonObjetoDatos = JSONNode.Parse("{}");
		JSONNode mJsonPayload= JSONNode.Parse("{}");
		
		mJsonObjetoDatos["action"] = FabricaDePeticionesMMO.ACTION_POSICIONAR_BLOQUE;   
		
		string tokenUsuario = PlayerPrefs.GetString("API.tokenUsuario",string.Empty);
		mJsonObjetoDatos["at"]=tokenUsuario;
		
		// indice is sent under indiceUnity and idBloque under itemtienda, both as strings.
		mJsonPayload["indiceUnity"]=string.Empty+indice;
		mJsonPayload["itemtienda"]=string.Empty+idBloque;
		// Floats are converted with the invariant culture, so a locale with decimal commas still
		// sends "1.5" and not "1,5".
		mJsonPayload["posicionX"]=posicionX.ToString(CultureInfo.InvariantCulture);
		mJsonPayload["posicionY"]=posicionY.ToString(CultureInfo.InvariantCulture);
		mJsonPayload["posicionZ"]=posicionZ.ToString(CultureInfo.InvariantCulture);
		mJsonPayload["rotacionX"]=rotacionX.ToString(CultureInfo.InvariantCulture);
		mJsonPayload["rotacionY"]=rotacionY.ToString(CultureInfo.InvariantCulture);
		mJsonPayload["rotacionZ"]=rotacionZ.ToString(CultureInfo.InvariantCulture);
		// material is an int, so plain concatenation has no culture-dependent separator to worry
		// about.
		mJsonPayload["material"]=string.Empty+material;
		// The id key is only added for a positive idOnline. An idOnline of 0 sends a payload with
		// no id, while 12 sends id "12".
		if(idOnline>0){
			mJsonPayload["id"]=string.Empty+idOnline;
		}
		
		mJsonObjetoDatos["payload"]=mJsonPayload;
		PeticionMMO peticion = new PeticionMMO(url,mJsonObjetoDatos);
		return peticion;
		
		
	}
	
	
}
