/*
 * Holds one request with its response, a response callback, a Hashtable of extra data, an int
 * counter and a success flag.
 */
using System;
using System.Collections;

public class OperacionAPI
{
		
	public PeticionMMO peticion;	
	public RespuestaMMO respuesta;	
	public Action<RespuestaMMO> callbackRespuesta;
	public Hashtable datos;
	public int numEjecusiones;
	public bool exito; //formulario solicitado tuvo exito?
	
	public OperacionAPI()
	{
	}
}
