/*
 * Builds the three on-screen block builder scenes and the API test scene. EscenaDeConstructor
 * creates the shared player, ground, camera and prefab pair, and returns an empty Construccion
 * object. Each builder scene adds its own builder component and GUI to that object and fills four
 * block slots.
 */
using UnityEngine;

/// <summary>Las escenas de los constructores de bloques en pantalla (IMGUI).</summary>
public static partial class Escenas
{
	/// <summary>El jugador, el suelo, la camara principal, los prefabs de bloque y de vista previa, y el objeto del constructor.</summary>
	static GameObject EscenaDeConstructor(out Transform jugador, out GameObject prefab, out GameObject seleccionado)
	{
		// The out parameters hand the player and both prefabs back to the caller, which wires them
		// into its builder.
		jugador = Jugador(Vector3.zero).transform;
		Suelo();
		Camara("Camara", new Vector3(0, 10, -10), new Vector3(45, 0, 0));
		prefab = PrefabBloque("Bloque", true);
		seleccionado = PrefabBloque("BloqueSeleccionado", false);
		return Objeto("Construccion");
	}

	static void Construccion()
	{
		Transform jugador; GameObject prefab, seleccionado;
		global::Construccion construccion = EscenaDeConstructor(out jugador, out prefab, out seleccionado).AddComponent<global::Construccion>();
		construccion.jugador = jugador;
		construccion.bloques = new global::Construccion.BloqueConstruccion[4];
		// All four slots share the same placed prefab and the same preview object.
		for (int i = 0; i < 4; i++) construccion.bloques[i] = new global::Construccion.BloqueConstruccion { prefab = prefab, prefabSeleccionado = seleccionado };
		construccion.gameObject.AddComponent<ConstruccionGUI>();
	}

	static void Construccion2()
	{
		Transform jugador; GameObject prefab, seleccionado;
		global::Construccion2 construccion = EscenaDeConstructor(out jugador, out prefab, out seleccionado).AddComponent<global::Construccion2>();
		construccion.jugador = jugador;
		construccion.bloques = new global::Construccion2.BloqueConstruccion[4];
		for (int i = 0; i < 4; i++) construccion.bloques[i] = new global::Construccion2.BloqueConstruccion { prefab = prefab, prefabSeleccionado = seleccionado };
		// Only Construccion2 gets an extra debug sphere transform.
		construccion.debugSphere = Objeto("EsferaDebug").transform;
		construccion.gameObject.AddComponent<ConstruccionGUI2>();
	}

	static void Construccion3()
	{
		Transform jugador; GameObject prefab, seleccionado;
		global::Construccion3 construccion = EscenaDeConstructor(out jugador, out prefab, out seleccionado).AddComponent<global::Construccion3>();
		construccion.jugador = jugador;
		construccion.bloques = new global::Construccion3.BloqueConstruccion[4];
		for (int i = 0; i < 4; i++) construccion.bloques[i] = new global::Construccion3.BloqueConstruccion { prefab = prefab, prefabSeleccionado = seleccionado };
		construccion.gameObject.AddComponent<ConstruccionGUI3>();
	}

	static void PruebaAPI()
	{
		// The test GUI goes on the same object as the API connector that Comunicacion returns.
		Comunicacion().gameObject.AddComponent<APITestGUI>();
	}
}
