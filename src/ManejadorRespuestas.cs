using UnityEngine;
using SimpleJSON;

/*
Clase encargada de manejar todas las respuestas de la API
*/

public class ManejadorRespuestas  
{

	
	public ManejadorRespuestas ()
	{
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ManejardorRespuestaAutenticacionCliente(RespuestaMMO respuesta)
	{
		
	}
	
	public void ManejardorRespuestaAutenticacionUsuario(RespuestaMMO respuesta)
	{
		
	}
	
	public void ManejardorRespuestaItemsDeTienda(RespuestaMMO respuesta)
	{
		
	}
}
