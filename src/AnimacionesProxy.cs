/*
 * Drives an Animator assigned at runtime: each physics step sets CharacterState to 3 above speed
 * 0.5, otherwise 0.
 */
using UnityEngine;

public class AnimacionesProxy : MonoBehaviour {

	public Animator animador;
	CharacterController ch;
	
	// Use this for initialization
	void Start () {
		ch = GetComponent<CharacterController>();
	}
	
	public void SetAvatarAnimator(GameObject go)
	{
		animador = go.GetComponent<Animator>();
	}
	
	public void BailarProxy(int idBaile)
	{
		// Skips the trigger while state Baile<id> already plays, so repeated calls with id 2 do
		// not set baile_2 again.
		if(!animador.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Baile"+idBaile))
			animador.SetTrigger("baile_"+idBaile);
	}
	
	void FixedUpdate () {		
		if (animador == null) { return; }
		         
        if (ch.velocity.magnitude > 0.5f) {
            animador.SetInteger("CharacterState", 3);
        } else {
            animador.SetInteger("CharacterState",0);
        }			
	}
}
