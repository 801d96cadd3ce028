using UnityEngine;

/// <summary>
/// Los constructores de escena del reproductor: crean los objetos que cada escena tiene, con sus
/// componentes y los valores del inspector que lee src/. El arte es un marcador vacio.
/// </summary>
public static partial class Escenas
{
	/// <summary>Credenciales del cliente, las mismas del archivo de datos de ServidorAPI.</summary>
	public const string NOMBRE_CLIENTE = "construarte";
	public const string SECRETO_CLIENTE = "secreto-del-cliente";

	public static void Registrar()
	{
		Motor.RegistrarEscena("Inicio", Inicio);
		Motor.RegistrarEscena("Tutorial", Tutorial);
		Motor.RegistrarEscena("Tuturial", Tutorial);
		Motor.RegistrarEscena("EditorAvatar", EditorAvatar);
		Motor.RegistrarEscena("EscenarioJugadorConstruir", EscenarioJugadorConstruir);
		Motor.RegistrarEscena("CarreraRunning", CarreraRunning);
		Motor.RegistrarEscena("TerceraPersonaCliente", TerceraPersonaCliente);
		Motor.RegistrarEscena("TerceraPersonaServidor", TerceraPersonaServidor);
		Motor.RegistrarEscena("PruebaAPI", PruebaAPI);
		Motor.RegistrarEscena("Construccion", Construccion);
		Motor.RegistrarEscena("Construccion2", Construccion2);
		Motor.RegistrarEscena("Construccion3", Construccion3);
	}

	#region Ayudas

	static GameObject Objeto(string nombre, GameObject padre = null, string etiqueta = null)
	{
		GameObject go = new GameObject(nombre);
		if (padre != null) go.transform.parent = padre.transform;
		if (etiqueta != null) go.tag = etiqueta;
		return go;
	}

	static GameObject Inactivo(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static UILabel Etiqueta(string nombre, GameObject padre = null, string texto = "")
	{
		UILabel label = Objeto(nombre, padre).AddComponent<UILabel>();
		label.text = texto;
		return label;
	}

	/// <summary>Un boton de NGUI que lanza una notificacion al tocarlo.</summary>
	static NotificacionEnClick Boton(string nombre, string notificacion, GameObject padre = null, string parametro = null, string valor = null)
	{
		NotificacionEnClick boton = Objeto(nombre, padre).AddComponent<NotificacionEnClick>();
		boton.notificacion = notificacion;
		boton.parametros = parametro == null ? new NotificacionEnClick.ParametrosNotificacion[0] :
			new[] { new NotificacionEnClick.ParametrosNotificacion { nombreParametro = parametro, valorParametro = valor } };
		return boton;
	}

	/// <summary>El objeto de comunicacion con la API, con las credenciales del cliente.</summary>
	static ConectorAPI Comunicacion()
	{
		GameObject go = Objeto("Comunicacion", null, "comunicacion");
		go.AddComponent<ServiciosMMO>();
		ConectorAPI conector = go.AddComponent<ConectorAPI>();
		conector.nombreCliente = NOMBRE_CLIENTE;
		conector.secretoCliente = SECRETO_CLIENTE;
		conector.usuario = "prueba";
		conector.password = "prueba";
		return conector;
	}

	static Camera Camara(string nombre, Vector3 posicion, Vector3 angulos)
	{
		GameObject go = Objeto(nombre, null, "MainCamera");
		go.transform.position = posicion;
		go.transform.rotation = Quaternion.Euler(angulos);
		return go.AddComponent<Camera>();
	}

	static Material[] Materiales(int cantidad)
	{
		Material[] materiales = new Material[cantidad];
		for (int i = 0; i < cantidad; i++) materiales[i] = new Material { name = "Material" + i };
		return materiales;
	}

	/// <summary>
	/// Un bloque: Bloque, AlternarMaterial con materiales vacios y seis puntos de snap a una unidad del centro.
	/// Un bloque colocado lleva su caja de colision dos niveles bajo la raiz, en la capa 10, donde la buscan
	/// los constructores; una vista previa ninguna.
	/// </summary>
	static GameObject PrefabBloque(string nombre, bool colocado)
	{
		GameObject bloque = Motor.CrearPrefab(nombre);
		bloque.layer = 10;
		bloque.AddComponent<Bloque>();
		Renderer renderer = bloque.AddComponent<Renderer>();
		AlternarMaterial alternar = bloque.AddComponent<AlternarMaterial>();
		alternar.materialesDisponibles = Materiales(3);
		alternar.rendererObjeto = renderer;
		string[] nombres = { "snapUp", "snapDown", "snapLeft", "snapRight", "snapForward", "snapBackward" };
		Vector3[] direcciones = { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
		Transform[] puntos = new Transform[nombres.Length];
		for (int i = 0; i < nombres.Length; i++)
		{
			puntos[i] = Objeto(nombres[i], bloque, "PuntoSnap").transform;
			puntos[i].localPosition = direcciones[i];
		}
		bloque.GetComponent<Bloque>().puntosDeSnap = puntos;
		if (colocado) Caja(Objeto("Colision", Objeto("Modelo", bloque)), Vector3.zero, new Vector3(2, 2, 2), 10);
		return bloque;
	}

	/// <summary>El suelo: una caja ancha y plana con la cara de arriba en y = 0, en la capa 8, dos niveles bajo su raiz.</summary>
	static void Suelo()
	{
		Caja(Objeto("Suelo", Objeto("Terreno", Objeto("Escenario"))), new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), 8);
	}

	static void Caja(GameObject go, Vector3 centro, Vector3 tamano, int capa)
	{
		go.layer = capa;
		BoxCollider caja = go.AddComponent<BoxCollider>();
		caja.center = centro;
		caja.size = tamano;
	}

	static GameObject Jugador(Vector3 posicion)
	{
		GameObject jugador = Objeto("Jugador", null, "Player");
		jugador.transform.position = posicion;
		jugador.AddComponent<Collider>();
		return jugador;
	}

	#endregion
}
