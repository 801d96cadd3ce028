using UnityEngine;
/// <summary>
/// Immediate-mode menu that picks a block type, moves, rotates and places it through the
/// Construccion component on the same object.
/// </summary>
public class ConstruccionGUI : MonoBehaviour {
	/// <summary>
	/// Inclusive upper bound: the loop draws buttons 0..NUM_BLOQUES, so 4 gives five toggles, with
	/// 0 meaning no block selected.
	/// </summary>
	const int NUM_BLOQUES = 4;	//el mayor numero de tipo de bloque en el menú
	public int ObjetoSeleccionado=0;
	
	//Scrips a controlar
	Construccion construccion;

	//determina si ha quedado marcado para actualizar menu principal
	bool dirty=true; 
	
	
	void  Start (){
		construccion = gameObject.GetComponent<Construccion>();
	}
	void Update () {

	}
	void OnGUI () {
		GUI.BeginGroup (new Rect (50, 30 , 300, Screen.height));
		GUI.Box (new Rect(0,0,300,200), "Construccion"); 
		int posicion=0;
		int salto = 60;
		
		GUI.Label (new Rect (20,(salto*1)-30,300,30), "Bloques"); 
		// Each toggle is 52 px wide, so button 4 starts at x = 20 + 4*52 = 228 inside the 300 px
		// group.
		for (posicion=0; posicion<=NUM_BLOQUES; posicion++) { 			
			//botones para seleccionar el bloque
			if (GUI.Toggle(new Rect(20+posicion*52,salto*1,52,52),posicion==ObjetoSeleccionado,""+posicion))	{
				EstablecerBloque(posicion);
			}
		}
		
		//si es diferente de cero mostrar los de movimiento
		if (ObjetoSeleccionado>0) {
			GUI.Label (new Rect (20,(salto*2)-20,300,30), "Mover Bloque"); 			
			// RepeatButton fires on every frame while held, so holding moves the block
			// continuously; Arriba uses Button and steps once per click.
			if (GUI.RepeatButton (new Rect (20,(salto*2)+0,70,30),"Atras")) {
				construccion.MoverAtras();
			}
			if (GUI.RepeatButton (new Rect (95,(salto*2)+0,70,30),"Adelante")) {
				construccion.MoverAdelante();
			}
			if (GUI.RepeatButton (new Rect (20,(salto*2)+35,70,30),"Izquierda")) {
				construccion.MoverIzquierda();
			}
			if (GUI.RepeatButton (new Rect (95,(salto*2)+35,70,30),"Derecha")) {
				construccion.MoverDerecha();
			}
			if (GUI.Button (new Rect (20,(salto*2)+70,70,30),"Arriba")) {
				construccion.MoverArriba();
			}
			if (GUI.RepeatButton (new Rect (95,(salto*2)+70,70,30),"Abajo")) {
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
			// Posicionar runs before deselecting so Construccion still sees the selected type when
			// it places the block.
			if (GUI.Button (new Rect (20,(salto*6)+0,70,30),"Aceptar")) {
				construccion.Posicionar(this);
				//tambien se deselecciona el bloque
				EstablecerBloque(0);
			}
		}
		GUI.EndGroup();
		// SeleccionarBloque runs once per change, after the group ends; dirty starts true so the
		// first OnGUI also reports the initial selection 0.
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
