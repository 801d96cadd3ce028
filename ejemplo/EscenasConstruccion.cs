using UnityEngine;

/// <summary>Las escenas de los constructores de bloques en pantalla (IMGUI).</summary>
public static partial class Escenas
{
	static void Construccion()
	{
		Transform jugador = Jugador(Vector3.zero).transform;
		Camara("Camara", new Vector3(0, 10, -10), new Vector3(45, 0, 0));
		GameObject prefab = PrefabBloque("Bloque"), seleccionado = PrefabBloque("BloqueSeleccionado");
		GameObject go = Objeto("Construccion");
		global::Construccion construccion = go.AddComponent<global::Construccion>();
		construccion.jugador = jugador;
		construccion.bloques = new global::Construccion.BloqueConstruccion[4];
		for (int i = 0; i < 4; i++) construccion.bloques[i] = new global::Construccion.BloqueConstruccion { prefab = prefab, prefabSeleccionado = seleccionado };
		go.AddComponent<ConstruccionGUI>();
	}

	static void Construccion2()
	{
		Transform jugador = Jugador(Vector3.zero).transform;
		Camara("Camara", new Vector3(0, 10, -10), new Vector3(45, 0, 0));
		GameObject prefab = PrefabBloque("Bloque"), seleccionado = PrefabBloque("BloqueSeleccionado");
		GameObject go = Objeto("Construccion");
		global::Construccion2 construccion = go.AddComponent<global::Construccion2>();
		construccion.jugador = jugador;
		construccion.bloques = new global::Construccion2.BloqueConstruccion[4];
		for (int i = 0; i < 4; i++) construccion.bloques[i] = new global::Construccion2.BloqueConstruccion { prefab = prefab, prefabSeleccionado = seleccionado };
		go.AddComponent<ConstruccionGUI2>();
	}

	static void Construccion3()
	{
		Transform jugador = Jugador(Vector3.zero).transform;
		Camara("Camara", new Vector3(0, 10, -10), new Vector3(45, 0, 0));
		GameObject prefab = PrefabBloque("Bloque"), seleccionado = PrefabBloque("BloqueSeleccionado");
		GameObject go = Objeto("Construccion");
		global::Construccion3 construccion = go.AddComponent<global::Construccion3>();
		construccion.jugador = jugador;
		construccion.bloques = new global::Construccion3.BloqueConstruccion[4];
		for (int i = 0; i < 4; i++) construccion.bloques[i] = new global::Construccion3.BloqueConstruccion { prefab = prefab, prefabSeleccionado = seleccionado };
		go.AddComponent<ConstruccionGUI3>();
	}

	static void PruebaAPI()
	{
		Comunicacion().gameObject.AddComponent<APITestGUI>();
	}
}
