/*
 * Feeds the animator's Avance parameter from how far the character moved along its facing
 * direction since the last frame.
 */
using UnityEngine;

public class ControladorAnimacion : MonoBehaviour {
	
	public Transform character;
	public Animator animador;
	private Vector3 prevPos= Vector3.zero;
	
	
	// Use this for initialization
	void Start () {
	
	 		prevPos=character.position;
	}
	
	// Update is called once per frame
	void Update () {	
	       
	       	    Vector3 deltaPos = character.position - prevPos;
	            prevPos = character.position;
 
	            // Abs makes backward steps animate too; the value is in units per frame.
	            float fwdSpeed = Vector3.Dot(character.forward, deltaPos);
 
	        	animador.SetFloat("Avance", Mathf.Abs(fwdSpeed));
	
	}
}
