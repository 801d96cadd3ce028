/*
 * Builds the avatar editor scene: five avatar models under the editor object, a shop with one
 * entry per catalog item id, balance and name labels, a nickname button, three coin pack buttons
 * and a three-state tutorial ending. ModeloAvatar assembles one model and ModelosAvatar repeats it
 * five times; the construction scene and the networked avatar prefabs also use ModelosAvatar. For
 * each item id the loop builds a buy button, a hidden purchased label and a hidden lock, and the
 * resulting button mapping goes to both the editor and the shop services. The tutorial states
 * drive the dragon message, the finish step and the switch to the construction scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>El editor de avatar: modelos, tienda de partes, candados, monedas y packs de la tienda de aplicaciones.</summary>
public static partial class Escenas
{
	/// <summary>Los articulos de avatar del catalogo de la API.</summary>
	static readonly int[] ITEMS_AVATAR = { 5, 6, 12, 17, 22, 24, 25, 26 };

	/// <summary>
	/// Un modelo de avatar: ConfiguracionAvatar sobre un hijo "default" con tres materiales, texturas vacias
	/// de ojos y bocas, sus accesorios y un Animator.
	/// </summary>
	static GameObject ModeloAvatar(string nombre, GameObject padre)
	{
		GameObject modelo = Objeto(nombre, padre);
		modelo.AddComponent<Animator>();
		// The model's single renderer sits on a child named default and holds three empty
		// materials from Materiales.
		Objeto("default", modelo).AddComponent<Renderer>().materials = Materiales(3);
		ConfiguracionAvatar configuracion = modelo.AddComponent<ConfiguracionAvatar>();
		configuracion.ojos = Texturas("Ojos", 6);
		configuracion.bocas = Texturas("Boca", 6);
		configuracion.pelos = new[] { Objeto("Pelo", modelo).transform };
		configuracion.bigote = new[] { Objeto("Bigote", modelo).transform };
		configuracion.cachos = new[] { Objeto("Cachos", modelo).transform };
		// Each accessory slot holds one transform except orejas, which holds two.
		configuracion.orejas = new[] { Objeto("Orejas1", modelo).transform, Objeto("Orejas2", modelo).transform };
		configuracion.sombreros = new[] { Objeto("Sombrero", modelo).transform };
		return modelo;
	}

	static Texture[] Texturas(string nombre, int cantidad)
	{
		Texture[] texturas = new Texture[cantidad];
		// Names start at 1, so Texturas("Ojos", 6) yields Ojos1 to Ojos6; a cantidad of 0 gives an
		// empty array.
		for (int i = 0; i < cantidad; i++) texturas[i] = new Texture { name = nombre + (i + 1) };
		return texturas;
	}

	static GameObject[] ModelosAvatar(GameObject padre)
	{
		GameObject[] modelos = new GameObject[5];
		// Five bodies named Cuerpo1 to Cuerpo5, each a full model parented to padre.
		for (int i = 0; i < modelos.Length; i++) modelos[i] = ModeloAvatar("Cuerpo" + (i + 1), padre);
		return modelos;
	}

	static void EditorAvatar()
	{
		Comunicacion();

		GameObject editor = Objeto("Editor", null, "EditorAvatar");
		global::EditorAvatar editorAvatar = editor.AddComponent<global::EditorAvatar>();
		editorAvatar.avatares = ModelosAvatar(editor);
		editorAvatar.nombreAvatar = Etiqueta("Nickname");

		GameObject tienda = Objeto("Tienda");
		Boton("RecuperarItems", "Tienda.RecuperarItems", tienda);
		List<BotonesObjetosComprados> botones = new List<BotonesObjetosComprados>();
		List<ManejadorCandado.ObjetoBloqueable> candados = new List<ManejadorCandado.ObjetoBloqueable>();
		// For id 12 this creates Articulo12 with button Item12 and a hidden Comprado12 label, both
		// sending Tienda.ClickEnItem with idItem "12". It also adds a hidden Candado12 lock
		// registered under the string id "12".
		foreach (int id in ITEMS_AVATAR)
		{
			GameObject item = Objeto("Articulo" + id, tienda);
			GameObject comprar = Boton("Item" + id, "Tienda.ClickEnItem", item, "idItem", "" + id).gameObject;
			GameObject comprado = Inactivo(Etiqueta("Comprado" + id, item, "Comprado").gameObject);
			NotificacionEnClick quitar = comprado.AddComponent<NotificacionEnClick>();
			quitar.notificacion = "Tienda.ClickEnItem";
			quitar.parametros = new[] { new NotificacionEnClick.ParametrosNotificacion { nombreParametro = "idItem", valorParametro = "" + id } };
			GameObject candado = Inactivo(Objeto("Candado" + id, item));
			botones.Add(new BotonesObjetosComprados { idObjeto = id, botonComprar = comprar, labelComprado = comprado });
			candados.Add(new ManejadorCandado.ObjetoBloqueable { id = "" + id, gameobjectCandado = candado });
		}
		// ToArray is called twice, so the editor and ServiciosTienda each get their own array
		// built from the same list.
		editorAvatar.mapaBotonesComprados = botones.ToArray();
		ServiciosTienda servicios = tienda.AddComponent<ServiciosTienda>();
		servicios.items = new List<global::Tienda.ItemTienda>();
		servicios.mapaBotonesObjetosComprados = botones.ToArray();
		tienda.AddComponent<ManejadorCandado>().objetosBloqueables = candados.ToArray();

		UILabel monedas = Etiqueta("Saldo");
		monedas.gameObject.AddComponent<MostrarDraguimonedas>().label = monedas;
		UILabel nombre = Etiqueta("NombreAvatar");
		nombre.gameObject.AddComponent<MostrarNombreAvatar>().label = nombre;
		Boton("GuardarNickname", "EditorAvatar.GuardarNickname");

		Objeto("TiendaDeAplicaciones").AddComponent<ConstruarteStoreManager>();
		// Each pack button sends Tienda.ComprarPackMonedas with an id parameter set to a product
		// id constant from ConstruArteAssets.
		Boton("Pack0", "Tienda.ComprarPackMonedas", null, "id", ConstruArteAssets.TWENTY_THOUSAND_COINS_PACK_PRODUCT_ID);
		Boton("Pack1", "Tienda.ComprarPackMonedas", null, "id", ConstruArteAssets.TWO_HUNDRED_THOUSAND_COINS_PACK_PRODUCT_ID);
		Boton("Pack2", "Tienda.ComprarPackMonedas", null, "id", ConstruArteAssets.ONE_MILLION_COINS_PACK_PRODUCT_ID);

		// el tutorial sigue aqui: el dragon del editor, y al continuar se termina
		GameObject dragonEditor = Objeto("DragonEditor");
		Etiqueta("TextoDragonEditor", dragonEditor, "Elige tus partes y continua");
		Continuar("ContinuarEditor", dragonEditor);
		dragonEditor.AddComponent<EnviarNotificacionEnEstado>().notificaciones = new[] { "Tienda.RecuperarItems" };
		dragonEditor.AddComponent<EditorAvatarFinTutorial>();
		GameObject terminar = Objeto("Terminar");
		terminar.AddComponent<TerminarTutorial>();
		terminar.AddComponent<EnviarNotificacionEnEstado>().notificaciones = new[] { "Tutorial.MensajeDragonContinua" };
		GameObject irAConstruir = Objeto("IrAConstruir");
		CambioAEscena cambio = irAConstruir.AddComponent<CambioAEscena>();
		cambio.nombreEscena = "EscenarioJugadorConstruir";
		// With soloEnEstado set, this scene change is tied to its tutorial state.
		cambio.soloEnEstado = true;
		// Only EditorAvatar has a transition, to Fin on Tutorial.ClickSiguiente; Fin and
		// FinTutorial have none. The three objects paired below are switched off by
		// MaquinaTutorial and mapped to their states.
		MaquinaTutorial(new[]
		{
			Estado("EditorAvatar", "Fin", "Tutorial.ClickSiguiente"),
			Estado("Fin"),
			Estado("FinTutorial")
		},
			"EditorAvatar", new[] { dragonEditor },
			"Fin", new[] { terminar },
			"FinTutorial", new[] { irAConstruir });
		TutorialAntiguo();
	}
}
