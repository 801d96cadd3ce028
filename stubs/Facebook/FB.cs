// Stand-in for the Facebook SDK (a sign-in service): signs in the profile given by the setting FACEBOOK_PERFIL.
using System;
using SimpleJSON;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Text;
	public string Error;

	public FBResult(string texto, string error)
	{
		Text = texto;
		Error = error;
	}
}

public static class FB
{
	static bool conectado;
	static string usuario = string.Empty;

	static FB() { Motor.AlReiniciar += () => { conectado = false; usuario = string.Empty; }; }

	public static bool IsLoggedIn { get { return conectado; } }
	public static string UserId { get { return usuario; } }

	static string Perfil { get { return Environment.GetEnvironmentVariable("FACEBOOK_PERFIL"); } }

	public static void Init(Facebook.InitDelegate alIniciar, Facebook.HideUnityDelegate alOcultar)
	{
		Motor.Despues(0f, () => alIniciar());
	}

	/// <summary>
	/// No login dialog or permission request, unlike the Facebook SDK: the profile comes from
	/// FACEBOOK_PERFIL.
	/// </summary>
	public static void Login(string permisos, Facebook.FacebookDelegate respuesta)
	{
		Motor.Despues(0.1f, () =>
		{
			JSONNode perfil = JSON.Parse(Perfil);
			conectado = perfil != null && !string.IsNullOrEmpty(perfil["id"]);
			usuario = conectado ? perfil["id"].Value : string.Empty;
			respuesta(conectado ? new FBResult("{\"user_id\":\"" + usuario + "\"}", null) : new FBResult(string.Empty, "Login cancelado"));
		});
	}

	/// <summary>
	/// Only "/v2.1/me" gets an answer; the SDK sends any Graph query.
	/// </summary>
	public static void API(string consulta, Facebook.HttpMethod metodo, Facebook.FacebookDelegate respuesta)
	{
		Motor.Despues(0.1f, () =>
		{
			if (conectado && consulta == "/v2.1/me") respuesta(new FBResult(Perfil, null));
			else respuesta(new FBResult(string.Empty, conectado ? "Consulta desconocida" : "Sin sesion"));
		});
	}
}
