/*
 * Wraps a JSON response, keeping its text and its parsed SimpleJSON tree in step whichever
 * establecerContenido overload fills them. Lookup helpers read top-level keys and fall back to a
 * caller default when there is no tree, the key's node is null, or an integer won't parse. The
 * enum and PARAM constants name response codes and keys for callers.
 */
using UnityEngine;
using SimpleJSON;

public class RespuestaMMO 
{
	public enum CodigosDeRespuesta 
	{
	kApiMsgTodoOk = -1,
	
	kApiMsgTokenClienteNoRecibido = 0,
	kApiMsgTokenClienteInvalido = 1,
	kApiMsgTokenClienteExpirado = 2,
	kApiMsgTokenClienteValido = 3,
	kApiMsgRegistroYaExiste = 4,
	kApiMsgErrorGuardandoElRegistro = 5,
	kApiMsgCredencialesClienteInvalidas = 6,
	
	kApiMsgCredencialesUsuarioInvalidas = 7,
	kApiMsgTokenUsuarioNoRecibido = 8,
	kApiMsgTokenUsuarioInvalido = 9,
	kApiMsgTokenUsuarioExpirado = 10,
	kApiMsgTokenUsuarioValido = 11,
	kApiMsgPrivilegiosInsuficientes = 12
	}
	
	public const string PARAM_CODIGO_API = "api_msg";
	public const string PARAM_STATUS = "status";
	public const string PARAM_ERRORES = "errores";
	public const string PARAM_TOKEN = "token";

	string cadenaJSON;
	JSONNode datosJSON;

	public RespuestaMMO ( string json ) 
	{
		establecerContenido( json );
	}
	
	/// <summary>
	/// Returns the same instance so a call can be chained.
	/// </summary>
	public RespuestaMMO establecerContenido( string json )
	{
		this.cadenaJSON = json;
		this.datosJSON = JSON.Parse( cadenaJSON );
		
		return this;
	}
	
	/// <summary>
	/// The text is rebuilt from the node so CadenaJSON still matches the tree.
	/// </summary>
	public RespuestaMMO establecerContenido( JSONNode json )
	{
		this.datosJSON = json;
		this.cadenaJSON = datosJSON.ToString();
		
		return this;
	}
	
	public int ObtenerEntero( string nombreParametro , int valorPredeterminado )
	{
		string valorString = string.Empty;
		
		if ( datosJSON != null )
		{
			valorString = datosJSON[ nombreParametro ];
		}
		
		int valorEntero = valorPredeterminado;
		
		// TryParse sets valorEntero to 0 on failure, so the default is put back: "12" gives 12,
		// while "abc" or "1.5" gives valorPredeterminado.
		if ( !int.TryParse( valorString , out valorEntero ) )
		{
			valorEntero = valorPredeterminado;
		}
		
		return valorEntero;
	}
	
	public string ObtenerCadena( string nombreParametro , string valorPredeterminado )
	{
		string retVal = valorPredeterminado;
		
		// The default survives only when there is no tree or the key's node compares equal to
		// null.
		if ( datosJSON != null && datosJSON[ nombreParametro ] != null )
		{
			retVal = datosJSON[ nombreParametro ];
		}
		
		return retVal;
	}
	
	public JSONNode ObtenerNodo( string nombreParametro , JSONNode valorPredeterminado )
	{
		if ( datosJSON == null || datosJSON[ nombreParametro ] == null )
		{
			return valorPredeterminado;
		}

		return datosJSON[ nombreParametro ];
	}

	public string CadenaJSON { get{ return cadenaJSON; } }
}
