/*
 * Checks the JSON that FabricaDePeticionesMMO builds, and how RespuestaMMO reads values and falls
 * back to defaults, with no network involved.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class PruebasPeticiones : PruebaDeJuego
{
	[Fact]
	public void LaFabricaArmaElJsonConAccionPayloadYToken()
	{
		PlayerPrefs.SetString("API.tokenUsuario", "tk-usuario");
		PlayerPrefs.SetString("API.tokenCliente", "tk-cliente");

		System.Globalization.CultureInfo cultura = System.Globalization.CultureInfo.CurrentCulture;
		// es-ES uses a comma as its decimal separator, so this proves floats are written with a
		// dot, as in 1.5 and 90.5. The finally restores the culture even if the factory throws.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("es-ES");
		PeticionMMO bloque;
		try { bloque = FabricaDePeticionesMMO.ConstruirPeticionDePosicionamientoDeBloque("http://x/", 0, 3, 2, 1.5f, 0f, -2f, 0f, 90.5f, 0f, 1); }
		finally { System.Globalization.CultureInfo.CurrentCulture = cultura; }
		JSONNode datos = JSON.Parse(bloque.DatosAsString);
		Assert.Equal("1.5", datos["payload"]["posicionX"].Value);
		Assert.Equal("90.5", datos["payload"]["rotacionY"].Value);
		Assert.Equal("poner_bloque", datos["action"].Value);
		Assert.Equal("tk-usuario", datos["at"].Value);
		Assert.Equal("3", datos["payload"]["itemtienda"].Value);
		Assert.Equal("2", datos["payload"]["indiceUnity"].Value);
		// This request's payload carries no id node.
		Assert.True(datos["payload"]["id"] == null);
		// The client token goes in the authorization header as Bearer, and the user token goes in
		// the body as at. Client authentication sends no header at all.
		Assert.Equal("Bearer tk-cliente", bloque.Headers["authorization"]);

		PeticionMMO cliente = FabricaDePeticionesMMO.ConstruirPeticionDeAutenticacionDeCliente("http://x/", "nombre", "secreto");
		Assert.False(cliente.Headers.ContainsKey("authorization"));
		Assert.Equal("secreto", JSON.Parse(cliente.DatosAsString)["payload"]["s"].Value);

		Hashtable registro = new Login().ObtenerHashtableDeDatosJugador();
		JSONNode jugador = JSON.Parse(FabricaDePeticionesMMO.ConstruirPeticionDeRegistroDeUsuario("http://x/", registro).DatosAsString);
		Assert.Equal("create_jugador", jugador["action"].Value);
		Assert.Equal("2000", jugador["payload"]["draguiMonedas"].Value);
		// A fresh Login's data produces create_jugador with 2000 coins and gender u.
		Assert.Equal("u", jugador["payload"]["gender"].Value);
	}

	[Fact]
	public void LaRespuestaLeeCodigosYCaeEnLosValoresPredeterminados()
	{
		RespuestaMMO respuesta = new RespuestaMMO("{\"api_msg\":-1,\"payload\":{\"token\":\"abc\",\"n\":\"12\"}}");
		Assert.Equal(-1, respuesta.ObtenerEntero("api_msg", 6));
		// A missing key returns the given default.
		Assert.Equal(5, respuesta.ObtenerEntero("falta", 5));

		// establecerContenido narrows later lookups to the payload node. The string 12 is still
		// read as an integer.
		respuesta.establecerContenido(respuesta.ObtenerNodo("payload", null));
		Assert.Equal("abc", respuesta.ObtenerCadena("token", string.Empty));
		Assert.Equal(12, respuesta.ObtenerEntero("n", 0));
		Assert.Equal("defecto", respuesta.ObtenerCadena("otro", "defecto"));

		RespuestaMMO vacia = new RespuestaMMO(string.Empty);
		Assert.Equal(12, vacia.ObtenerEntero("api_msg", 12));
		// Empty input parses to nothing, so every lookup returns its default.
		Assert.Null(vacia.ObtenerNodo("payload", null));
	}
}
