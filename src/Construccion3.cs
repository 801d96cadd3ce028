using UnityEngine;
using System;

public class Construccion3 : MonoBehaviour
{
	public LayerMask capaSuelo=256;
	public LayerMask mascaraColision=(1<<8 | 1<<10);
	private bool enSnap;
	private Transform puntoSnap;
	private Vector3 offsetBloqueActual=new Vector3(0,0,3);
	public int numBloquesInstanciados;
	public Transform jugador;
	[SerializeField]
	public BloqueConstruccion[] bloques;
	public GameObject bloqueActual;
	private GameObject ultimoBloqueInstanciado;
	private Quaternion rotacionBloque=Quaternion.identity;
	public Transform snapActual;
	public const float DISTANCIA_MINIMA_MOVIMIENTO=0.1f;
	private Vector3 posicionContacto;
	public Transform debugSphere;
	public GameObject[] ts;

	void Start()
	{
		numBloquesInstanciados=0;
	}
	void Update()
	{
		if (bloqueActual!=null)
		{
			Bloque bloqueController = bloqueActual.GetComponent<Bloque>();
			if (enSnap)
			{
				Debug.Log("Snapeando "+puntoSnap.name);
				bloqueController.LimpiarPosiciones();
				bloqueController.PegarASnapPoint(puntoSnap);
			}
			else
			{
				// With no snap, the preview follows the last ray hit point and is then put down on
				// the ground.
				bloqueActual.transform.position=PosicionSnapActual;
				bloqueController.LimpiarPosiciones();
				bloqueController.PegarAlSuelo();
			}
		}
	}

	public void SeleccionarBloque(ConstruccionGUI3 cg)
	{
		offsetBloqueActual=jugador.position+ jugador.rotation*new Vector3(0,0,3);
		if (cg.ObjetoSeleccionado>0)
		{
			if (bloqueActual) Destroy(bloqueActual);
			// ObjetoSeleccionado counts from 1, and 0 means no selection, so the array index is
			// one less.
			bloqueActual=(GameObject)Instantiate(bloques[cg.ObjetoSeleccionado-1].prefabSeleccionado,Vector3.zero,Quaternion.identity);
			// Layer 0 keeps the preview out of mascaraColision (layers 8 and 10), so the ray does
			// not pick it up.
			bloqueActual.layer=0;
			jugador.gameObject.SendMessage("CamaraDeConstruccion",1,SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (bloqueActual) Destroy(bloqueActual);
			bloqueActual=null;
			jugador.gameObject.SendMessage("CamaraDeConstruccion",0,SendMessageOptions.DontRequireReceiver);
		}
	}

	public void MoverAtras()
	{
		MoverBloque((Vector3 v) => {return v.z<-DISTANCIA_MINIMA_MOVIMIENTO; });
	}

	public void MoverAdelante()
	{
		MoverBloque((Vector3 v) => {return v.z>DISTANCIA_MINIMA_MOVIMIENTO; });
	}
	
	public void MoverIzquierda()
	{
		MoverBloque((Vector3 v) => {return v.x<-DISTANCIA_MINIMA_MOVIMIENTO; });
	}
	
	public void MoverDerecha()
	{
		MoverBloque((Vector3 v) => {return v.x>DISTANCIA_MINIMA_MOVIMIENTO; });
	}
	
	public void MoverArriba()
	{
		Debug.Log("moviendo arriba");
		MoverBloque((Vector3 v) => {return v.y>DISTANCIA_MINIMA_MOVIMIENTO; });
	}
	
	public void MoverAbajo()
	{
		Debug.Log ("Moviendo abajo");
		MoverBloque((Vector3 v) => {return v.y<-DISTANCIA_MINIMA_MOVIMIENTO; });
	}

	public void RotarIzquierda()
	{

		Bloque bloqueController = bloqueActual.GetComponent<Bloque>();
		bloqueController.GirarBloqueIzquierda();
	}

	public void RotarDerecha()
	{
		Bloque bloqueController = bloqueActual.GetComponent<Bloque>();
		bloqueController.GirarBloqueDerecha();
	}

	public void RotarArriba()
	{
		Bloque bloqueController = bloqueActual.GetComponent<Bloque>();
		bloqueController.GirarBloqueArriba();
	}

	public void RotarAbajo()
	{
		Bloque bloqueController = bloqueActual.GetComponent<Bloque>();
		bloqueController.GirarBloqueAbajo();
	}

	public void Posicionar(ConstruccionGUI3 cg)
	{
		// The count rises before anything is instantiated, so it also counts a call that fails
		// later on.
		numBloquesInstanciados++;
		GameObject nuevoBloque = (GameObject)Instantiate(bloques[cg.ObjetoSeleccionado-1].prefab,bloqueActual.transform.position,bloqueActual.transform.rotation);
		Bloque bloqueController = nuevoBloque.GetComponent<Bloque>();
		Bloque controladorBloqueActual= bloqueActual.GetComponent<Bloque>();
		bloqueController.CopiarInformacionDeSnap(controladorBloqueActual);
		ultimoBloqueInstanciado=nuevoBloque;
		// The next move starts from a free snap point on the block just placed.
		snapActual=bloqueController.buscarPuntoSnapLibre();
		Destroy (bloqueActual);
		bloqueActual=null;
	}

	private Vector3 PosicionSnapActual;

	private void MoverBloque(EvaluarDesplazamiento<Vector3> evaluadorDesplazamiento)
	{
		// Every object tagged PuntoSnap is expected to have a parent holding a Bloque component,
		// which is read below.
		// Before the first block is placed there is no current snap to move from.
		if (snapActual==null) return;
		ts = GameObject.FindGameObjectsWithTag("PuntoSnap");
		// Sorting by distance to snapActual makes the loop below pick the nearest free point that
		// passes the direction test.
		Array.Sort(ts,new OrdenadorDeBloquesPorDistancia(snapActual));
		for(int i=0;i<ts.Length;i++)
		{
			/** 
			 * Las siguientes planchas previenen el insertar un bloque en regiones que estan 
			 * ocupadas por otro bloque o por el suelo.
			 * */
			Debug.Log("Evaluando punto "+i);
			if (ts[i].transform.parent==bloqueActual.transform) 
			{
				Debug.Log("Omitido por pertenecer al mismo bloque seleccionado");
				continue;
			}
			Bloque parentBloqueTemporal = ts[i].transform.parent.GetComponent<Bloque>();
			if (parentBloqueTemporal.BloqueEstaOcupado(ts[i].name))
			{
				Debug.Log("Omitido por estar ocupado");
				continue;
			}
			// A snap name outside the six known ones gives Vector3.zero, so the probe lands on the
			// snap point itself.
			Vector3 ubicacionTentativa = ts[i].transform.position+DireccionSegunSnap(ts[i].name);
			//Comprueba un contacto en una esfera de 5cm de radio.
			if (Physics.CheckSphere(ubicacionTentativa,0.05f))
			{
				Debug.Log("Omitido por contacto en la zona a ubicar "+i+" "+ts[i].name);
				posicionContacto=ubicacionTentativa;
				continue;
			}
			//compruebo si el punto de snap que admitiria el nuevo bloque está por debajo del suelo. 
			//Este comprobador sirve en cuestas.
			float alturaSueloSegunPunto=Bloque.BuscarAlturaSuelo(ts[i].transform.position,capaSuelo);
			// Skips a snap point that sits within 0.01 of the ground height found under it, so a
			// new block is never offered at ground level, including on slopes.
			if (Mathf.Abs(alturaSueloSegunPunto-ts[i].transform.position.y)<0.01f)
			{
				Debug.Log("Omitido por quedar debajo del suelo");
				continue;
			}
			/** Fin del evaluador que previene los atravezamientos o inserciones en suelo */
			
			if (snapActual!=null)
			{
				//Encuentra la distancia entre el snap actual y el snap que se está evaluando. 
				Vector3 distanciaDesplazamiento = ts[i].transform.position-snapActual.position;

				//Se utiliza un delegado (evaluadorDesplazamiento) para verificar si el movimiento es valido
				if (evaluadorDesplazamiento(distanciaDesplazamiento))
				{
					snapActual= ts[i].transform;
					return;
				}
			}
		}	
	}

	void OnDrawGizmos()
	{
		Gizmos.color=Color.white;
		if (snapActual)
		{
			Gizmos.DrawSphere(snapActual.position,1);
		}
	}

	private  Vector3 DireccionSegunSnap(string snap)
	{
		Vector3 direccion=Vector3.zero;
		switch(snap)
		{
		case "snapBackward":
			direccion=Vector3.back;
			break;
		case "snapForward":
			direccion=Vector3.forward;
			break;
		case "snapUp":
			direccion=Vector3.up;
			break;
		case "snapDown":
			direccion=Vector3.down;
			break;
		case "snapLeft":
			direccion=Vector3.left;
			break;
		case "snapRight":
			direccion=Vector3.right;
			break;
		}
		return direccion;
	}

	void FixedUpdate()
	{
		Ray ray =Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits;
		hits=Physics.RaycastAll(ray,1000,mascaraColision);
		enSnap = false;

		foreach(RaycastHit impacto in hits)
		{	
			// enSnap is reset before the loop and for each hit, so only a hit on a block other
			// than the preview leaves it true.
			enSnap = false;
			// The collider is taken to sit two levels below the block's root, which is where the
			// Bloque component is looked up; a shallower collider, such as the ground, gives null.
			Transform objHit = impacto.collider.transform.parent != null ? impacto.collider.transform.parent.parent : null;
			if(objHit!=null && bloqueActual!=null && objHit != bloqueActual.transform)
			{
				PosicionSnapActual=impacto.point;
				Bloque bloqueImpactado = objHit.gameObject.GetComponent<Bloque>();
				if (bloqueImpactado)
				{
					enSnap=true;
					puntoSnap=bloqueImpactado.BuscarPuntoSnapMasCercanoA(impacto.point);
					PosicionSnapActual=puntoSnap.position;
					// RaycastAll gives its hits in no set order, so the block that is used is the
					// first qualifying one in the array, not always the closest.
					break;
				}
			}


		}
	}

	[Serializable]
	public class BloqueConstruccion
	{
		public GameObject prefab;
		public GameObject prefabSeleccionado;
	}
}
