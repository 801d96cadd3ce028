/*
 * Builds with snapping. The first block moves freely toward a point ahead of the player and sticks
 * to the ground, and each later block attaches to a free snap point of placed blocks. Update
 * places the preview on the ground or on snapActual. MoverBloque hops snapActual to a neighbouring
 * free point in the asked direction. Posicionar turns the preview into a real block and picks the
 * next snap. numBloquesInstanciados, ultimoBloqueInstanciado and snapActual hold the state these
 * steps share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Construccion2 : MonoBehaviour {
	
	/// <summary>
	/// A candidate must lie more than this far along the asked axis from the current snap point, so
	/// a point at the same spot never counts as a move.
	/// </summary>
	public const float DISTANCIA_MINIMA_MOVIMIENTO = 0.1f;
	
	public int numBloquesInstanciados;
	

	[System.Serializable]
	public class BloqueConstruccion{		
		public GameObject prefab;
		public GameObject prefabSeleccionado;
	}
	
	[SerializeField]
	public BloqueConstruccion[] bloques;
	public Transform jugador;
	
	public GameObject bloqueActual;
	private GameObject ultimoBloqueInstanciado;
	public Transform snapActual;
	private Vector3 posicionContacto;
	
	public Transform debugSphere;
	
	private Vector3 offsetBloqueActual = new Vector3(0,0,+3);
	private Quaternion rotacionBloque = Quaternion.identity;
	
	/// <summary>
	/// Layer masks are bit sets: 1 &lt;&lt; 8 is layer 8 (256), and adding 1 &lt;&lt; 10 gives
	/// 1280, which covers layers 8 and 10.
	/// </summary>
	public LayerMask capaSuelo = (1 << 8);
	public LayerMask mascaraColision = (1 << 8 | 1 << 10);
	
	// Use this for initialization
	void Start () {
		numBloquesInstanciados = 0;
		
	}
	
	public GameObject[] ts;
	
	// Update is called once per frame
	void Update () {
		if(bloqueActual!=null)
		{
			// While no block has been placed there are no snap points, so the preview follows the
			// free target and is dropped onto the ground.
			if(numBloquesInstanciados==0)
			{
				Vector3 posFinal = offsetBloqueActual;
				bloqueActual.transform.position = Vector3.Lerp (bloqueActual.transform.position, posFinal, Time.deltaTime*3);
				Bloque b = bloqueActual.GetComponent<Bloque>();
				b.PegarAlSuelo();
			}else{
				
				// When snapActual is cleared, a free snap point of the last placed block is chosen
				// again.
				if(snapActual == null)
				{
					Bloque ulttimoBloque = ultimoBloqueInstanciado.GetComponent<Bloque>();
					snapActual = ulttimoBloque.buscarPuntoSnapLibre();
				}
				Bloque b = bloqueActual.GetComponent<Bloque>();
				b.LimpiarPosiciones();
				b.PegarASnapPoint(snapActual);
			}
		}
	}
	
	// Funcion responsable de crear clones 
	// del tipo de bloque elegido.
	public void SeleccionarBloque(ConstruccionGUI2 cg)
	{
		offsetBloqueActual = jugador.position + (jugador.rotation * new Vector3(0,0,+3));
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
		// Each direction passes a test on the displacement from the current snap point, so
		// backward accepts only a candidate whose z is more than 0.1 lower.
		MoverBloque(v => v.z < -DISTANCIA_MINIMA_MOVIMIENTO);
	}
	public void MoverAdelante()
	{
		MoverBloque(v => v.z > DISTANCIA_MINIMA_MOVIMIENTO);
	}
	
	public void MoverIzquierda()
	{
		MoverBloque(v => v.x < -DISTANCIA_MINIMA_MOVIMIENTO);
	}
	public void MoverDerecha()
	{
		MoverBloque(v => v.x > DISTANCIA_MINIMA_MOVIMIENTO);
	}	

	public void MoverArriba()
	{
		Debug.Log("moviendo arriba");
		MoverBloque(v => v.y > DISTANCIA_MINIMA_MOVIMIENTO);
	}
	
	public void MoverAbajo()
	{
		Debug.Log("Moviendo abajo");
		MoverBloque(v => v.y < -DISTANCIA_MINIMA_MOVIMIENTO);
	}	
	
	
	public void RotarIzquierda()
	{
		Bloque b = bloqueActual.GetComponent<Bloque>();
		b.GirarBloqueIzquierda();
	}
	public void RotarDerecha()
	{
		Bloque b = bloqueActual.GetComponent<Bloque>();
		b.GirarBloqueDerecha();
	}	

	public void RotarArriba()
	{
		Bloque b = bloqueActual.GetComponent<Bloque>();
		b.GirarBloqueArriba();
	}
	public void RotarAbajo()
	{
		Bloque b = bloqueActual.GetComponent<Bloque>();
		b.GirarBloqueAbajo();
	}
	#endregion
	
	
	// Posicionar crea un cubo en la posicion definida por
	// el jugador con los controles.
	public void Posicionar(ConstruccionGUI2 cg)
	{
		// Once this is above zero, Update uses the snapping branch.
		numBloquesInstanciados++;
		GameObject nuevoBloque =  (GameObject)Instantiate(bloques[cg.ObjetoSeleccionado-1].prefab,
				bloqueActual.transform.position,
				bloqueActual.transform.rotation);
		Bloque b1 = nuevoBloque.GetComponent<Bloque>();	
		Bloque b2 = bloqueActual.GetComponent<Bloque>();	
		// Snap data passes from the preview to the placed block before the preview is destroyed
		// below.
		b1.CopiarInformacionDeSnap(b2);
		
		ultimoBloqueInstanciado = nuevoBloque;
		snapActual = b1.buscarPuntoSnapLibre();
	
		Destroy(bloqueActual);
		bloqueActual = null;
	} 
	
	
	private void MoverBloque(EvaluarDesplazamiento<Vector3> evaluadorDesplazamiento)
	{
		// Before the first block is placed there is no current snap to move from.
		if(snapActual == null)
			return;
		// Every tagged snap point in the scene is fetched on each call.
		ts = GameObject.FindGameObjectsWithTag("PuntoSnap");
		// Sorted nearest-first, so the first candidate that passes every test is the closest one
		// in the asked direction.
		System.Array.Sort(ts, new OrdenadorDeBloquesPorDistancia(snapActual));
		for(int i=0; i < ts.Length; i++)
		{	
			Debug.Log("Evaluando punto "+i);
			// omitimos los puntos de si mismo
			if(ts[i].transform.parent == bloqueActual.transform)
			{
				Debug.Log("Omitido por pertenecer al mismo bloque seleccionado");
				continue;
			}
			
			
			Bloque b = ts[i].transform.parent.GetComponent<Bloque>();
			if(b.BloqueEstaOcupado(ts[i].name))
			{
				Debug.Log("Omitido por estar ocupado");
				continue;
			}	

			Vector3 direccionSnap = DireccionSegunSnap(ts[i].name);
			// Hacemos un testeo Physics para verificar que en esta posicion no haya nada
			Vector3 pos = ts[i].transform.position+ (direccionSnap);
			bool colision = Physics.CheckSphere(pos,0.05f);
			if(colision){
				Debug.Log("Omitido por contacto en la zona a ubicar "+i+" "+ts[i].name);
				posicionContacto = pos;
				continue;
			}
		 
			float alturaSuelo = Bloque.BuscarAlturaSuelo(ts[i].transform.position, capaSuelo);
			if(Mathf.Abs(alturaSuelo-ts[i].transform.position.y) < 0.01f)
			{
				Debug.Log("Omitido por quedar debajo del suelo");
				continue;
				// descartamos los puntos que estarian debajo del suelo
			}
			
		// seleccionamos aquel punto que se haya movido menos
			if(snapActual)
			{
				Vector3 desplazamiento = ts[i].transform.position - snapActual.position;
				// Only the first passing point is taken. If none passes, snapActual stays as it
				// was.
				if(evaluadorDesplazamiento(desplazamiento))
				{
					snapActual = ts[i].transform;
					break;	
				}
			}
		}
	}
	
	void OnDrawGizmos(){
		Gizmos.color = Color.white;
		if(snapActual)
		{
			Gizmos.DrawSphere(snapActual.position,1);
		}
		
	}
	
	
	private Vector3 DireccionSegunSnap(string snap)
	{
		// Unknown names give Vector3.zero, so the collision probe then sits on the snap point
		// itself.
		Vector3 dir = Vector3.zero;
		switch(snap){
		case "snapBackward":
			dir = Vector3.back;
			break;
		case "snapForward":
			dir = Vector3.forward;
			break;
		case "snapUp":
			dir = Vector3.up;
			break;
		case "snapDown":
			dir = Vector3.down;
			break;
		case "snapLeft":
			dir = Vector3.left;
			break;
		case "snapRight":
			dir = Vector3.right;
			break;
		}	
		return dir;
	}
	
	void FixedUpdate()
	{
		RaycastHit hit;  
		hit = new RaycastHit();
		// The ray runs from the mouse through the main camera for up to 1000 units and hits only
		// layers in mascaraColision.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast (ray, out hit, 1000, mascaraColision))
        {
			// The debug sphere marks the raw hit first and then jumps to the block's nearest snap
			// point when a block was hit.
			debugSphere.position = hit.point;
			// Only a collider two levels below the block object can belong to a block; a
			// shallower hierarchy, such as a ground collider, has no block to snap to.
			if(hit.collider.transform.parent == null || hit.collider.transform.parent.parent == null)
				return;
			Transform tramo = hit.collider.transform.parent.parent;
			Debug.Log(tramo.name);
			Bloque b = (tramo).gameObject.GetComponent<Bloque>();
			if(b){
				Debug.Log("Entrando en snap");
				debugSphere.position = b.BuscarPuntoSnapMasCercanoA(hit.point).position;
			}
        }
	}
	
	
}

/// <summary>
/// Orders snap-point GameObjects by ascending distance to a reference transform, for the Array.Sort
/// in MoverBloque.
/// </summary>
public class OrdenadorDeBloquesPorDistancia : IComparer {

	Transform referencia;
	public OrdenadorDeBloquesPorDistancia(Transform referencia)
	{	this.referencia = referencia;}
    int IComparer.Compare( System.Object x, System.Object y )  {
        GameObject b1 = (GameObject)x;
        GameObject b2 = (GameObject)y;
		
		Transform t1 = b1.transform, t2 = b2.transform;
		
		float distanciaT1 = Vector3.Distance(referencia.position, t1.position);
		float distanciaT2 = Vector3.Distance(referencia.position, t2.position);
		
        return Comparer<float>.Default.Compare( distanciaT1, distanciaT2 );
    }
}
