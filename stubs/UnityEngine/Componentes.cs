// Stand-in for UnityEngine's components and assets: Camera, Physics (no colliders simulated), Renderer, Material, Audio, Animator, GUIText.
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

	/// <summary>No colliders are simulated: nothing is ever hit.</summary>
	public static class Physics
	{
		public static bool Raycast(Vector3 origen, Vector3 direccion, out RaycastHit impacto, float distancia, int mascara) { impacto = new RaycastHit(); return false; }
		public static bool Raycast(Ray rayo, out RaycastHit impacto, float distancia, int mascara) { impacto = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray rayo, float distancia, int mascara) { return new RaycastHit[0]; }
		public static bool CheckSphere(Vector3 posicion, float radio) { return false; }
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

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];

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
