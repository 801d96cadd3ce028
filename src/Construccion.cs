/*
 * Lets the player pick a block type, preview it ahead of the player, nudge and turn the preview,
 * and then place a real copy. SeleccionarBloque spawns the preview and sets its target pose.
 * Update eases the preview toward that pose. The Mover and Rotar methods change the target, and
 * Posicionar swaps the preview for the final prefab.
 */
using UnityEngine;

public class Construccion : MonoBehaviour {

		
	[System.Serializable]
	public class BloqueConstruccion{		
		public GameObject prefab;
		public GameObject prefabSeleccionado;
	}
	
	[SerializeField]
	public BloqueConstruccion[] bloques;
	public Transform jugador;

	private GameObject bloqueActual;
	/// <summary>
	/// World-space target of the preview. SeleccionarBloque overwrites this starting value with a
	/// point three units along the player's facing.
	/// </summary>
	private Vector3 offsetBloqueActual = new Vector3(0,0,+3);
	private Quaternion rotacionBloque = Quaternion.identity;
	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
	if(bloqueActual!=null)
		{
			Vector3 posFinal = offsetBloqueActual;
			Quaternion rotFinal = rotacionBloque;
			// Each frame covers Time.deltaTime*3 of the remaining gap, about 5% at 60 fps, so the
			// preview slows as it nears the target.
			bloqueActual.transform.position = Vector3.Lerp (bloqueActual.transform.position, posFinal, Time.deltaTime*3);
			bloqueActual.transform.rotation = Quaternion.Slerp (bloqueActual.transform.rotation, rotFinal, Time.deltaTime*3);
		}
		
	}

	// Funcion responsable de crear clones 
	// del tipo de bloque elegido.
	public void SeleccionarBloque(ConstruccionGUI cg)
	{
		offsetBloqueActual = jugador.position + (jugador.rotation * new Vector3(0,0,+3));
		// Index 0 means no block, and index n uses bloques[n-1].
		if(cg.ObjetoSeleccionado>0)
		{
			if(bloqueActual)
				Destroy(bloqueActual);
			bloqueActual = (GameObject)Instantiate(
						bloques[cg.ObjetoSeleccionado-1].prefabSeleccionado,
						Vector3.zero,
						Quaternion.identity);
			jugador.gameObject.SendMessage("CamaraDeConstruccion",1,SendMessageOptions.DontRequireReceiver);
		}else{
			if(bloqueActual)
				Destroy(bloqueActual);
			bloqueActual = null;
			jugador.gameObject.SendMessage("CamaraDeConstruccion",0,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	// La siguientes funciones son para permitir que el usuario
	// mueva el cubito y lo pueda posicionar en lugares distintos
	#region CONTROL DE MOVIMIENTOS
	public void MoverAtras()
	{
		// Each step shifts the target 0.01 along a world axis, not the player's axes.
		offsetBloqueActual += new Vector3(0,0,-0.01f);
	}
	public void MoverAdelante()
	{
		offsetBloqueActual += new Vector3(0,0,+0.01f);
	}
	
	public void MoverIzquierda()
	{
		offsetBloqueActual += new Vector3(-0.01f,0,0);
	}
	public void MoverDerecha()
	{
		offsetBloqueActual += new Vector3(0.01f,0,0);
	}	

	public void MoverArriba()
	{
		offsetBloqueActual += new Vector3(0,0.01f,0);
	}
	public void MoverAbajo()
	{
		offsetBloqueActual += new Vector3(0,-0.01f,0);
	}	
	
	public void RotarIzquierda()
	{
		// Multiplying on the right turns 90 degrees about the block's own current Y axis.
		rotacionBloque = rotacionBloque * Quaternion.AngleAxis(-90, new Vector3(0,1,0));
	}
	public void RotarDerecha()
	{
		rotacionBloque = rotacionBloque * Quaternion.AngleAxis(+90, new Vector3(0,1,0));
	}	

	public void RotarArriba()
	{
		rotacionBloque = rotacionBloque * Quaternion.AngleAxis(-90, new Vector3(1,0,0));
	}
	public void RotarAbajo()
	{
		rotacionBloque = rotacionBloque * Quaternion.AngleAxis(+90, new Vector3(1,0,0));
	}
	#endregion
	
	// Posicionar crea un cubo en la posicion definida por
	// el jugador con los controles.
	public void Posicionar(ConstruccionGUI cg)
	{
		// The placed block takes the preview's current pose, which may still be easing, not the
		// target pose.
		Instantiate(bloques[cg.ObjetoSeleccionado-1].prefab,
				bloqueActual.transform.position,
				bloqueActual.transform.rotation);
		Destroy(bloqueActual);
		bloqueActual = null;
	}
	
}
