/*
 * Builds the player's construction scene: a player with five avatar models, the ground, an angled
 * build camera with a minimap viewport, the block builder with its catalog blocks, icons and
 * build-mode buttons, the shop and inventory, and two exits to other scenes. Block ids and prefab
 * names come from two parallel arrays, so one loop produces the builder entry, the clickable icon
 * and the icon mapping for each block. The submenu, build interface and exit objects are tied to
 * notification names through one ActivarEnNotificacion list. The block loader is left inactive and
 * listed under the tutorial states.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// El escenario del jugador: construccion de bloques guardados en la API, la tienda y el inventario en pantalla,
/// y los botones a la carrera y al mundo social.
/// </summary>
public static partial class Escenas
{
	/// <summary>Los bloques del catalogo de la API: id y nombre del prefab.</summary>
	static readonly int[] IDS_BLOQUES = { 1, 2, 3 };
	/// <summary>
	/// Parallel to IDS_BLOQUES by index. Both arrays must keep the same length, because the loop
	/// below runs over IDS_BLOQUES and indexes this array with the same i.
	/// </summary>
	static readonly string[] NOMBRES_BLOQUES = { "Bloque", "Casa", "Cohete" };

	static void EscenarioJugadorConstruir()
	{
		Comunicacion();

		GameObject jugador = Jugador(Vector3.zero);
		jugador.AddComponent<CargarConfiguracionAvatar>().avatares = ModelosAvatar(jugador);
		Suelo();

		Camera camara = Camara("CamaraConstruccion", new Vector3(0, 15, -10), new Vector3(50, 0, 0));
		CamaraConstruccion camaraConstruccion = camara.gameObject.AddComponent<CamaraConstruccion>();
		// 1 << 8 is 256, the mask bit for layer 8, which is the layer Suelo gives the ground
		// collider.
		camaraConstruccion.suelo = 1 << 8;
		Objeto("PinchZoom", null, "pinchZoom").AddComponent<PinchZoom>();
		GameObject minimapa = Objeto("CamaraMinimapa");
		// The minimap camera is tied to the build camera through UIViewport and framed by corners
		// at (-5, 0, 5) and (5, 0, -5).
		UIViewport vista = minimapa.AddComponent<Camera>().gameObject.AddComponent<UIViewport>();
		vista.sourceCamera = camara;
		vista.topLeft = Objeto("EsquinaSuperior").transform;
		vista.topLeft.position = new Vector3(-5, 0, 5);
		vista.bottomRight = Objeto("EsquinaInferior").transform;
		vista.bottomRight.position = new Vector3(5, 0, -5);

		GameObject go = Objeto("Construccion");
		go.AddComponent<AudioSource>();
		Construccion4 construccion = go.AddComponent<Construccion4>();
		construccion.camaraReferencia = camara;
		construccion.jugador = jugador.transform;
		List<Construccion4.BloqueConstruccion> bloques = new List<Construccion4.BloqueConstruccion>();
		List<ConstruccionGUI4.MapaIconosMenuConstruir> iconos = new List<ConstruccionGUI4.MapaIconosMenuConstruir>();
		// For i = 1 this adds block id 2 with prefab Casa and preview CasaSeleccionado. It also
		// adds an icon IconoCasa whose click sends Construccion.ClickEnItem with idItem "2", with
		// the id passed as a string.
		for (int i = 0; i < IDS_BLOQUES.Length; i++)
		{
			bloques.Add(new Construccion4.BloqueConstruccion { idItem = IDS_BLOQUES[i], prefab = PrefabBloque(NOMBRES_BLOQUES[i], true), prefabSeleccionado = PrefabBloque(NOMBRES_BLOQUES[i] + "Seleccionado", false) });
			GameObject icono = Motor.CrearPrefab("Icono" + NOMBRES_BLOQUES[i]);
			NotificacionEnClick clic = icono.AddComponent<NotificacionEnClick>();
			clic.notificacion = "Construccion.ClickEnItem";
			clic.parametros = new[] { new NotificacionEnClick.ParametrosNotificacion { nombreParametro = "idItem", valorParametro = "" + IDS_BLOQUES[i] } };
			Etiqueta("Conteo", icono);
			iconos.Add(new ConstruccionGUI4.MapaIconosMenuConstruir { prefab = icono, idAsset = IDS_BLOQUES[i] });
		}
		construccion.bloques = bloques.ToArray();

		GameObject menu = Objeto("MenuBloques");
		List<Transform> huecos = new List<Transform>();
		// Four placeholder slots are created, one more than there are block icons.
		for (int i = 0; i < 4; i++) huecos.Add(Objeto("Hueco" + i, menu).transform);
		GameObject interfaz = Inactivo(Objeto("InterfazConstruccion"));
		// Each action becomes a button under the hidden interface that sends
		// Construccion.ModoConstruir plus the action name, for example
		// Construccion.ModoConstruir.Aceptar.
		foreach (string accion in new[] { "Aceptar", "Mover", "Eliminar", "GiroDerecha", "GiroIzquierda", "GiroArriba", "GiroAbajo" })
		{
			Boton(accion, "Construccion.ModoConstruir." + accion, interfaz);
		}
		ConstruccionGUI4 gui = go.AddComponent<ConstruccionGUI4>();
		gui.interfazConstruccion = interfaz;
		gui.placeholders = huecos.ToArray();
		gui.listaPrefabs = iconos.ToArray();
		// The camera is given the builder and its GUI only after both exist.
		camaraConstruccion.construccion = construccion;
		camaraConstruccion.guiConstruccion = gui;

		Boton("Construir", "Construccion.ClickEnConstruccion");
		Boton("Volver", "Construccion.ModoConstruir.Volver");
		Boton("GirarCamaraDerecha", "Construccion.GirarCamaraDerecha");
		Boton("GirarCamaraIzquierda", "Construccion.GirarCamaraIzquierda");

		GameObject submenu = Objeto("SubmenuBloque");
		ActivarSubmenuBloque activarSubmenu = submenu.AddComponent<ActivarSubmenuBloque>();
		activarSubmenu.construccion = construccion;
		activarSubmenu.interfazConstruccion = interfaz;

		CargarPosicionYRotacion cargarPosicion = Objeto("CargarPosicion").AddComponent<CargarPosicionYRotacion>();
		cargarPosicion.jugador = jugador.transform;
		cargarPosicion.camaraJugador = camara.transform;
		// The scene names passed here must match names registered in Registrar: CarreraRunning and
		// TerceraPersonaCliente.
		GameObject irACarrera = SalidaDeEscena("IrACarrera", "CarreraRunning", jugador, camara);
		GameObject irAlMundo = SalidaDeEscena("IrAlMundoSocial", "TerceraPersonaCliente", jugador, camara);
		Objeto("BotonJugar").AddComponent<BotonJugar>();
		Objeto("BotonSocial").AddComponent<BotonSocial>();

		// Entering the block submenu activates it, and leaving it deactivates the build interface.
		// The play and social buttons each activate the matching hidden exit object.
		Objeto("Avisos").AddComponent<ActivarEnNotificacion>().objetosActivables = new[]
		{
			new ActivarEnNotificacion.ObjetosYNotificacion { gameobjects = new[] { submenu }, notificacion = "Construccion.EnSubmenuBloque", activar = true, correrEnEstado = true },
			new ActivarEnNotificacion.ObjetosYNotificacion { gameobjects = new[] { interfaz }, notificacion = "Construccion.SaleDeSubmenuBloque", activar = false },
			new ActivarEnNotificacion.ObjetosYNotificacion { gameobjects = new[] { irACarrera }, notificacion = "Construccion.BotonJugar", activar = true, correrEnEstado = true },
			new ActivarEnNotificacion.ObjetosYNotificacion { gameobjects = new[] { irAlMundo }, notificacion = "Construccion.BotonSocial", activar = true, correrEnEstado = true }
		};

		GameObject tienda = Objeto("Tienda", null, "Shop");
		global::Tienda tiendaIMGUI = tienda.AddComponent<global::Tienda>();
		tiendaIMGUI.enabled = false;
		tiendaIMGUI.items = new List<global::Tienda.ItemTienda>();
		tiendaIMGUI.todosLosItems = new List<global::Tienda.ItemTienda>
		{
			// The shop entries reuse block ids 1 to 3 and the same names; Cohete has zero stock.
			new global::Tienda.ItemTienda { id = 1, nombre = "Bloque", precio = 100, enStock = 50 },
			new global::Tienda.ItemTienda { id = 2, nombre = "Casa", precio = 500, enStock = 5 },
			new global::Tienda.ItemTienda { id = 3, nombre = "Cohete", precio = 300, enStock = 0 }
		};
		tienda.AddComponent<ActivadorTienda>();
		Objeto("PruebaTienda").AddComponent<PruebaTienda>();
		GameObject inventario = Objeto("Inventario");
		inventario.AddComponent<Inventario>().items = new List<Inventario.ItemJugador>();
		inventario.AddComponent<ActivadorInventario>();
		Objeto("PruebaCompras").AddComponent<PruebaCompras>();

		GameObject cargador = Objeto("CargadorBloques");
		cargador.AddComponent<CargarBloquesConstruidos>().gameObjectConstruccion = go;
		// The block loader is switched off here and listed under Login and FinTutorial.
		// TutorialAntiguo gets the builder object, and it gets the player as its tercera persona
		// object.
		MaquinaTutorial(new[] { Estado("Login"), Estado("FinTutorial") }, "Login", new[] { cargador }, "FinTutorial", new[] { cargador });
		TutorialAntiguo(go, jugador);
	}

	/// <summary>Guarda el lugar del jugador y de la camara y cambia de escena cuando llega su estado.</summary>
	static GameObject SalidaDeEscena(string nombre, string escena, GameObject jugador, Camera camara)
	{
		// The exit object starts inactive, so its save component and scene change component sit on
		// an inactive object until a notification activates it.
		GameObject salida = Inactivo(Objeto(nombre));
		GuardarPosicionYRotacion guardar = salida.AddComponent<GuardarPosicionYRotacion>();
		guardar.jugador = jugador.transform;
		guardar.camara = camara.transform;
		salida.AddComponent<CambioAEscena>().nombreEscena = escena;
		return salida;
	}
}
