/*
 * Keeps a building block's links to up to six neighbouring blocks and its child snap points, and
 * moves the block onto the ground or against a neighbour's snap point. Snap points are direct
 * children tagged "PuntoSnap", and their names ("snapUp", "snapLeft" and so on) decide which
 * neighbour slot each stands for, so renaming them in AlinearSnapPoints after a rotation changes
 * that mapping. PegarASnapPoint aligns the block and fills the matching slot on both blocks, while
 * LimpiarPosiciones empties the slots on both sides.
 */
using System.Linq;
using UnityEngine;

public class Bloque : MonoBehaviour
{
	private bool _enElSuelo;

	/// <summary>
	/// Filled in Start and refreshed by several methods; its order follows the child order of the
	/// transform, which decides which free point buscarPuntoSnapLibre returns first.
	/// </summary>
	public Transform[] puntosDeSnap;

	public int indice;

	public int idOnline;

	/// <summary>
	/// The six slots are keyed by snap point names; EstablecerSnapOcupado and BloqueEstaOcupado
	/// translate a name to its slot, and any other name matches none.
	/// </summary>
	public Bloque bloqueArriba;

	public Bloque bloqueAbajo;

	public Bloque bloqueIzquierda;

	public Bloque bloqueDerecha;

	public Bloque bloqueAdelante;

	public Bloque bloqueAtras;

	public LayerMask capaSuelo = 256;

	public bool enElSuelo => _enElSuelo;

	private void Start()
	{
		BuscarPuntosDeSnap();
	}

	public void BuscarPuntosDeSnap()
	{
		// Enumerating a Transform yields only its direct children, so tagged grandchildren are not
		// found.
		puntosDeSnap = base.transform.Cast<Transform>().Where((Transform c) => c.gameObject.tag == "PuntoSnap").ToArray();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Raises the block, never lowers it, until its lowest snap point is no lower than the ground
	/// found straight below its pivot.
	/// </summary>
	public void PegarAlSuelo()
	{
		float yFinal = BuscarAlturaSuelo();
		MoverTodosLosSnapsArribaDelSuelo(new Vector3(base.transform.position.x, yFinal, base.transform.position.z));
	}

	/// <summary>
	/// Casts from height 10 straight down for 100 units, so only ground between y=10 and y=-90
	/// counts; with no hit the input height comes back unchanged.
	/// </summary>
	public static float BuscarAlturaSuelo(Vector3 posicionActual, LayerMask capaSuelo)
	{
		float result = posicionActual.y;
		Vector3 origin = new Vector3(posicionActual.x, 10f, posicionActual.z);
		if (Physics.Raycast(origin, Vector3.down, out var hitInfo, 100f, capaSuelo))
		{
			result = hitInfo.point.y;
		}
		return result;
	}

	private float BuscarAlturaSuelo()
	{
		return BuscarAlturaSuelo(base.transform.position, capaSuelo);
	}

	/// <summary>
	/// Each pass reads positions after earlier raises, because snap points are children and move
	/// with the block. Example: ground at 0, points at -0.5 then -1; the first raises by 0.5, the
	/// second now sits at -0.5 and raises another 0.5, leaving the lowest point on the ground.
	/// </summary>
	private void MoverTodosLosSnapsArribaDelSuelo(Vector3 alturaSuelo)
	{
		foreach (Transform puntoSnap in puntosDeSnap)
		{
			float alturaSobreSuelo = puntoSnap.position.y - alturaSuelo.y;
			if (alturaSobreSuelo < 0f)
			{
				base.transform.position += new Vector3(0f, 0f - alturaSobreSuelo, 0f);
			}
		}
	}

	/// <summary>
	/// Ties keep the earlier point; returns null when the block has no snap points.
	/// </summary>
	public Transform BuscarPuntoSnapMasCercanoA(Vector3 punto)
	{
		// Refreshes the list first so children added since Start are included.
		BuscarPuntosDeSnap();
		float distanciaMinima = float.MaxValue;
		Transform result = null;
		foreach (Transform puntoSnap in puntosDeSnap)
		{
			float distancia = Vector3.Distance(punto, puntoSnap.position);
			if (distancia < distanciaMinima)
			{
				distanciaMinima = distancia;
				result = puntoSnap;
			}
		}
		return result;
	}

	/// <summary>
	/// Takes over b's six neighbour references and, for each own snap point lying within 0.01 of
	/// one of b's, b's name for it, so this block's labels match b's orientation. The neighbours
	/// themselves are not changed to point at this block.
	/// </summary>
	public void CopiarInformacionDeSnap(Bloque b)
	{
		Debug.Log("Copiando info de snap");
		bloqueArriba = b.bloqueArriba;
		bloqueAbajo = b.bloqueAbajo;
		bloqueIzquierda = b.bloqueIzquierda;
		bloqueDerecha = b.bloqueDerecha;
		bloqueAdelante = b.bloqueAdelante;
		bloqueAtras = b.bloqueAtras;
		BuscarPuntosDeSnap();
		foreach (Transform puntoSnap in puntosDeSnap)
		{
			foreach (Transform puntoSnapDeB in b.puntosDeSnap)
			{
				if (Vector3.Distance(puntoSnap.position, puntoSnapDeB.position) < 0.01)
				{
					puntoSnap.name = puntoSnapDeB.name;
				}
			}
		}
	}

	/// <summary>
	/// Returns the first point, in puntosDeSnap order, whose named slot is empty, or null; points
	/// with other names are skipped. It reads the cached list, so BuscarPuntosDeSnap must have run.
	/// </summary>
	public Transform buscarPuntoSnapLibre()
	{
		Transform puntoLibre = null;
		foreach (Transform puntoSnap in puntosDeSnap)
		{
			if (puntoLibre != null)
			{
				break;
			}
			switch (puntoSnap.name)
			{
			case "snapUp":
				if (bloqueArriba == null)
				{
					puntoLibre = puntoSnap;
				}
				break;
			case "snapDown":
				if (bloqueAbajo == null)
				{
					puntoLibre = puntoSnap;
				}
				break;
			case "snapLeft":
				if (bloqueIzquierda == null)
				{
					puntoLibre = puntoSnap;
				}
				break;
			case "snapRight":
				if (bloqueDerecha == null)
				{
					puntoLibre = puntoSnap;
				}
				break;
			case "snapForward":
				if (bloqueAdelante == null)
				{
					puntoLibre = puntoSnap;
				}
				break;
			case "snapBackward":
				if (bloqueAtras == null)
				{
					puntoLibre = puntoSnap;
				}
				break;
			}
		}
		Debug.Log("Snap encontrado " + puntoLibre);
		return puntoLibre;
	}

	/// <summary>
	/// An unrecognised name gives an empty string.
	/// </summary>
	private string ObtenerSnapOpuesto(string snap)
	{
		string result = string.Empty;
		switch (snap)
		{
		case "snapBackward":
			result = "snapForward";
			break;
		case "snapForward":
			result = "snapBackward";
			break;
		case "snapUp":
			result = "snapDown";
			break;
		case "snapDown":
			result = "snapUp";
			break;
		case "snapLeft":
			result = "snapRight";
			break;
		case "snapRight":
			result = "snapLeft";
			break;
		}
		return result;
	}

	/// <summary>
	/// Places this block so its snap point facing snapActual lands on it, then links both blocks.
	/// Example: snapActual is a neighbour's "snapRight" and this block's "snapLeft" sits at pivot +
	/// (-1,0,0), so the pivot moves to snapActual + (1,0,0). Without an opposite point it returns
	/// without moving or linking.
	/// </summary>
	public void PegarASnapPoint(Transform snapActual)
	{
		string snap = ObtenerSnapOpuesto(snapActual.name);
		Transform puntoOpuesto = null;
		foreach (Transform puntoSnap in puntosDeSnap)
		{
			if (puntoSnap.name.Equals(snap))
			{
				Debug.Log("Asignando");
				puntoOpuesto = puntoSnap;
				break;
			}
		}
		if (puntoOpuesto == null)
		{
			Debug.Log("t es null salir buscado " + snap);
			return;
		}
		// Subtracting the point's offset from the target puts the pivot where that point coincides
		// with snapActual.
		Vector3 desplazamientoPunto = puntoOpuesto.position - base.transform.position;
		base.transform.position = snapActual.position - desplazamientoPunto;
		// snapActual must be a direct child of a Bloque, or bloqueVecino is null and the next call
		// throws.
		Bloque bloqueVecino = snapActual.parent.gameObject.GetComponent<Bloque>();
		EstablecerSnapOcupado(snap, bloqueVecino);
		bloqueVecino.EstablecerSnapOcupado(snapActual.name, this);
	}

	/// <summary>
	/// For each filled slot it first clears the neighbour's opposite slot, then its own; Unity's
	/// bool conversion treats destroyed blocks as empty.
	/// </summary>
	public void LimpiarPosiciones()
	{
		if (bloqueArriba && bloqueArriba.bloqueAbajo)
		{
			bloqueArriba.bloqueAbajo = null;
		}
		if (bloqueArriba)
		{
			bloqueArriba = null;
		}
		if (bloqueAbajo && bloqueAbajo.bloqueArriba)
		{
			bloqueAbajo.bloqueArriba = null;
		}
		if (bloqueAbajo)
		{
			bloqueAbajo = null;
		}
		if (bloqueIzquierda && bloqueIzquierda.bloqueDerecha)
		{
			bloqueIzquierda.bloqueDerecha = null;
		}
		if (bloqueIzquierda)
		{
			bloqueIzquierda = null;
		}
		if (bloqueDerecha && bloqueDerecha.bloqueIzquierda)
		{
			bloqueDerecha.bloqueIzquierda = null;
		}
		if (bloqueDerecha)
		{
			bloqueDerecha = null;
		}
		if (bloqueAdelante && bloqueAdelante.bloqueAtras)
		{
			bloqueAdelante.bloqueAtras = null;
		}
		if (bloqueAdelante)
		{
			bloqueAdelante = null;
		}
		if (bloqueAtras && bloqueAtras.bloqueAdelante)
		{
			bloqueAtras.bloqueAdelante = null;
		}
		if (bloqueAtras)
		{
			bloqueAtras = null;
		}
	}

	public void GirarBloqueArriba()
	{
		// Post-multiplying turns the block about its own local axis, not the world axis.
		base.transform.rotation *= Quaternion.AngleAxis(-90f, new Vector3(1f, 0f, 0f));
		AlinearSnapPoints();
	}

	public void GirarBloqueAbajo()
	{
		base.transform.rotation *= Quaternion.AngleAxis(90f, new Vector3(1f, 0f, 0f));
		AlinearSnapPoints();
	}

	public void GirarBloqueIzquierda()
	{
		base.transform.rotation *= Quaternion.AngleAxis(-90f, new Vector3(0f, 1f, 0f));
		AlinearSnapPoints();
	}

	public void GirarBloqueDerecha()
	{
		base.transform.rotation *= Quaternion.AngleAxis(90f, new Vector3(0f, 1f, 0f));
		AlinearSnapPoints();
	}

	/// <summary>
	/// The point nearest a probe 2 units along each world axis from the pivot takes that axis's
	/// name, so after a turn the names again mean world directions. Needs snap-point children,
	/// since the nearest lookup returns null without them; if two probes pick the same point, the
	/// later name wins.
	/// </summary>
	public void AlinearSnapPoints()
	{
		Transform puntoSnap = BuscarPuntoSnapMasCercanoA(base.transform.position + Vector3.forward * 2f);
		puntoSnap.name = "snapForward";
		puntoSnap = BuscarPuntoSnapMasCercanoA(base.transform.position + Vector3.back * 2f);
		puntoSnap.name = "snapBackward";
		puntoSnap = BuscarPuntoSnapMasCercanoA(base.transform.position + Vector3.left * 2f);
		puntoSnap.name = "snapLeft";
		puntoSnap = BuscarPuntoSnapMasCercanoA(base.transform.position + Vector3.right * 2f);
		puntoSnap.name = "snapRight";
		puntoSnap = BuscarPuntoSnapMasCercanoA(base.transform.position + Vector3.up * 2f);
		puntoSnap.name = "snapUp";
		puntoSnap = BuscarPuntoSnapMasCercanoA(base.transform.position + Vector3.down * 2f);
		puntoSnap.name = "snapDown";
	}

	/// <summary>
	/// Unknown names change nothing.
	/// </summary>
	private void EstablecerSnapOcupado(string snap, Bloque objeto)
	{
		switch (snap)
		{
		case "snapBackward":
			bloqueAtras = objeto;
			break;
		case "snapForward":
			bloqueAdelante = objeto;
			break;
		case "snapUp":
			bloqueArriba = objeto;
			break;
		case "snapDown":
			bloqueAbajo = objeto;
			break;
		case "snapLeft":
			bloqueIzquierda = objeto;
			break;
		case "snapRight":
			bloqueDerecha = objeto;
			break;
		}
	}

	/// <summary>
	/// Unknown names report the slot as free.
	/// </summary>
	public bool BloqueEstaOcupado(string nombre)
	{
		bool result = false;
		switch (nombre)
		{
		case "snapBackward":
			result = bloqueAtras != null;
			break;
		case "snapForward":
			result = bloqueAdelante != null;
			break;
		case "snapUp":
			result = bloqueArriba != null;
			break;
		case "snapDown":
			result = bloqueAbajo != null;
			break;
		case "snapLeft":
			result = bloqueIzquierda != null;
			break;
		case "snapRight":
			result = bloqueDerecha != null;
			break;
		}
		return result;
	}
}
