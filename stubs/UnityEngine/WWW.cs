// Stand-in for UnityEngine.WWW: a real HTTP request with HttpClient; WWW_BASE_URL points the game's fixed address at this machine.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		/// <summary>
		/// Requests here fail after 30 seconds, while Unity's WWW sets no timeout of its own.
		/// </summary>
		static HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly object cerrojo = new object();
		static Task ultima = Task.CompletedTask;
		Task<string> tarea;
		string textoError;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] datos, Hashtable encabezados)
		{
			HttpRequestMessage peticion = new HttpRequestMessage(datos == null ? HttpMethod.Get : HttpMethod.Post, Redirigir(url));
			if (datos != null) peticion.Content = new ByteArrayContent(datos);
			if (encabezados != null)
			{
				foreach (DictionaryEntry e in encabezados)
				{
					string clave = (string)e.Key, valor = Convert.ToString(e.Value);
					if (clave.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						if (peticion.Content != null) peticion.Content.Headers.TryAddWithoutValidation(clave, valor);
					}
					else peticion.Headers.TryAddWithoutValidation(clave, valor);
				}
			}
			// one request at a time, in the order they were made, as over a single connection
			lock (cerrojo)
			{
				tarea = ultima.ContinueWith(t => Enviar(peticion)).Unwrap();
				ultima = tarea;
			}
		}

		async Task<string> Enviar(HttpRequestMessage peticion)
		{
			try
			{
				HttpResponseMessage respuesta = await cliente.SendAsync(peticion).ConfigureAwait(false);
				string texto = await respuesta.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!respuesta.IsSuccessStatusCode) textoError = (int)respuesta.StatusCode + " " + respuesta.ReasonPhrase;
				return texto;
			}
			catch (Exception e)
			{
				textoError = e.Message;
				return string.Empty;
			}
		}

		static string Redirigir(string url)
		{
			string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
			if (string.IsNullOrEmpty(baseUrl)) return url;
			Uri original = new Uri(url);
			return baseUrl.TrimEnd('/') + original.PathAndQuery;
		}

		public bool isDone { get { return tarea.IsCompleted; } }
		public string text { get { return tarea.IsCompleted ? tarea.Result : string.Empty; } }
		public string error { get { return tarea.IsCompleted ? textoError : null; } }
	}
}
