/*
 * Applies one of the assigned materials to a renderer, chosen either at random or by index, and
 * remembers which index is in use.
 */
using UnityEngine;

public class AlternarMaterial : MonoBehaviour {

	public Material[] materialesDisponibles;
	public int materialActual;

	public Renderer rendererObjeto;

	// Use this for initialization
	void Start () {
	
	}

	public int SeleccionarMaterial() {
		// Integer Random.Range excludes the upper bound, so with 3 materials it yields 0, 1 or 2.
		materialActual = Random.Range(0, materialesDisponibles.Length);
		EstablecerMaterial (materialActual);
		return materialActual;
	}

	public void EstablecerMaterial(int material) {
		// An empty array or an out-of-range index leaves the renderer and materialActual
		// unchanged.
		if (materialesDisponibles.Length > 0 && material < materialesDisponibles.Length && material >= 0) {
			Material m = materialesDisponibles[material];
			rendererObjeto.material = m;
			materialActual = material;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
