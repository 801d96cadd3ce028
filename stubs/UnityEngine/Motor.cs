// Stand-in for the Unity engine loop: the scene's objects in memory, the frame phases, messages, cloning and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Motor
	{
		public const float PASO = 0.02f;

		static List<GameObject> objetos = new List<GameObject>();
		static List<GameObject> prefabs = new List<GameObject>();
		static List<Object> pendientesDeDestruir = new List<Object>();
		static List<KeyValuePair<double, Action>> programadas = new List<KeyValuePair<double, Action>>();
		static Dictionary<string, Action> escenas = new Dictionary<string, Action>();
		static List<string> ordenEscenas = new List<string>();
		static string escenaPendiente;
		static bool creandoPrefab;
		internal static bool construyendo;
		internal static int frame;
		internal static event Action AlReiniciar;

		public static void RegistrarEscena(string nombre, Action constructor)
		{
			escenas[nombre] = constructor;
			if (!ordenEscenas.Contains(nombre)) ordenEscenas.Add(nombre);
		}

		/// <summary>Makes a GameObject outside the scene: Instantiate clones it.</summary>
		public static GameObject CrearPrefab(string nombre)
		{
			creandoPrefab = true;
			try { return new GameObject(nombre); }
			finally { creandoPrefab = false; }
		}

		public static GameObject BuscarPrefab(string nombre)
		{
			return prefabs.FirstOrDefault(p => p.name == nombre && p.transform.parent == null);
		}

		internal static void Registrar(GameObject go)
		{
			if (creandoPrefab) { go.prefab = true; prefabs.Add(go); }
			else objetos.Add(go);
		}

		internal static void HacerPrefab(GameObject go)
		{
			foreach (GameObject g in Descendientes(go))
			{
				g.prefab = true;
				objetos.Remove(g);
			}
		}

		public static IEnumerable<GameObject> ObjetosActivos()
		{
			return objetos.Where(g => !g.destruido && g.activeInHierarchy).ToList();
		}

		public static IEnumerable<GameObject> Raices()
		{
			return objetos.Where(g => !g.destruido && g.transform.parent == null).ToList();
		}

		internal static List<GameObject> Descendientes(GameObject go)
		{
			List<GameObject> lista = new List<GameObject> { go };
			foreach (Transform h in go.transform.hijos.ToList()) lista.AddRange(Descendientes(h.gameObject));
			return lista;
		}

		#region Ciclo de vida

		internal static void Refrescar(GameObject go)
		{
			if (construyendo || go.prefab || go.destruido) return;
			foreach (GameObject g in Descendientes(go))
			{
				foreach (Component c in g.componentes.ToList()) RefrescarComponente(c);
			}
		}

		static void RefrescarComponente(Component c)
		{
			if (c.destruido) return;
			bool activo = c.gameObject.activeInHierarchy;
			if (!c.despierto && activo)
			{
				c.despierto = true;
				Llamar(c, "Awake");
			}
			bool deberia = activo && c.despierto && c.Habilitado && !c.destruido;
			if (deberia == c.habilitadoEfectivo) return;
			c.habilitadoEfectivo = deberia;
			if (!activo && c is MonoBehaviour) ((MonoBehaviour)c).corrutinas.Clear();
			Llamar(c, deberia ? "OnEnable" : "OnDisable");
		}

		public static void Frame()
		{
			frame++;
			Time.Avanzar();
			List<KeyValuePair<double, Action>> listas = programadas.Where(p => p.Key <= Time.tiempo + 1e-4).ToList();
			programadas.RemoveAll(listas.Contains);
			foreach (KeyValuePair<double, Action> p in listas) Proteger(p.Value);

			List<Component> activos = ComponentesActivos();
			foreach (Component c in activos)
			{
				if (c is MonoBehaviour && !c.iniciado && c.habilitadoEfectivo && !c.destruido)
				{
					c.iniciado = true;
					Llamar(c, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame, just before Update, whereas Unity may run
			// it zero or several times in a frame.
			Fase(activos, "FixedUpdate");
			Fase(activos, "Update");
			foreach (MonoBehaviour mb in ComponentesActivos().OfType<MonoBehaviour>())
			{
				foreach (Coroutine c in mb.corrutinas.ToList())
				{
					if (c.ultimoFrame != frame && Lista(c) && !mb.destruido && mb.corrutinas.Contains(c)) AvanzarCorrutina(mb, c);
				}
			}
			Fase(activos, "LateUpdate");
			GUI.IniciarFrame();
			foreach (Component c in activos)
			{
				if (c.iniciado && c.habilitadoEfectivo && !c.destruido)
				{
					GUI.enabled = true;
					GUI.grupos.Clear();
					// OnGUI runs once per frame, with GUI.enabled and the group stack reset for
					// each component, whereas Unity calls it several times per frame, once for
					// each GUI event.
					Llamar(c, "OnGUI");
				}
			}
			GUI.TerminarFrame();
			foreach (MonoBehaviour mb in ComponentesActivos().OfType<MonoBehaviour>())
			{
				foreach (Invocacion i in mb.invocaciones.ToList())
				{
					if (Time.tiempo + 1e-4 < i.momento || mb.destruido) continue;
					if (i.repetir < 0) mb.invocaciones.Remove(i);
					else i.momento += Math.Max(i.repetir, PASO);
					EnviarMensaje(mb.gameObject, i.metodo, null, false, SendMessageOptions.DontRequireReceiver, mb);
				}
			}
			DestruirPendientes();
			if (escenaPendiente != null)
			{
				string escena = escenaPendiente;
				escenaPendiente = null;
				CargarEscena(escena, true);
			}
			Input.Limpiar();
		}

		public static void CorrerFrames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static void CorrerSegundos(float segundos)
		{
			CorrerFrames((int)Math.Ceiling(segundos / PASO - 1e-4));
		}

		static List<Component> ComponentesActivos()
		{
			return objetos.Where(g => !g.destruido && g.activeInHierarchy).SelectMany(g => g.componentes).Where(c => !c.destruido).ToList();
		}

		static void Fase(List<Component> activos, string metodo)
		{
			foreach (Component c in activos)
			{
				if (c.iniciado && c.habilitadoEfectivo && !c.destruido) Llamar(c, metodo);
			}
		}

		internal static void AvanzarCorrutina(MonoBehaviour mb, Coroutine c)
		{
			c.ultimoFrame = frame;
			bool sigue;
			try { sigue = c.rutina.MoveNext(); }
			catch (Exception e) { Reportar(e); sigue = false; }
			if (!sigue)
			{
				c.terminada = true;
				mb.corrutinas.Remove(c);
				return;
			}
			c.espera = c.rutina.Current;
			c.inicioEspera = Time.time;
		}

		static bool Lista(Coroutine c)
		{
			if (c.espera is WaitForSeconds) return Time.time + 1e-4 >= c.inicioEspera + ((WaitForSeconds)c.espera).segundos;
			if (c.espera is WWW) return ((WWW)c.espera).isDone;
			if (c.espera is Coroutine) return ((Coroutine)c.espera).terminada;
			// Any other yielded value, null included, resumes in the next frame's pass after
			// Update. So a WaitForEndOfFrame or WaitForFixedUpdate waits like null here, unlike
			// Unity, which resumes those at the end of the frame or after FixedUpdate.
			return true;
		}

		/// <summary>Runs an action at the start of a later frame, that many seconds on (the answers of the stand-in services).</summary>
		public static void Despues(float segundos, Action accion) { programadas.Add(new KeyValuePair<double, Action>(Time.tiempo + Math.Max(segundos, PASO), accion)); }

		#endregion

		#region Mensajes

		static Dictionary<string, MethodInfo[]> cacheMetodos = new Dictionary<string, MethodInfo[]>();

		internal static MethodInfo[] Metodos(Type tipo, string nombre)
		{
			string clave = tipo.FullName + "::" + nombre;
			MethodInfo[] metodos;
			if (!cacheMetodos.TryGetValue(clave, out metodos))
			{
				List<MethodInfo> lista = new List<MethodInfo>();
				for (Type t = tipo; t != null && t != typeof(object); t = t.BaseType)
				{
					lista.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == nombre));
				}
				metodos = lista.ToArray();
				cacheMetodos[clave] = metodos;
			}
			return metodos;
		}

		static void Llamar(Component c, string metodo)
		{
			MethodInfo m = Metodos(c.GetType(), metodo).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return;
			object r = Invocar(m, c, new object[0]);
			if (metodo == "Start" && r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
		}

		internal static object Invocar(MethodInfo m, object destino, object[] argumentos)
		{
			try { return m.Invoke(destino, argumentos); }
			catch (TargetInvocationException e) { Reportar(e.InnerException); }
			catch (Exception e) { Reportar(e); }
			return null;
		}

		internal static void Reportar(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static void Proteger(Action a)
		{
			try { a(); }
			catch (Exception e) { Reportar(e); }
		}

		internal static bool EnviarMensaje(GameObject go, string metodo, object valor, bool conValor, SendMessageOptions opciones, Component solo = null)
		{
			bool recibido = false;
			if (!go.destruido && go.activeInHierarchy)
			{
				foreach (Component c in go.componentes.ToList())
				{
					// Components whose enabled flag is false are skipped here. Unity's SendMessage
					// still calls methods on disabled scripts and skips only inactive objects.
					if (c.destruido || !c.Habilitado || (solo != null && c != solo)) continue;
					MethodInfo[] metodos = Metodos(c.GetType(), metodo);
					MethodInfo m = null;
					if (conValor) m = metodos.FirstOrDefault(x => x.GetParameters().Length == 1 && Acepta(x.GetParameters()[0].ParameterType, valor));
					if (m != null) Invocar(m, c, new object[] { valor });
					else
					{
						m = metodos.FirstOrDefault(x => x.GetParameters().Length == 0);
						if (m != null) Invocar(m, c, new object[0]);
					}
					recibido |= m != null;
				}
			}
			if (!recibido && opciones == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + metodo + " has no receiver!");
			}
			return recibido;
		}

		internal static void DifundirMensaje(GameObject go, string metodo, object valor, bool conValor, SendMessageOptions opciones)
		{
			bool recibido = false;
			foreach (GameObject g in Descendientes(go))
			{
				if (g.activeInHierarchy) recibido |= EnviarMensaje(g, metodo, valor, conValor, SendMessageOptions.DontRequireReceiver);
			}
			if (!recibido && opciones == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + metodo + " has no receiver!");
			}
		}

		internal static bool Acepta(Type tipo, object valor)
		{
			if (valor == null) return !tipo.IsValueType;
			return tipo.IsInstanceOfType(valor);
		}

		#endregion

		#region Destruccion

		internal static void Destruir(Object o)
		{
			if (!Object.EsNulo(o) && !pendientesDeDestruir.Contains(o)) pendientesDeDestruir.Add(o);
		}

		static void DestruirPendientes()
		{
			while (pendientesDeDestruir.Count > 0)
			{
				List<Object> lista = pendientesDeDestruir;
				pendientesDeDestruir = new List<Object>();
				foreach (Object o in lista) DestruirAhora(o);
			}
		}

		static void DestruirAhora(Object o)
		{
			if (o.destruido) return;
			if (o is GameObject)
			{
				GameObject go = (GameObject)o;
				List<GameObject> todos = Descendientes(go);
				foreach (GameObject g in todos)
				{
					foreach (Component c in g.componentes.ToList()) DestruirComponente(c);
				}
				foreach (GameObject g in todos)
				{
					g.destruido = true;
					objetos.Remove(g);
					prefabs.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.hijos.Remove(go.transform);
			}
			else if (o is Component)
			{
				DestruirComponente((Component)o);
				((Component)o).gameObject.componentes.Remove((Component)o);
			}
			else o.destruido = true;
		}

		static void DestruirComponente(Component c)
		{
			if (c.destruido) return;
			if (c.habilitadoEfectivo)
			{
				c.habilitadoEfectivo = false;
				Llamar(c, "OnDisable");
			}
			if (c.despierto) Llamar(c, "OnDestroy");
			c.destruido = true;
			if (c is MonoBehaviour)
			{
				((MonoBehaviour)c).corrutinas.Clear();
				((MonoBehaviour)c).invocaciones.Clear();
			}
		}

		#endregion

		#region Escenas

		internal static void PedirEscena(string nombre) { escenaPendiente = nombre; }

		internal static string NombreEscena(int indice) { return indice >= 0 && indice < ordenEscenas.Count ? ordenEscenas[indice] : null; }

		/// <summary>Loads a scene now: the scene objects not kept by DontDestroyOnLoad go, and the scene's builder runs.</summary>
		public static void CargarEscena(string nombre, bool avisar = false)
		{
			Action constructor;
			if (!escenas.TryGetValue(nombre, out constructor))
			{
				Debug.LogError("Level '" + nombre + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject raiz in Raices())
			{
				if (!raiz.persistente) DestruirAhora(raiz);
			}
			// Prefabs made by CrearPrefab are destroyed along with the scene, unlike Unity's
			// prefab assets, which outlive a load. BuscarPrefab finds them again only if the new
			// scene's builder recreates them.
			foreach (GameObject p in prefabs.ToList()) DestruirAhora(p);
			Application.nombreEscena = nombre;
			Application.indiceEscena = ordenEscenas.IndexOf(nombre);
			construyendo = true;
			try { constructor(); }
			finally { construyendo = false; }
			foreach (GameObject raiz in Raices()) Refrescar(raiz);
			if (!avisar) return;
			foreach (GameObject go in ObjetosActivos())
			{
				EnviarMensaje(go, "OnLevelWasLoaded", Application.indiceEscena, true, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>Empties the world: every object, the prefs and the stand-ins' state (for tests).</summary>
		public static void Reiniciar()
		{
			foreach (GameObject g in objetos.Concat(prefabs).ToList())
			{
				g.destruido = true;
				foreach (Component c in g.componentes) c.destruido = true;
			}
			objetos.Clear();
			prefabs.Clear();
			pendientesDeDestruir.Clear();
			programadas.Clear();
			escenaPendiente = null;
			Application.nombreEscena = string.Empty;
			Application.indiceEscena = -1;
			Application.ManejadorExternalCall = null;
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1f;
			Input.Limpiar();
			AudioListener.pause = false;
			if (AlReiniciar != null) AlReiniciar();
		}

		#endregion

		#region Clonacion

		internal static Object Clonar(Object original, Vector3? posicion, Quaternion? rotacion)
		{
			GameObject fuente = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> mapa = new Dictionary<object, object>();
			bool previo = construyendo;
			construyendo = true;
			GameObject raiz;
			try
			{
				raiz = CopiarJerarquia(fuente, null, mapa);
				foreach (KeyValuePair<object, object> par in mapa.ToList())
				{
					if (par.Key is Component && !(par.Key is Transform)) CopiarCampos(par.Key, par.Value, mapa);
				}
				raiz.name = fuente.name + "(Clone)";
				raiz.transform.position = posicion ?? fuente.transform.position;
				raiz.transform.rotation = rotacion ?? fuente.transform.rotation;
			}
			finally { construyendo = previo; }
			Refrescar(raiz);
			return (Object)mapa[original];
		}

		static GameObject CopiarJerarquia(GameObject fuente, Transform padre, Dictionary<object, object> mapa)
		{
			GameObject copia = new GameObject(fuente.name);
			copia.tag = fuente.tag;
			copia.layer = fuente.layer;
			copia.activo = fuente.activo;
			if (padre != null) copia.transform.parent = padre;
			copia.transform.localPosition = fuente.transform.localPosition;
			copia.transform.localRotation = fuente.transform.localRotation;
			copia.transform.localScale = fuente.transform.localScale;
			mapa[fuente] = copia;
			mapa[fuente.transform] = copia.transform;
			foreach (Component c in fuente.componentes)
			{
				if (c is Transform || c.destruido) continue;
				Component nuevo = (Component)Activator.CreateInstance(c.GetType(), true);
				nuevo.gameObjectInterno = copia;
				if (c is Behaviour) ((Behaviour)nuevo).enabled = ((Behaviour)c).enabled;
				copia.componentes.Add(nuevo);
				mapa[c] = nuevo;
			}
			foreach (Transform h in fuente.transform.hijos.ToList()) CopiarJerarquia(h.gameObject, copia.transform, mapa);
			return copia;
		}

		static bool EsBaseDelMotor(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object) || t.FullName == "uLink.MonoBehaviour";
		}

		static void CopiarCampos(object fuente, object destino, Dictionary<object, object> mapa)
		{
			for (Type t = fuente.GetType(); t != null && !EsBaseDelMotor(t); t = t.BaseType)
			{
				// Public and private fields are copied alike unless marked NonSerialized, whereas
				// Unity's Instantiate copies only serialized fields (public or SerializeField) and
				// leaves the others at their defaults.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					bool copiar;
					object valor = CopiarValor(f.GetValue(fuente), mapa, out copiar);
					if (copiar) f.SetValue(destino, valor);
				}
			}
		}

		static object CopiarValor(object valor, Dictionary<object, object> mapa, out bool copiar)
		{
			copiar = true;
			if (valor == null || valor is string || valor.GetType().IsValueType) return valor;
			if (valor is Object)
			{
				object copia;
				return mapa.TryGetValue(valor, out copia) ? copia : valor;
			}
			Type tipo = valor.GetType();
			if (valor is Array)
			{
				Array fuente = (Array)valor;
				Array nuevo = Array.CreateInstance(tipo.GetElementType(), fuente.Length);
				for (int i = 0; i < fuente.Length; i++)
				{
					bool c;
					object v = CopiarValor(fuente.GetValue(i), mapa, out c);
					nuevo.SetValue(c ? v : fuente.GetValue(i), i);
				}
				return nuevo;
			}
			if (tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nueva = (IList)Activator.CreateInstance(tipo);
				foreach (object e in (IList)valor)
				{
					bool c;
					object v = CopiarValor(e, mapa, out c);
					nueva.Add(c ? v : e);
				}
				return nueva;
			}
			if (tipo.IsSerializable && !typeof(Delegate).IsAssignableFrom(tipo) && (tipo.Namespace == null || !tipo.Namespace.StartsWith("System")))
			{
				object nuevo = Activator.CreateInstance(tipo, true);
				CopiarCampos(valor, nuevo, mapa);
				return nuevo;
			}
			copiar = false;
			return null;
		}

		#endregion
	}
}
