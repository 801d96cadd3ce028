using UnityEngine;

/// <summary>
/// Activates the body model selected in DatosAvatar and passes it on to a SetAvatarAnimator
/// receiver.
/// </summary>
public class IniciadorAvatar : MonoBehaviour {
	//=================
	//Inicializador del editor de Avatar con los datos de los avatares
	//=================
	public GameObject[] avatares;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void EstablecerAvatar(DatosAvatar da) {
		//activa el adecuado
		int i=0;
		for(i=0; i<avatares.Length; i++) {
			avatares[i].SetActive ((da.cuerpo-1)==i);
		}
		// cuerpo is 1-based; a value of 0 or above the array length throws here, after all models
		// were already switched off.
		SendMessage("SetAvatarAnimator", avatares[da.cuerpo-1], SendMessageOptions.DontRequireReceiver);
	}
}
