using UnityEngine;
/// <summary>
/// Same menu as ConstruccionGUI but driven by Construccion2, with a taller box and every move
/// button firing once per click.
/// </summary>
public class ConstruccionGUI2 : MonoBehaviour {
	/// <summary>
	/// Inclusive bound: buttons 0..4 are drawn, 0 meaning no block selected.
	/// </summary>
	const int NUM_BLOQUES = 4;	//el mayor numero de tipo de bloque en el menú
	public int ObjetoSeleccionado=0;
	
	//Scrips a controlar
	Construccion2 construccion;

	//determina si ha quedado marcado para actualizar menu principal
	bool dirty=true; 
	
	
	void  Start (){
		construccion = gameObject.GetComponent<Construccion2>();
	}
	void Update () {

	}
	void OnGUI () {
		GUI.BeginGroup (new Rect (50, 30 , 300, Screen.height));
		GUI.Box (new Rect(0,0,300,500), "Construccion"); 
		int posicion=0;
		int salto = 60;
		
		GUI.Label (new Rect (20,(salto*1)-30,300,30), "Bloques"); 
		for (posicion=0; posicion<=NUM_BLOQUES; posicion++) { 			
			//botones para seleccionar el bloque
			if (GUI.Toggle(new Rect(20+posicion*52,salto*1,52,52),posicion==ObjetoSeleccionado,""+posicion))	{
				EstablecerBloque(posicion);
			}
		}
		
		//si es diferente de cero mostrar los de movimiento
		if (ObjetoSeleccionado>0) {
			GUI.Label (new Rect (20,(salto*2)-20,300,30), "Mover Bloque"); 			
			// Plain Button here, so each click moves one step instead of repeating while held.
			if (GUI.Button (new Rect (20,(salto*2)+0,70,30),"Atras")) {
				construccion.MoverAtras();
			}
			if (GUI.Button (new Rect (95,(salto*2)+0,70,30),"Adelante")) {
				construccion.MoverAdelante();
			}
			if (GUI.Button (new Rect (20,(salto*2)+35,70,30),"Izquierda")) {
				construccion.MoverIzquierda();
			}
			if (GUI.Button (new Rect (95,(salto*2)+35,70,30),"Derecha")) {
				construccion.MoverDerecha();
			}
			if (GUI.Button (new Rect (20,(salto*2)+70,70,30),"Arriba")) {
				construccion.MoverArriba();
			}
			if (GUI.Button (new Rect (95,(salto*2)+70,70,30),"Abajo")) {
				construccion.MoverAbajo ();
			}
	
			GUI.Label (new Rect (20,(salto*4)-20,300,30), "Rotar Bloque");				
			if (GUI.Button (new Rect (20,(salto*4)+0,70,30),"Izquierda")) {
				construccion.RotarIzquierda();
			}
			if (GUI.Button (new Rect (95,(salto*4)+0,70,30),"Derecha")) {
				construccion.RotarDerecha();
			}
			if (GUI.Button (new Rect (20,(salto*4)+35,70,30),"Arriba")) {
				construccion.RotarArriba();
			}
			if (GUI.Button (new Rect (95,(salto*4)+35,70,30),"Abajo")) {
				construccion.RotarAbajo();
			}
			GUI.Label (new Rect (20,(salto*6)-20,300,30), "Posicionar"); 
			// Place first, then deselect, so Construccion2 still reads the selected type during
			// Posicionar.
			if (GUI.Button (new Rect (20,(salto*6)+0,70,30),"Aceptar")) {
				construccion.Posicionar(this);
				//tambien deselecciona el bloque
				EstablecerBloque(0);
			}
		}
		GUI.EndGroup();
		// Notifies Construccion2 once per selection change; dirty starts true so the initial state
		// is sent on the first frame.
		if(dirty) {
			construccion.SeleccionarBloque(this);
			dirty=false;
		}
	}
	//Metodos deselection bloque
	void EstablecerBloque(int tipo) {
		//si es igual, no hago nada
		if(ObjetoSeleccionado==tipo) {return;}
		ObjetoSeleccionado=tipo;
		dirty=true;
	}
}
