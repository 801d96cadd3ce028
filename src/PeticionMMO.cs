/*
 * Describes one API request as a URL, a JSON body and a header table. The constructor can add JSON
 * Accept and Content-Type headers and a Bearer authorization header built from the client token
 * stored in PlayerPrefs. The body is serialized again each time Datos or DatosAsString is read.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections;
using System.Text;

public class PeticionMMO 
{
	string url;
	string action;
	
	string tokenCliente;
	string tokenUsuario;

	JSONNode datos;
	Hashtable encabezados;
	
	public PeticionMMO( string url , JSONNode datos , Hashtable headers = null , bool incluirEncabezadosComunes=true , bool incluirAutenticacionActual=true )
	{
		this.url = url;
		this.datos = datos;
		// A caller's table is used and changed as is, not copied, and Hashtable.Add throws on a
		// duplicate key, so a table that already holds any of these headers makes the constructor
		// throw.
		this.encabezados = (headers == null) ? new Hashtable() : headers;
		
		if ( incluirEncabezadosComunes )
		{
			encabezados.Add( "Accept" , "application/json" );
			encabezados.Add( "Content-Type" , "text/json" );	
		}
		
		if ( incluirAutenticacionActual )
		{
			this.tokenCliente = PlayerPrefs.GetString( "API.tokenCliente" , string.Empty );
			this.tokenUsuario = PlayerPrefs.GetString( "API.tokenUsuario" , string.Empty );

			Util.Mensaje( "token cliente " + ( string.IsNullOrEmpty( tokenCliente ) ? "vacio" : "presente" ) );
			Util.Mensaje( "token usuario " + ( string.IsNullOrEmpty( tokenUsuario ) ? "vacio" : "presente" ) );
		
			// With no stored client token, GetString returns its empty default and the header
			// carries only "Bearer ".
			encabezados.Add( "authorization" , string.Format( "Bearer {0}" , tokenCliente ) );
		}		
	}
	
	public string Url { get { return url; } }
	public string Action { get { return action; } }
	/// <summary>
	/// The body is serialized and UTF-8 encoded on every read, so any change to the node shows up
	/// in later reads.
	/// </summary>
	public byte[] Datos { get { return Encoding.UTF8.GetBytes( datos.ToString() ); } }
	public string DatosAsString { get { return datos.ToString(); } }
	public Hashtable Headers { get { return encabezados; } }
}
