using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GestorMensajesChat : MonoBehaviour {
	
	
	public GameObject[] mensajes;
	
	// Use this for initialization
	void Start () {
	   
	
	}
	
	
	public void ChatearProxy(int idChat){
		MostarMensaje(idChat);
	}
	
	public void Chatear(int idChat){
		MostarMensaje(idChat);
	}

	public void MostarMensaje(int idChat){
		
		// Ids are 1-based, so id 1 shows mensajes[0]. An id of 0 or one out of range only hides
		// all bubbles.
		idChat--;
		Debug.Log("Mostrando Mensaje "+idChat);
		DesactivarMensajes();
		if((idChat>=0)&&(idChat<mensajes.Length)){
			mensajes[idChat].SetActive(true);

			// The timer of an earlier message must not hide this one.
			StopAllCoroutines();
			StartCoroutine(ApagarMensajes());
		}
	}
	
	void DesactivarMensajes(){
		foreach (GameObject bocata in mensajes) {
			bocata.SetActive(false);
		}

	}

	public IEnumerator ApagarMensajes(){
		// Each bubble stays visible for two seconds unless a newer message replaces it.
		yield return new WaitForSeconds(2.0f);
		DesactivarMensajes();
	}


	// Update is called once per frame
	void Update () {
	
	}
}
