// Stand-in for the SimpleJSON library: a JSON tree whose parsing is handed to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public enum TipoNodo { Objeto, Arreglo, Texto, Numero, Logico, Nulo, Ausente }

	public class JSONNode
	{
		TipoNodo tipo;
		string valor;
		List<KeyValuePair<string, JSONNode>> campos;
		List<JSONNode> elementos;

		JSONNode(TipoNodo tipo, string valor = null)
		{
			this.tipo = tipo;
			this.valor = valor;
			if (tipo == TipoNodo.Objeto) campos = new List<KeyValuePair<string, JSONNode>>();
			if (tipo == TipoNodo.Arreglo) elementos = new List<JSONNode>();
		}

		static JSONNode Ausente() { return new JSONNode(TipoNodo.Ausente); }

		/// <summary>Null for empty text.</summary>
		public static JSONNode Parse(string texto)
		{
			if (string.IsNullOrWhiteSpace(texto)) return null;
			// Malformed or non-strict text gives null here, while SimpleJSON's own lenient parser
			// accepts much non-strict JSON and throws on faults such as unbalanced quotes.
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(texto)) return Convertir(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static JSONNode Convertir(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONNode o = new JSONNode(TipoNodo.Objeto);
					foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Convertir(p.Value);
					return o;
				case JsonValueKind.Array:
					JSONNode a = new JSONNode(TipoNodo.Arreglo);
					foreach (JsonElement x in e.EnumerateArray()) a.elementos.Add(Convertir(x));
					return a;
				case JsonValueKind.String: return new JSONNode(TipoNodo.Texto, e.GetString());
				case JsonValueKind.Number: return new JSONNode(TipoNodo.Numero, e.GetRawText());
				case JsonValueKind.True: return new JSONNode(TipoNodo.Logico, "true");
				case JsonValueKind.False: return new JSONNode(TipoNodo.Logico, "false");
				default: return new JSONNode(TipoNodo.Nulo);
			}
		}

		public JSONNode this[string clave]
		{
			get
			{
				if (campos == null) return Ausente();
				foreach (KeyValuePair<string, JSONNode> p in campos) if (p.Key == clave) return p.Value;
				// A missing key gives a detached placeholder that equals null; unlike SimpleJSON's
				// lazy creator, writing into it never adds the key to this object.
				return Ausente();
			}
			set
			{
				if (campos == null) return;
				JSONNode nodo = value ?? new JSONNode(TipoNodo.Nulo);
				int i = campos.FindIndex(p => p.Key == clave);
				if (i >= 0) campos[i] = new KeyValuePair<string, JSONNode>(clave, nodo);
				else campos.Add(new KeyValuePair<string, JSONNode>(clave, nodo));
			}
		}

		public JSONNode this[int indice]
		{
			get
			{
				if (elementos != null) return indice >= 0 && indice < elementos.Count ? elementos[indice] : Ausente();
				if (campos != null) return indice >= 0 && indice < campos.Count ? campos[indice].Value : Ausente();
				return Ausente();
			}
			set
			{
				if (elementos == null) return;
				if (indice >= 0 && indice < elementos.Count) elementos[indice] = value;
				else elementos.Add(value);
			}
		}

		public int Count
		{
			get { return elementos != null ? elementos.Count : (campos != null ? campos.Count : 0); }
		}

		public IEnumerable<JSONNode> Childs
		{
			get
			{
				if (elementos != null) return elementos.ToList();
				if (campos != null) return campos.Select(p => p.Value).ToList();
				return new JSONNode[0];
			}
		}

		public string Value
		{
			get { return valor ?? string.Empty; }
			set { valor = value; tipo = TipoNodo.Texto; }
		}

		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float f;
				return float.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
		}

		bool EsNulo { get { return tipo == TipoNodo.Ausente || tipo == TipoNodo.Nulo; } }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Escribir(sb);
			return sb.ToString();
		}

		void Escribir(StringBuilder sb)
		{
			switch (tipo)
			{
				case TipoNodo.Objeto:
					sb.Append('{');
					for (int i = 0; i < campos.Count; i++)
					{
						if (i > 0) sb.Append(',');
						sb.Append(JsonSerializer.Serialize(campos[i].Key)).Append(':');
						campos[i].Value.Escribir(sb);
					}
					sb.Append('}');
					break;
				case TipoNodo.Arreglo:
					sb.Append('[');
					for (int i = 0; i < elementos.Count; i++)
					{
						if (i > 0) sb.Append(',');
						elementos[i].Escribir(sb);
					}
					sb.Append(']');
					break;
				case TipoNodo.Texto: sb.Append(JsonSerializer.Serialize(valor)); break;
				case TipoNodo.Numero:
				case TipoNodo.Logico: sb.Append(valor); break;
				case TipoNodo.Nulo: sb.Append("null"); break;
			}
		}

		public static implicit operator JSONNode(string texto) { return texto == null ? null : new JSONNode(TipoNodo.Texto, texto); }
		public static implicit operator string(JSONNode nodo) { return ReferenceEquals(nodo, null) || nodo.EsNulo ? null : nodo.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return ReferenceEquals(a, null) || a.EsNulo;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string texto) { return JSONNode.Parse(texto); }
	}
}
