/*
 * Moves this object sideways along local z. Start picks a random lane, and each frame Update eases
 * toward the target lane. While jugadorCorriendo is true, a new lane is chosen every 6 to 10
 * seconds.
 */
using UnityEngine;

public class VariarPosicionEnPista : MonoBehaviour {

	public float tiempoCambio = 4;
	public float extremoIzquierdo = -200;
	public float extremoDerecho = 170;
	float nuevaPos;
	bool jugadorCorriendo;
	// Use this for initialization

	void Start () {
		// Start rerolls up to 100 times to find a lane at least a third of the range away from the
		// lane saved by the previous run; with the defaults that distance is 370 / 3 ≈ 123.3.
		float distanciaMinima = Mathf.Abs(extremoDerecho - extremoIzquierdo)/3;
		float ultimaPosicion = PlayerPrefs.GetFloat("UltimaPosicionNPC",0);
		int variacionNum = 0;
		do {
			nuevaPos = Random.Range(extremoIzquierdo, extremoDerecho);
			variacionNum++;
		} while (Mathf.Abs(nuevaPos  - ultimaPosicion) < distanciaMinima && variacionNum < 100);

		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, nuevaPos);
		PlayerPrefs.SetFloat("UltimaPosicionNPC", nuevaPos);
		
	}
	
	// Update is called once per frame
	void Update () {
		tiempoCambio -= Time.deltaTime;
		if (jugadorCorriendo && tiempoCambio < 0) {
			VariarPosicion();
		}
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,Mathf.Lerp(transform.localPosition.z, nuevaPos, Time.deltaTime * 4));
	}

	void VariarPosicion() {
		nuevaPos = Random.Range(extremoIzquierdo, extremoDerecho);
		tiempoCambio = Random.Range(6f, 10f);
	}	

}
