/*
 * Applies a DatosAvatar to one avatar model by swapping eye and mouth textures and enabling only
 * the selected accessory objects.
 */
using UnityEngine;

public class ConfiguracionAvatar : MonoBehaviour {
	public Texture[] ojos;
	public Texture[] bocas;
	public Transform[] pelos;
	public Transform[] bigote;
	public Transform[] cachos;
	public Transform[] orejas;
	public Transform[] sombreros;
	
	private Material materialOjos;
	private Material materialBoca;
		
	/// <summary>
	/// Eyes and mouth come from materials 2 and 1 of the child named default; without that child
	/// both stay unset.
	/// </summary>
	void OnEnable () {
		Transform defaultTransform = transform.FindChild("default");
		Renderer renderer=null;
		if(defaultTransform) {
			renderer = defaultTransform.GetComponent<Renderer>();
			materialOjos = renderer.materials[2];
			materialBoca = renderer.materials[1];
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void EstablecerAvatar(DatosAvatar ea) {
		// Values are 1-based and clamped to 0..5, so ojos 0 gives ojos[0] and ojos 9 gives
		// ojos[5].
		materialOjos.mainTexture = ojos[Mathf.Clamp(ea.ojos-1,0,5)];
		materialBoca.mainTexture = bocas[Mathf.Clamp(ea.boca-1,0,5)];		
		int i=0;
		for(i=0; i<pelos.Length; i++) {
			// A value of 0 matches no index and hides every item; hair only shows when sombrero is
			// 0.
			pelos[i].gameObject.SetActive(i==ea.pelo-1 && ea.sombrero==0);
		}
		for(i=0; i<bigote.Length; i++) {
			bigote[i].gameObject.SetActive(i==ea.bigote-1);
		}
		for(i=0; i<cachos.Length; i++) {
			cachos[i].gameObject.SetActive(i==ea.cachos-1);
		}
		for(i=0; i<orejas.Length; i++) {
			orejas[i].gameObject.SetActive(i==ea.orejas-1);
		}
		for(i=0; i<sombreros.Length; i++) {
			sombreros[i].gameObject.SetActive(i==ea.sombrero-1);
		}
	}
}
