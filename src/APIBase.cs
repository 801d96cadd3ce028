using UnityEngine;
using System.Collections;

/// <summary>
/// Clase de la que deben derivar todos los objetos que se comuniquen
/// usando la API
/// </summary>
public class APIBase : MonoBehaviour 
{
	protected IEnumerator enviarRequest( PeticionMMO peticion , System.Action<RespuestaMMO> enRespuestaObtenida )
	{
		Util.Mensaje( "Enviando peticion " + peticion.Url );
		Util.Mensaje( "Enviando " + peticion.DatosAsString );

		// Passing a body makes this a POST with the given headers.
		WWW www = new WWW( peticion.Url , peticion.Datos , peticion.Headers );
		
		yield return www;
		
		RespuestaMMO respuesta = new RespuestaMMO( www.text );
		
		Util.Mensaje( www.text );
		
		// The callback runs once the request ends, built from whatever text came back.
		enRespuestaObtenida( respuesta );
	}	
}
