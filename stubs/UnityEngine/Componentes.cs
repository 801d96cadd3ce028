// Stand-in for UnityEngine's components and assets: Camera, Physics (queries against box colliders, no dynamics), Renderer, Material, Audio, Animator, GUIText.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		/// <summary>
		/// Uses a fixed 60 degree vertical field of view, and both conversions ignore rect and
		/// orthographicSize, which Unity's camera takes into account.
		/// </summary>
		float Focal { get { return Screen.height / 2f / (float)Math.Tan(Math.PI / 6.0); } }

		public Ray ScreenPointToRay(Vector3 punto)
		{
			Vector3 local = new Vector3(punto.x - Screen.width / 2f, punto.y - Screen.height / 2f, Focal);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 punto)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (punto - transform.position);
			if (Math.Abs(local.z) < 1e-5f) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			return new Vector3(Screen.width / 2f + local.x * Focal / local.z, Screen.height / 2f + local.y * Focal / local.z, local.z);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origen, Vector3 direccion) { origin = origen; direction = direccion.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>
	/// Queries against the enabled box colliders of active objects; nothing moves, falls or collides by itself.
	/// </summary>
	public static class Physics
	{
		const int CAPA_IGNORAR_RAYOS = 2;

		public static bool Raycast(Vector3 origen, Vector3 direccion, out RaycastHit impacto, float distancia, int mascara)
		{
			return Raycast(new Ray(origen, direccion), out impacto, distancia, mascara);
		}

		/// <summary>The nearest hit within the distance.</summary>
		public static bool Raycast(Ray rayo, out RaycastHit impacto, float distancia, int mascara)
		{
			RaycastHit[] impactos = RaycastAll(rayo, distancia, mascara);
			impacto = impactos.Length > 0 ? impactos[0] : new RaycastHit();
			return impactos.Length > 0;
		}

		/// <summary>Every hit within the distance, the nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray rayo, float distancia, int mascara)
		{
			List<KeyValuePair<float, BoxCollider>> cortes = new List<KeyValuePair<float, BoxCollider>>();
			foreach (BoxCollider caja in Cajas(mascara))
			{
				float t;
				if (Cortar(caja, rayo, out t) && t <= distancia) cortes.Add(new KeyValuePair<float, BoxCollider>(t, caja));
			}
			return cortes.OrderBy(c => c.Key).Select(c => new RaycastHit { point = rayo.origin + rayo.direction * c.Key, collider = c.Value }).ToArray();
		}

		/// <summary>Whether the sphere overlaps a box on any layer but "Ignore Raycast".</summary>
		public static bool CheckSphere(Vector3 posicion, float radio)
		{
			foreach (BoxCollider caja in Cajas(~(1 << CAPA_IGNORAR_RAYOS)))
			{
				Vector3 local = caja.transform.InverseTransformPoint(posicion) - caja.center;
				Vector3 mitad = caja.size / 2f;
				Vector3 cercano = new Vector3(Mathf.Clamp(local.x, -mitad.x, mitad.x), Mathf.Clamp(local.y, -mitad.y, mitad.y), Mathf.Clamp(local.z, -mitad.z, mitad.z));
				if (Vector3.Distance(caja.transform.TransformPoint(cercano + caja.center), posicion) <= radio) return true;
			}
			return false;
		}

		static IEnumerable<BoxCollider> Cajas(int mascara)
		{
			// Only BoxCollider components are queried, so a CharacterController is never hit here,
			// unlike Unity, where it acts as a capsule collider for physics queries.
			return Motor.ObjetosActivos().Where(g => (mascara & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<BoxCollider>()).Where(c => c.enabled);
		}

		/// <summary>
		/// Where the ray enters the box, in the box's local space (slabs); a ray that starts inside does not hit it.
		/// </summary>
		static bool Cortar(BoxCollider caja, Ray rayo, out float entrada)
		{
			Transform t = caja.transform;
			Vector3 o = t.InverseTransformPoint(rayo.origin) - caja.center;
			Vector3 d = Quaternion.Inverse(t.rotation) * rayo.direction;
			float[] origen = { o.x, o.y, o.z };
			float[] direccion = { d.x / t.localScale.x, d.y / t.localScale.y, d.z / t.localScale.z };
			float[] mitad = { caja.size.x / 2f, caja.size.y / 2f, caja.size.z / 2f };
			entrada = float.NegativeInfinity;
			float salida = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direccion[i]) < 1e-8f)
				{
					if (Math.Abs(origen[i]) > mitad[i]) return false;
					continue;
				}
				float t1 = (-mitad[i] - origen[i]) / direccion[i];
				float t2 = (mitad[i] - origen[i]) / direccion[i];
				entrada = Math.Max(entrada, Math.Min(t1, t2));
				salida = Math.Min(salida, Math.Max(t1, t2));
			}
			return entrada <= salida && entrada >= 0f;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 centro, float radio) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A box in its object's local space: its position, rotation and scale apply.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];

		/// <summary>
		/// The getter returns materials[0] itself, while Unity's material getter gives a copy for
		/// that renderer, so changes made through it here reach every renderer sharing that
		/// material.
		/// </summary>
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set
			{
				if (materials.Length == 0) materials = new Material[1];
				materials[0] = value;
			}
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void Play() { Debug.Log("Audio: " + name + " suena"); }
		public void PlayOneShot(AudioClip sonido) { Debug.Log("Audio: " + name + " suena " + (sonido != null ? sonido.name : string.Empty)); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public struct AnimatorStateInfo
	{
		internal string estado;
		public bool IsName(string nombre) { return estado == nombre; }
	}

	/// <summary>Remembers what it is told; plays nothing.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string estadoActual = string.Empty;
		public List<string> disparadores = new List<string>();
		public Dictionary<string, int> enteros = new Dictionary<string, int>();
		public Dictionary<string, float> reales = new Dictionary<string, float>();

		public void SetTrigger(string nombre) { disparadores.Add(nombre); }
		public void SetInteger(string nombre, int valor) { enteros[nombre] = valor; }
		public void SetFloat(string nombre, float valor) { reales[nombre] = valor; }
		/// <summary>
		/// The layer argument is ignored, and the state is whatever estadoActual holds. No trigger
		/// or parameter ever changes it, unlike Unity's state machine.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int capa) { return new AnimatorStateInfo { estado = estadoActual }; }
	}

	public class CharacterController : Collider
	{
		public Vector3 velocity;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}
}
