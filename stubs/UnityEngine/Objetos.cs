// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string nombre = string.Empty;
		internal bool destruido;

		public virtual string name { get { return nombre; } set { nombre = value; } }

		internal static bool EsNulo(Object o) { return ReferenceEquals(o, null) || o.destruido; }

		public static implicit operator bool(Object o) { return !EsNulo(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (EsNulo(a) || EsNulo(b)) return EsNulo(a) && EsNulo(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Motor.Destruir(o); }
		/// <summary>
		/// Unity keeps only root objects across scene loads and warns when given a child; this stub
		/// instead walks up and marks the child's root as persistent.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.persistente = true;
		}

		public static Object Instantiate(Object original) { return Motor.Clonar(original, null, null); }
		public static Object Instantiate(Object original, Vector3 posicion, Quaternion rotacion) { return Motor.Clonar(original, posicion, rotacion); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Motor.ObjetosActivos().SelectMany(g => g.componentes).Where(c => !c.destruido).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> componentes = new List<Component>();
		internal bool activo = true;
		internal bool prefab;
		internal bool persistente;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string nombre)
		{
			name = nombre;
			componentes.Add(new Transform { gameObjectInterno = this });
			Motor.Registrar(this);
		}

		public Transform transform { get { return (Transform)componentes[0]; } }
		public bool activeSelf { get { return activo; } }
		public bool activeInHierarchy
		{
			get { return activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool valor)
		{
			if (activo == valor) return;
			activo = valor;
			Motor.Refrescar(this);
		}

		public T GetComponent<T>() { return componentes.Where(c => !c.destruido).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string tipo) { return componentes.FirstOrDefault(c => !c.destruido && c.GetType().Name == tipo); }
		public T[] GetComponents<T>() { return componentes.Where(c => !c.destruido).OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>()
		{
			return Motor.Descendientes(this).Where(g => g.activeInHierarchy).SelectMany(g => g.componentes).Where(c => !c.destruido).OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObjectInterno = this;
			componentes.Add(c);
			Motor.Refrescar(this);
			return c;
		}

		public void SendMessage(string metodo) { Motor.EnviarMensaje(this, metodo, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string metodo, object valor) { Motor.EnviarMensaje(this, metodo, valor, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string metodo, SendMessageOptions opciones) { Motor.EnviarMensaje(this, metodo, null, false, opciones); }
		public void SendMessage(string metodo, object valor, SendMessageOptions opciones) { Motor.EnviarMensaje(this, metodo, valor, true, opciones); }
		public void BroadcastMessage(string metodo, object valor, SendMessageOptions opciones) { Motor.DifundirMensaje(this, metodo, valor, true, opciones); }

		/// <summary>
		/// Unity's GameObject.Find also accepts a path such as "a/b" through the hierarchy; here
		/// the whole name is compared against every active object.
		/// </summary>
		public static GameObject Find(string nombre) { return Motor.ObjetosActivos().FirstOrDefault(g => g.name == nombre); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws; any string is
		/// matched against the tag field.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string etiqueta) { return Motor.ObjetosActivos().FirstOrDefault(g => g.tag == etiqueta); }
		public static GameObject[] FindGameObjectsWithTag(string etiqueta) { return Motor.ObjetosActivos().Where(g => g.tag == etiqueta).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject gameObjectInterno;
		internal bool despierto;
		internal bool habilitadoEfectivo;
		internal bool iniciado;

		public GameObject gameObject { get { return gameObjectInterno; } }
		public Transform transform { get { return gameObjectInterno.transform; } }
		public string tag { get { return gameObjectInterno.tag; } set { gameObjectInterno.tag = value; } }
		public override string name { get { return gameObjectInterno.name; } set { gameObjectInterno.name = value; } }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() { return gameObjectInterno.GetComponent<T>(); }
		public Component GetComponent(string tipo) { return gameObjectInterno.GetComponent(tipo); }

		public void SendMessage(string metodo) { gameObjectInterno.SendMessage(metodo); }
		public void SendMessage(string metodo, object valor) { gameObjectInterno.SendMessage(metodo, valor); }
		public void SendMessage(string metodo, SendMessageOptions opciones) { gameObjectInterno.SendMessage(metodo, opciones); }
		public void SendMessage(string metodo, object valor, SendMessageOptions opciones) { gameObjectInterno.SendMessage(metodo, valor, opciones); }
		public void BroadcastMessage(string metodo, object valor, SendMessageOptions opciones) { gameObjectInterno.BroadcastMessage(metodo, valor, opciones); }

		internal virtual bool Habilitado { get { return true; } }
	}

	public class Behaviour : Component
	{
		bool habilitado = true;

		public bool enabled
		{
			get { return habilitado; }
			set
			{
				if (habilitado == value) return;
				habilitado = value;
				if (gameObjectInterno != null) Motor.Refrescar(gameObjectInterno);
			}
		}

		internal override bool Habilitado { get { return habilitado; } }
	}

	public class Coroutine
	{
		internal IEnumerator rutina;
		internal object espera;
		internal float inicioEspera;
		internal int ultimoFrame;
		internal bool terminada;
	}

	internal class Invocacion
	{
		internal string metodo;
		internal float momento;
		internal float repetir;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> corrutinas = new List<Coroutine>();
		internal List<Invocacion> invocaciones = new List<Invocacion>();

		public Coroutine StartCoroutine(IEnumerator rutina)
		{
			Coroutine c = new Coroutine { rutina = rutina };
			corrutinas.Add(c);
			Motor.AvanzarCorrutina(this, c);
			return c;
		}

		public void StopAllCoroutines() { corrutinas.Clear(); }

		public void Invoke(string metodo, float tiempo)
		{
			invocaciones.Add(new Invocacion { metodo = metodo, momento = Time.time + tiempo, repetir = -1f });
		}

		public void InvokeRepeating(string metodo, float tiempo, float repetir)
		{
			invocaciones.Add(new Invocacion { metodo = metodo, momento = Time.time + tiempo, repetir = repetir });
		}

		public void CancelInvoke() { invocaciones.Clear(); }
		public void CancelInvoke(string metodo) { invocaciones.RemoveAll(i => i.metodo == metodo); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform padre;
		internal List<Transform> hijos = new List<Transform>();
		Vector3 posicionLocal = Vector3.zero;
		Quaternion rotacionLocal = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition { get { return posicionLocal; } set { posicionLocal = value; } }
		public Quaternion localRotation { get { return rotacionLocal; } set { rotacionLocal = value; } }

		public Vector3 position
		{
			get { return padre == null ? posicionLocal : padre.TransformPoint(posicionLocal); }
			set { posicionLocal = padre == null ? value : padre.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return padre == null ? rotacionLocal : padre.rotation * rotacionLocal; }
			set { rotacionLocal = padre == null ? value : Quaternion.Inverse(padre.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(localScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		internal Transform root { get { return padre == null ? this : padre.root; } }

		public Transform parent
		{
			get { return padre; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (padre != null) padre.hijos.Remove(this);
				padre = value;
				if (padre != null)
				{
					padre.hijos.Add(this);
					if (padre.gameObject.prefab) Motor.HacerPrefab(gameObject);
				}
				position = p;
				rotation = r;
				Motor.Refrescar(gameObject);
			}
		}

		/// <summary>
		/// Only direct children are matched, by whole name; Unity's lookup also follows
		/// slash-separated paths down to deeper descendants.
		/// </summary>
		public Transform FindChild(string nombre) { return hijos.FirstOrDefault(h => !h.destruido && h.gameObject.name == nombre); }

		public IEnumerator GetEnumerator() { return hijos.ToList().GetEnumerator(); }
	}
}
