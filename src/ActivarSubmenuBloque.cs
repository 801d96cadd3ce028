using UnityEngine;

public class ActivarSubmenuBloque : MonoBehaviour {
	
	public Construccion4 construccion;
	public GameObject interfazConstruccion;
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	/// <summary>
	/// Opens the build interface only while the build is in submenu state.
	/// </summary>
	void EnEstado() {
		if (construccion.EstadoActual == Construccion4.EstadosConstruccion.kSubmenu) {
			interfazConstruccion.SetActive(true);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
