using UnityEngine;
using System.Collections;

public class MensajeDragon : MonoBehaviour {
	public enum ModoContinuarDragon{
		kContinuarConClick,
		kContinuarConBoton,
		kNoContinuar
	}
	
	public ModoContinuarDragon modoContinuar;
	
	//identifica si ya paso el tiempo de espera preestablecido antes de continuar
	// ****aparentemente apenas se habilita,inmediatamente hace click ,por eso es bueno poner un delay
	private bool puedeContinuar = false;
	// Use this for initialization
	void Start () {
		StartCoroutine(HabilitarContinuar());
	}
	
	
	/// <summary>
	/// The 0.4 s delay keeps the click that opened the message from counting as a continue click.
	/// </summary>
	private IEnumerator HabilitarContinuar(){
		yield return new WaitForSeconds(0.4f); //esperamos segundos
		puedeContinuar = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(puedeContinuar){
			if(modoContinuar == ModoContinuarDragon.kContinuarConClick){
				// The click notification keeps firing on every release while this object is
				// active, and advances the state only when the current state expects
				// Tutorial.ClickSiguiente.
				if(Input.GetMouseButtonUp(0)){
					Debug.Log("Continua por click");
					//continuar
					NotificationCentre.LanzarNotificacion(this,"Tutorial.ClickSiguiente");
				}
			}
		}
	}
	
	private void OnGUI(){
		if(modoContinuar == ModoContinuarDragon.kContinuarConBoton && puedeContinuar){
			if(GUI.Button(new Rect(Screen.width - 100,Screen.height - 60,70,30),"Continuar")){
				NotificationCentre.LanzarNotificacion(this,"Tutorial.ClickSiguiente");
			}
		}
	}
}
