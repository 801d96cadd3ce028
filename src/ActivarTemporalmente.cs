using UnityEngine;
using System.Collections;

public class ActivarTemporalmente : MonoBehaviour {

	public GameObject objeto;
	
	public float tiempo = 2.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Shows objeto for tiempo seconds. A second call before then starts another timer, and
	/// whichever timer ends first hides it.
	/// </summary>
	void EnEstado()
	{
		objeto.SetActive(true);
		StartCoroutine(DesactivarLuego());
	}
	
	IEnumerator DesactivarLuego()
	{
		yield return new WaitForSeconds(tiempo);
		objeto.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
