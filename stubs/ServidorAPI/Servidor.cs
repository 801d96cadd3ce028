// Stand-in for the game's web API: plain state in memory, answering the actions of src/FabricaDePeticionesMMO.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace ServidorAPI
{
	public class Jugador
	{
		public int id;
		public string login, password, idFacebook = "", idNorma = "", idGameCenter = "", nickname = "";
		public int draguiMonedas, vehiculo, tutorialVisto;
		public JsonObject avatar;
		public Dictionary<int, int> inventario = new Dictionary<int, int>();
		public List<JsonObject> bloques = new List<JsonObject>();
	}

	public class Servidor
	{
		readonly object cerrojo = new object();
		HttpListener escucha;
		JsonObject datos;
		HashSet<string> tokensCliente = new HashSet<string>();
		Dictionary<string, Jugador> tokensUsuario = new Dictionary<string, Jugador>();
		public List<Jugador> Jugadores = new List<Jugador>();
		int siguienteId = 1, siguienteBloque = 1;

		public int Puerto { get; private set; }

		public Servidor(string rutaDatos)
		{
			datos = JsonNode.Parse(File.ReadAllText(rutaDatos)).AsObject();
			foreach (JsonNode j in datos["jugadores"].AsArray())
			{
				Jugadores.Add(new Jugador { id = siguienteId++, login = (string)j["login"], password = (string)j["password"], nickname = (string)j["nickname"], draguiMonedas = (int)j["draguiMonedas"] });
			}
		}

		public static string RutaDatosPredeterminada { get { return Path.Combine(AppContext.BaseDirectory, "datos.json"); } }

		public void Iniciar(int puerto)
		{
			Puerto = puerto;
			escucha = new HttpListener();
			escucha.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
			escucha.Start();
			new Thread(Atender) { IsBackground = true }.Start();
		}

		public void Detener()
		{
			try { escucha.Stop(); escucha.Close(); } catch (Exception) { }
		}

		void Atender()
		{
			while (escucha.IsListening)
			{
				HttpListenerContext contexto;
				try { contexto = escucha.GetContext(); }
				catch (Exception) { return; }
				try
				{
					string cuerpo = new StreamReader(contexto.Request.InputStream, Encoding.UTF8).ReadToEnd();
					string cliente = (contexto.Request.Headers["authorization"] ?? string.Empty).Replace("Bearer", string.Empty).Trim();
					string respuesta;
					lock (cerrojo) respuesta = Responder(cuerpo, cliente).ToJsonString();
					byte[] bytes = Encoding.UTF8.GetBytes(respuesta);
					contexto.Response.ContentType = "application/json";
					contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
					contexto.Response.Close();
				}
				catch (Exception e)
				{
					// the server was stopped or the client went away mid-answer
					Console.WriteLine("ServidorAPI: " + e.Message);
				}
			}
		}

		static JsonObject Respuesta(int codigo, JsonNode payload = null)
		{
			return new JsonObject { ["api_msg"] = codigo, ["payload"] = payload ?? new JsonObject() };
		}

		static string Texto(JsonNode p, string clave)
		{
			JsonNode v = p == null ? null : p[clave];
			return v == null ? string.Empty : v.ToString();
		}

		static int Entero(JsonNode p, string clave)
		{
			double d;
			return double.TryParse(Texto(p, clave), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
		}

		static float Real(JsonNode p, string clave)
		{
			float f;
			return float.TryParse(Texto(p, clave), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
		}

		JsonObject Item(int id)
		{
			return datos["catalogo"].AsArray().Select(i => i.AsObject()).FirstOrDefault(i => (int)i["id"] == id);
		}

		public JsonObject Responder(string cuerpo, string tokenCliente)
		{
			JsonNode peticion;
			try { peticion = JsonNode.Parse(cuerpo); }
			catch (Exception) { return Respuesta(5); }
			string accion = Texto(peticion, "action");
			JsonNode p = peticion["payload"];
			bool clienteValido = tokensCliente.Contains(tokenCliente);

			switch (accion)
			{
				case "get_token_cliente":
					if (Texto(p, "n") != (string)datos["cliente"]["n"] || Texto(p, "s") != (string)datos["cliente"]["s"]) return Respuesta(6);
					string nuevo = Guid.NewGuid().ToString("N");
					tokensCliente.Add(nuevo);
					return Respuesta(-1, new JsonObject { ["token"] = nuevo });
				case "existe_facebook":
					string[] ids = { Texto(p, "idFacebook"), Texto(p, "idNorma"), Texto(p, "idGameCenter") };
					int tipo = Array.FindIndex(ids, i => i.Length > 0);
					Jugador existe = tipo < 0 ? null : Jugadores.FirstOrDefault(j => new[] { j.idFacebook, j.idNorma, j.idGameCenter }[tipo] == ids[tipo]);
					return Respuesta(-1, new JsonObject { ["existe"] = existe != null ? "si" : "no", ["tipo"] = Math.Max(tipo, 0) });
			}
			if (!clienteValido) return Respuesta(tokenCliente.Length == 0 && accion != "get_token_cliente" && (accion == "create_jugador" || accion == "get_token_usuario") ? 0 : 1);

			switch (accion)
			{
				case "create_jugador":
					if (Jugadores.Any(j => j.login == Texto(p, "login"))) return Respuesta(4);
					Jugador registrado = new Jugador
					{
						id = siguienteId++, login = Texto(p, "login"), password = Texto(p, "password"), idFacebook = Texto(p, "idFacebook"),
						idNorma = Texto(p, "idNorma"), idGameCenter = Texto(p, "idGameCenter"), nickname = Texto(p, "nickname"), draguiMonedas = Entero(p, "draguiMonedas")
					};
					Jugadores.Add(registrado);
					return Respuesta(-1, new JsonArray(new JsonObject
					{
						["id"] = registrado.id, ["login"] = registrado.login, ["idFacebook"] = registrado.idFacebook,
						["idNorma"] = registrado.idNorma, ["idGameCenter"] = registrado.idGameCenter, ["nickname"] = registrado.nickname
					}));
				case "get_token_usuario":
					Jugador usuario = Jugadores.FirstOrDefault(j => j.login == Texto(p, "u"));
					if (usuario == null || usuario.password != Texto(p, "p")) return Respuesta(7);
					string token = Guid.NewGuid().ToString("N");
					tokensUsuario[token] = usuario;
					return Respuesta(-1, new JsonObject { ["token"] = token });
			}

			Jugador jugador;
			if (!tokensUsuario.TryGetValue(Texto(peticion, "at"), out jugador)) return Respuesta(9);
			int idItem = Entero(p, "itemtienda");
			switch (accion)
			{
				case "me":
					return Respuesta(-1, new JsonArray(new JsonObject
					{
						["id"] = jugador.id, ["nickname"] = jugador.nickname, ["draguiMonedas"] = jugador.draguiMonedas, ["vehiculo"] = jugador.vehiculo,
						["tutorialVisto"] = jugador.tutorialVisto, ["avatars"] = jugador.avatar == null ? new JsonArray() : new JsonArray(jugador.avatar.DeepClone())
					}));
				case "get_items_tienda":
					string categoria = Texto(p, "categoria");
					return Respuesta(-1, new JsonArray(datos["catalogo"].AsArray().Where(i => ((string)i["categoria"]).StartsWith(categoria))
						.Select(i => (JsonNode)new JsonObject { ["id"] = (int)i["id"], ["nombre"] = (string)i["nombre"], ["precio"] = (int)i["precio"], ["categoria"] = (string)i["categoria"] }).ToArray()));
				case "get_items_comprados":
					return Respuesta(-1, new JsonArray(jugador.inventario.OrderBy(e => e.Key).Select(e => (JsonNode)new JsonObject
					{
						["itemtienda"] = e.Key, ["cantidad"] = e.Value,
						["registroItemtienda"] = new JsonArray(new JsonObject { ["nombre"] = (string)Item(e.Key)["nombre"], ["descripcion"] = (string)Item(e.Key)["descripcion"], ["categoria"] = (string)Item(e.Key)["categoria"] })
					}).ToArray()));
				case "comprar":
					JsonObject item = Item(idItem);
					if (item == null || jugador.draguiMonedas < (int)item["precio"]) return Respuesta(-1, new JsonArray());
					jugador.draguiMonedas -= (int)item["precio"];
					jugador.inventario[idItem] = Cantidad(jugador, idItem) + 1;
					return Respuesta(-1, new JsonArray(new JsonObject { ["itemtienda"] = idItem, ["cantidad"] = jugador.inventario[idItem] }));
				case "usar":
					jugador.inventario[idItem] = Math.Max(0, Cantidad(jugador, idItem) - 1);
					return Respuesta(-1, new JsonObject { ["itemtienda"] = idItem, ["cantidad"] = jugador.inventario[idItem] });
				case "poner_bloque":
					JsonObject bloque = jugador.bloques.FirstOrDefault(b => (int)b["id"] == Entero(p, "id"));
					if (bloque == null)
					{
						bloque = new JsonObject { ["id"] = siguienteBloque++, ["bloque"] = idItem };
						jugador.bloques.Add(bloque);
						jugador.inventario[idItem] = Math.Max(0, Cantidad(jugador, idItem) - 1);
					}
					bloque["indiceUnity"] = Entero(p, "indiceUnity");
					foreach (string eje in new[] { "posicionX", "posicionY", "posicionZ", "rotacionX", "rotacionY", "rotacionZ" }) bloque[eje] = Real(p, eje);
					bloque["material"] = Entero(p, "material");
					return Respuesta(-1, new JsonArray(bloque.DeepClone()));
				case "get_bloques_construidos":
					return Respuesta(-1, new JsonArray(jugador.bloques.Select(b => b.DeepClone()).ToArray()));
				case "eliminar_bloque":
					JsonObject eliminado = jugador.bloques.FirstOrDefault(b => (int)b["id"] == Entero(p, "id"));
					if (eliminado != null)
					{
						jugador.bloques.Remove(eliminado);
						jugador.inventario[(int)eliminado["bloque"]] = Cantidad(jugador, (int)eliminado["bloque"]) + 1;
					}
					return Respuesta(-1, new JsonObject { ["id"] = Entero(p, "id") });
				case "fin_carrera":
					int[] premios = { 10000, 5000, 2000 };
					int lugar = Entero(p, "p");
					if (lugar >= 1 && lugar <= 3) jugador.draguiMonedas += premios[lugar - 1];
					return Respuesta(-1, new JsonObject { ["draguiMonedas"] = jugador.draguiMonedas });
				case "create_avatar":
					jugador.avatar = new JsonObject();
					foreach (string parte in new[] { "cuerpo", "ojos", "boca", "pelo", "cachos", "orejas", "bigote", "sombrero" }) jugador.avatar[parte] = Entero(p, parte);
					if (Texto(p, "nickname").Length > 0) jugador.nickname = Texto(p, "nickname");
					return Respuesta(-1, new JsonArray(jugador.avatar.DeepClone()));
				case "pick_coin":
					jugador.draguiMonedas += (int)datos["monedasPorMoneda"];
					return Respuesta(-1, new JsonObject { ["pick"] = "si", ["draguimonedas"] = jugador.draguiMonedas });
				case "comprar_pack":
					int[] packs = { 20000, 200000, 1000000 };
					int pack = Entero(p, "itemtienda");
					if (pack < 0 || pack >= packs.Length) return Respuesta(-1, new JsonObject { ["registrado"] = "no" });
					jugador.draguiMonedas += packs[pack];
					return Respuesta(-1, new JsonObject { ["registrado"] = "si", ["draguimonedas"] = jugador.draguiMonedas });
				case "tute_visto":
					jugador.tutorialVisto = 1;
					return Respuesta(-1);
			}
			return Respuesta(12);
		}

		static int Cantidad(Jugador j, int item)
		{
			int c;
			return j.inventario.TryGetValue(item, out c) ? c : 0;
		}
	}
}
