/*
 * Draws the immediate-mode construction panel and forwards its choices to a Construccion3 on the
 * same object. Block toggles set ObjetoSeleccionado, and the dirty flag makes OnGUI call
 * SeleccionarBloque once per change. The move, rotate and accept buttons show only while a block
 * is chosen. Accepting by button or by Return places the block and resets the choice to 0.
 */
using UnityEngine;

public class ConstruccionGUI3 : MonoBehaviour {

	
	const int NUM_BLOQUES = 4;
	public int ObjetoSeleccionado;
	private Construccion3 construccion;
	
	/// <summary>
	/// Starts true so the first OnGUI pass sends the initial selection to the builder.
	/// </summary>
	private bool dirty = true;
	
	// Use this for initialization
	void Start () {
		construccion = GetComponent<Construccion3>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Return))
		{
			construccion.Posicionar(this);
			EstablecerBloque(0);
		}
	}
	
	// Muestra los botones que llevan
	// a la carrera y al mundo social.
	void MostrarBotonesJugarYMundo(){
		if(GUI.Button(new Rect(Screen.width-200,Screen.height-200,70,40),"Carrera"))
			{
				Application.LoadLevel("CarreraRunning");
			}
		if(GUI.Button(new Rect(Screen.width-200,Screen.height-100,70,40),"Mundo Social"))
			{
				Application.LoadLevel("TerceraPersonaCliente");
			}
	}
	
	void OnGUI(){
		MostrarBotonesJugarYMundo();
		
		
		
		GUI.BeginGroup(new Rect(50,30,300,Screen.height)); 
		
			GUI.Box(new Rect(0,0,300,500),"Construccion");
			
			int f;
			int ANCHO_FILA = 60;
			
			GUI.Label(new Rect(20,ANCHO_FILA*1-30,300,30),"Bloques");
			// Runs 0 through NUM_BLOQUES, giving five toggles where 0 means no block. Toggle f
			// sits at x = 20 + f*52, so toggle 3 is at 176.
			for(f=0; f<=NUM_BLOQUES; f++)
			{
				// The selected toggle returns true every frame, so this repeats the current value
				// and EstablecerBloque returns early.
				if(GUI.Toggle(new Rect(20+f*52,ANCHO_FILA*1,52,52),
					f==ObjetoSeleccionado,
					""+f))
				{
					EstablecerBloque(f);
				}
			}
		
			if(ObjetoSeleccionado>0)
			{
				GUI.Label(new Rect(20,ANCHO_FILA*2-20,300,30),"Mover Bloque");
				if(GUI.Button(new Rect(20,ANCHO_FILA*2,70,30),"Atras"))
				{
					construccion.MoverAtras();
				}
				if(GUI.Button(new Rect(20+70+5,ANCHO_FILA*2,70,30),"Adelante"))
				{
					construccion.MoverAdelante();
				}	
			
				if(GUI.Button(new Rect(20,ANCHO_FILA*2+35,70,30),"Izquierda"))
				{
					construccion.MoverIzquierda();
				}
				if(GUI.Button(new Rect(20+70+5,ANCHO_FILA*2+35,70,30),"Derecha"))
				{
					construccion.MoverDerecha();
				}	
				
				if(GUI.Button(new Rect(20,ANCHO_FILA*2+70,70,30),"Arriba"))
				{
					construccion.MoverArriba();
				}
				if(GUI.Button(new Rect(20+70+5,ANCHO_FILA*2+70,70,30),"Abajo"))
				{
					construccion.MoverAbajo();
				}
				
				
				
				///////////////////////
				//ROTAR
				//////////////////////////
				GUI.Label(new Rect(20,ANCHO_FILA*4-20,300,30),"Rotar Bloque");
				if(GUI.Button(new Rect(20,ANCHO_FILA*4,70,30),"Izquierda"))
				{
					construccion.RotarIzquierda();
				}
				if(GUI.Button(new Rect(20+70+5,ANCHO_FILA*4,70,30),"Derecha"))
				{
					construccion.RotarDerecha();
				}	
			
				if(GUI.Button(new Rect(20,ANCHO_FILA*4+35,70,30),"Arriba"))
				{
					construccion.RotarArriba();
				}
				if(GUI.Button(new Rect(20+70+5,ANCHO_FILA*4+35,70,30),"Abajo"))
				{
					construccion.RotarAbajo();
				}
				
				GUI.Label(new Rect(20,ANCHO_FILA*6-20,300,30),"Posicionar");
				if(GUI.Button(new Rect(20,ANCHO_FILA*6,70,30),"Aceptar"))
				{
					construccion.Posicionar(this);
					EstablecerBloque(0);
				}				
			}
		GUI.EndGroup();
		
		// Runs after the group closes, so a change from any control reaches the builder in the
		// same pass.
		if(dirty)
		{
			construccion.SeleccionarBloque(this);
			dirty = false;
		}
	}
	
	
	// Funcion responsable de cambiar
	// el tipo de bloque en la interfaz.
	void EstablecerBloque(int tipo)
	{
		// Ignoring a repeated value keeps dirty from being set every frame by the selected toggle.
		if(ObjetoSeleccionado==tipo)
			return;
			
		ObjetoSeleccionado = tipo;
		dirty = true;
	}
}
