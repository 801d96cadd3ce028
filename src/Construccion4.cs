/*
 * Lets the player place, move, edit and delete building blocks, and keeps their layout in step
 * with a server. A GUI choice spawns a preview copy (prefabSeleccionado), which Update moves each
 * frame to the pointer or to a snap point of another block. Posicionar swaps the preview for the
 * real prefab and sends its pose and material through a ConectorAPI found by the tag
 * "comunicacion". Server results come back as notifications that fill the player's stock, store
 * server ids on placed blocks, or rebuild the whole scene. State moves between kNinguno,
 * kPosicionar and kSubmenu, and each change is timestamped so that clicks within one second of it
 * are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Construccion4 : MonoBehaviour, INotificable
{

    public Camera camaraReferencia;

    /// <summary>
    /// Ground mask, by default only bit 8 (layer 8); MoverBloque uses it to find the ground height
    /// under snap points.
    /// </summary>
    public LayerMask capaSuelo = 1 << 8;
    /// <summary>
    /// Mask for the pointer raycast, by default layers 8 and 10.
    /// </summary>
    public LayerMask mascaraColision = (1 << 8) | (1 << 10);

    /// <summary>
    /// A candidate snap point counts as lying in a direction only if its offset on that axis is
    /// larger than this. For example, for MoverAdelante an offset of (0, 0, 0.05) is rejected and
    /// (0, 0, 1) is accepted.
    /// </summary>
    public const float DISTANCIA_MINIMA_MOVIMIENTO = 0.1f;

    /// <summary>
    /// Written by ActualizarPuntero and read by Update in the same frame; puntoSnap only has
    /// meaning while enSnap is true.
    /// </summary>
    private bool enSnap = false;
    private Transform puntoSnap;

	/// <summary>
	/// Set to 0 in Start and incremented by both placement paths; Posicionar uses it as the local
	/// indice of each new block.
	/// </summary>
	public int numBloquesInstanciados;

	private UnityEngine.Vector3 offsetBloqueActual = new Vector3(0, 0, 3);
	private UnityEngine.Quaternion rotacionBloque = Quaternion.identity;

    public Transform jugador;

	[System.Serializable]
	public class BloqueConstruccion
	{
		/// <summary>
		/// Matched against the GUI selection and against the server's "itemtienda" and "bloque"
		/// ids.
		/// </summary>
		public int idItem;
		public GameObject prefab;
		/// <summary>
		/// The preview variant; Posicionar finds the entry again by this prefab's name.
		/// </summary>
		public GameObject prefabSeleccionado;
		/// <summary>
		/// Set from the server's "cantidad"; SeleccionarBloque refuses any entry at 0 or below.
		/// </summary>
		public int cantidadDisponible;
	}

	[System.Serializable]
	public class BloqueConstruido
	{
		/// <summary>
		/// Stays 0 until the block has a server id; the request includes "id" only when this is
		/// above 0.
		/// </summary>
		public int idOnline;
		public int idBloque;
		public float posicionX;
		public float posicionY;
		public float posicionZ;
		public float rotacionX;
		public float rotacionY;
		public float rotacionZ;
		public int material;
		public int idPosicionado = -1;
	}

	[SerializeField]
	public BloqueConstruccion[] bloques;

	[SerializeField]
	public List<BloqueConstruccion> bloquesDisponibles = new List<BloqueConstruccion>();

	/// <summary>
	/// The preview being placed or edited, null when there is none. Rotar*, DestruirBloque,
	/// Posicionar and MoverBloque assume it is set.
	/// </summary>
	public GameObject bloqueActual;

	private GameObject ultimoBloqueInstanciado;
    /// <summary>
    /// Origin for the Mover* methods; each placement sets it to a free snap point of the block just
    /// placed.
    /// </summary>
    public Transform snapActual;

    private Vector3 posicionContacto;

    public Transform debugSphere;
    public GameObject[] ts;

    /// <summary>
    /// Pointer target: either a raycast hit point or the position of the nearest snap point. Frames
    /// with no qualifying hit keep the previous value.
    /// </summary>
    private Vector3 PosicionSnapActual;

    public enum EstadosConstruccion
    {
        kNinguno,
        kPosicionar,
        kSubmenu
    }

    public EstadosConstruccion estadoActual;

    public EstadosConstruccion EstadoActual
    {
        // Only this setter stamps tiempoDeCambio, and only when the state actually changes.
        // Writing estadoActual directly skips the stamp.
        get { return estadoActual; }
        set { if (value != estadoActual)
            {
                estadoActual = value;
                tiempoDeCambio = Time.time;
            } }
    }

    private float tiempoDeCambio;

    // Use this for initialization
    void Start()
    {
        numBloquesInstanciados = 0;
        // The three subscriptions are handled in RecibirNotificacion.
        NotificationCentre.AgregarObservador(this, "Jugador.ItemsRecuperados");
        NotificationCentre.AgregarObservador(this, "Construccion.BloquePosicionadoEnServidor");
        NotificationCentre.AgregarObservador(this, "Construccion.BloquesConstruidosRecuperados");
    }

    public bool construir;

    private Vector3 downPosition = Vector3.zero;

    // Update is called once per frame
    void Update()
    {
        // The pointer is read here, once per frame: mouse button events only hold for the frame
        // they happen in, and FixedUpdate may run zero or several times in a frame.
        ActualizarPuntero();

        if (bloqueActual != null)
        {

            // While in kPosicionar, the preview either sticks to the snap point found this frame
            // or moves to the pointer target and is set against the ground. LimpiarPosiciones is
            // called before either.
            Bloque bloqueActualInfo = bloqueActual.GetComponent<Bloque>();

            if (estadoActual == EstadosConstruccion.kPosicionar)
            {
                if (enSnap)
                {
                    Debug.Log("Snapeando " + puntoSnap.name);
                    bloqueActualInfo.LimpiarPosiciones();
                    bloqueActualInfo.PegarASnapPoint(puntoSnap);
                }
                else
                {
                    bloqueActual.transform.position = PosicionSnapActual;
                    bloqueActualInfo.LimpiarPosiciones();
                    bloqueActualInfo.PegarAlSuelo();
                }

                // Suelta el bloque
                if (Time.time - tiempoDeCambio > 1.0f && Input.GetMouseButtonUp(0))
                {

                    // Release leads to kSubmenu, where Update stops moving the preview until
                    // SeguirMoviendo or Posicionar is called.
                    EstadoActual = EstadosConstruccion.kSubmenu;
                }
            }
        }
    }

    public void SeguirMoviendo()
    {
        // Has no effect in any state other than kSubmenu.
        if (estadoActual == EstadosConstruccion.kSubmenu)
        {
            EstadoActual = EstadosConstruccion.kPosicionar;
        }
    }

    /// <summary>
    /// Turns a placed block into an editable preview. It keeps the block's pose, material, indice
    /// and idOnline, so a later Posicionar sends the same server id. The block's type must be in
    /// bloquesDisponibles; otherwise nothing happens. The original is destroyed, and the preview
    /// starts in kSubmenu.
    /// </summary>
    public void SeleccionarBloqueConGameObject(GameObject g)
    {

        // Busca si es un bloque original
        string nombreOriginalBloque = g.name.Replace("(Clone)", string.Empty);
        // For example, an instance named "Cubo(Clone)" is looked up as "Cubo" against the
        // placed-prefab names.
        BloqueConstruccion original = BloqueConNombre(nombreOriginalBloque);

        // No se encontró un bloque así en nuestra lista de bloques conocidos
        if (original == null)
        {
            return;
        }

        bloqueActual = (GameObject)Instantiate(original.prefabSeleccionado, g.transform.position, g.transform.rotation);
        // Only the root object's layer is changed here.
        bloqueActual.layer = 0;
        EstadoActual = EstadosConstruccion.kSubmenu;

        // Sincroniza los materiales
        AlternarMaterial materialsNuevo = g.GetComponent<AlternarMaterial>();

        if (materialsNuevo)
        {
            AlternarMaterial materialActual = bloqueActual.GetComponent<AlternarMaterial>();

            if (materialActual)
            {
                materialActual.EstablecerMaterial(materialsNuevo.materialActual);
            }
        }

        Bloque bloqueComparar = g.GetComponent<Bloque>();
        Bloque bloqueActualInfo = bloqueActual.GetComponent<Bloque>();

        bloqueActualInfo.indice = bloqueComparar.indice;
        bloqueActualInfo.idOnline = bloqueComparar.idOnline;

        Destroy(g);

    }

	/// <summary>
	/// Compares against placed-prefab names, while BloqueSeleccionadoConNombre compares against
	/// preview-prefab names; both return the first match or null.
	/// </summary>
	public BloqueConstruccion BloqueConNombre(string nombre)
	{
		foreach (BloqueConstruccion bl in bloquesDisponibles)
		{
			if (bl.prefab.name == nombre)
			{
				return bl;
			}
		}

		return null;
	}

	public BloqueConstruccion BloqueSeleccionadoConNombre(string nombre)
	{
		foreach (BloqueConstruccion bl in bloquesDisponibles)
		{
			if (bl.prefabSeleccionado.name == nombre)
			{
				return bl;
			}
		}

		return null;
	}

    /// <summary>
    /// A selection of 0 clears any preview and returns to kNinguno. A positive id with no catalog
    /// entry or no stock resets the GUI back to 0. The player is told to switch camera with 1 on
    /// select and 0 on clear; DontRequireReceiver means no error if nothing handles it.
    /// </summary>
    public void SeleccionarBloque(ConstruccionGUI4 cg)
    {
		offsetBloqueActual = jugador.position + jugador.rotation * new Vector3 (0f, 0f, 3f);
		
        // cg.ObjetoSeleccionado == 0 -> Ninguno
        if (cg.ObjetoSeleccionado > 0)
        {
            BloqueConstruccion bloqueConstruccion = BuscarBloqueDeConstrucion(cg.ObjetoSeleccionado);

            if (bloqueConstruccion == null)
            {
                cg.ObjetoSeleccionado = 0;
                return;
            }

            if (bloqueConstruccion.cantidadDisponible <= 0)
            {
                cg.ObjetoSeleccionado = 0;
                return;
            }

            if (bloqueActual)
            {
                Destroy(bloqueActual);
            }
            // The preview is spawned at the origin; Update moves it to the pointer target from the
            // next frame in kPosicionar.
            bloqueActual = (GameObject)Instantiate(bloqueConstruccion.prefabSeleccionado, Vector3.zero, Quaternion.identity);
            bloqueActual.layer = 0;
            EstadoActual = EstadosConstruccion.kPosicionar;

            jugador.gameObject.SendMessage("CamaraDeConstruccion", 1, SendMessageOptions.DontRequireReceiver);
            AlternarMaterial alternarMateriales = bloqueActual.GetComponent<AlternarMaterial>();

            if (alternarMateriales != null)
            {
                alternarMateriales.SeleccionarMaterial();
            }
        }

        // Si no ha seleccionado nada y tiene algo seleccionado, lo destruye todo
        else
        {
            if (bloqueActual)
            {
                Destroy(bloqueActual);
            }
            bloqueActual = null;
            EstadoActual = EstadosConstruccion.kNinguno;
            jugador.gameObject.SendMessage("CamaraDeConstruccion", 0, SendMessageOptions.DontRequireReceiver);
        }
    }

    #region Movimiento

    public void MoverAtras()
    {
        // Each Mover* passes a test on the world-space offset from snapActual to a candidate
        // point. MoverBloque moves to the first candidate that passes.
        MoverBloque((Vector3 v) =>
        {
            return v.z < -DISTANCIA_MINIMA_MOVIMIENTO;	
        });
    }

    public void MoverAdelante()
    {
        MoverBloque((Vector3 v) =>
        {
            return v.z > DISTANCIA_MINIMA_MOVIMIENTO;
        });
    }

    public void MoverIzquierda()
    {
        MoverBloque((Vector3 v) =>
        {
            return v.x < -DISTANCIA_MINIMA_MOVIMIENTO;
        });
    }

    public void MoverDerecha()
    {
        MoverBloque((Vector3 v) =>
        {
            return v.x > DISTANCIA_MINIMA_MOVIMIENTO;
        });
    }

    public void MoverArriba()
    {
        Debug.Log("moviendo arriba");
        MoverBloque((Vector3 v) =>
        {
            return v.y > DISTANCIA_MINIMA_MOVIMIENTO;
        });
    }

    public void MoverAbajo()
    {
        Debug.Log("Moviendo abajo");
        MoverBloque((Vector3 v) =>
        {
            return v.y < -DISTANCIA_MINIMA_MOVIMIENTO;
        });
    }

    public void RotarIzquierda()
    {
        // Each rotation acts on the current preview's Bloque, so a preview must exist.
        Bloque bloque = bloqueActual.GetComponent<Bloque>();
        bloque.GirarBloqueIzquierda();
    }

    public void RotarDerecha()
    {
        Bloque bloque = bloqueActual.GetComponent<Bloque>();
        bloque.GirarBloqueDerecha();
    }

    public void RotarArriba()
    {
        Bloque bloque = bloqueActual.GetComponent<Bloque>();
        bloque.GirarBloqueArriba();
    }

    public void RotarAbajo()
    {
        Bloque bloque = bloqueActual.GetComponent<Bloque>();
        bloque.GirarBloqueAbajo();
    }

	#endregion

	/// <summary>
	/// Switches between the construction camera and the player. The camera object is activated in
	/// both cases, and only its enabled flags follow habilitado. Turning the mode on also requests
	/// the current stock.
	/// </summary>
	public void HabilitarModoConstruir(bool habilitado)
	{

		CamaraConstruccion cc = camaraReferencia.GetComponent<CamaraConstruccion>();
		cc.enabled = habilitado;
		camaraReferencia.enabled = habilitado;
		camaraReferencia.gameObject.SetActive (true);
		construir = habilitado;

		jugador.gameObject.SetActive (!habilitado);

		if (habilitado) {
			ConsultarBloquesDisponibles();
		}
	}

	public void ConsultarBloquesDisponibles()
	{
		Debug.Log ("Consultando items de construccion disponibles");

		// Does nothing when no object with this tag exists. The stock is applied when
		// "Jugador.ItemsRecuperados" is received.
		GameObject conector = GameObject.FindGameObjectWithTag ("comunicacion");

		if (conector)
		{
			ConectorAPI conectorAPI = conector.GetComponent<ConectorAPI>();
			conectorAPI.ObtenerItemsDeInventario();
		}
	}

	/// <summary>
	/// Builds one real block from a server record. The type is looked up in the full catalog, so
	/// stock does not matter. The rotation is rebuilt from Euler degrees, and the local indice and
	/// server id come from the payload. The counter is incremented even when the type is unknown.
	/// </summary>
	public void PosicionarBloqueDeApi(SimpleJSON.JSONNode payloadBloque)
	{
		numBloquesInstanciados ++;
		BloqueConstruccion original = BuscarBloqueDeConstrucion(payloadBloque["bloque"].AsInt);

		if (original == null)
		{
			return;
		}

		GameObject bloqueInstalado = (GameObject)Instantiate(original.prefab, new UnityEngine.Vector3(payloadBloque["posicionX"].AsFloat, payloadBloque["posicionY"].AsFloat, payloadBloque["posicionZ"].AsFloat), UnityEngine.Quaternion.Euler(payloadBloque["rotacionX"].AsFloat, payloadBloque["rotacionY"].AsFloat, payloadBloque["rotacionZ"].AsFloat));

		Bloque bloqueInfo = bloqueInstalado.GetComponent<Bloque>();
		bloqueInfo.indice = payloadBloque["indiceUnity"].AsInt;
		bloqueInfo.idOnline = payloadBloque["id"].AsInt;

		AlternarMaterial am = bloqueInstalado.GetComponent<AlternarMaterial>();

		if (am)
		{
			Debug.Log("ESTABLECER MATERIAL BLOQUE " + payloadBloque["material"].AsInt);
			am.EstablecerMaterial(payloadBloque["material"].AsInt);
		}

		ultimoBloqueInstanciado = bloqueInstalado;
		// Moves the Mover* origin to this block, so after a load it ends at the last block in the
		// payload.
		snapActual = bloqueInfo.buscarPuntoSnapLibre();

		// Destruye el bloqueActual
		if (bloqueActual)
		{
			Destroy(bloqueActual);
		}
		bloqueActual = null;

        // Records the last placed block's position; the load path calls PlayerPrefs.Save after all
        // blocks, so the last one in the payload is what gets kept.
        PlayerPrefs.SetFloat("Construccion.UltimoBloque.PosicionX", bloqueInstalado.transform.position.x);
        PlayerPrefs.SetFloat("Construccion.UltimoBloque.PosicionY", bloqueInstalado.transform.position.y);
        PlayerPrefs.SetFloat("Construccion.UltimoBloque.PosicionZ", bloqueInstalado.transform.position.z);
        PlayerPrefs.SetInt("Construccion.UltimoBloque.HayBloque", 1);

    }
	
	/*
	 * Posiciona el bloque seleccionado -bloqueActual- en la posicion
	 */
	public void Posicionar(ConstruccionGUI4 cg)
	{
		// Incremented before the early return, so an unknown type still uses up a number. For
		// example, with the counter at 4 the new block gets indice 5.
		numBloquesInstanciados ++;

		// Busca si es un bloque original
		string nombreOriginalBloque = bloqueActual.name.Replace("(Clone)", string.Empty);
		// The preview is a prefabSeleccionado instance, so the lookup is by preview names.
		BloqueConstruccion original = BloqueSeleccionadoConNombre(nombreOriginalBloque);

		// No se encontró un bloque así en nuestra lista de bloques conocidos
		if (original == null)
		{
			return;
		}
		
		GameObject nuevo = (GameObject)Instantiate(original.prefab, bloqueActual.transform.position, bloqueActual.transform.rotation);

		Bloque bloqueInfo = nuevo.GetComponent<Bloque>();
		bloqueInfo.indice = numBloquesInstanciados;

		Bloque bloqueActualInfo = bloqueActual.GetComponent<Bloque>();

		bloqueInfo.idOnline = bloqueActualInfo.idOnline;

		// Snap bookkeeping is copied from the preview before the preview is destroyed below.
		bloqueInfo.CopiarInformacionDeSnap(bloqueActualInfo);

		ultimoBloqueInstanciado = nuevo;
		snapActual = bloqueInfo.buscarPuntoSnapLibre();

		// Sincroniza los materiales
		int materialNuevoBloque = 0;

		AlternarMaterial materialsActual = bloqueActual.GetComponent<AlternarMaterial>();

		if (materialsActual)
		{
			materialNuevoBloque = materialsActual.materialActual;
		}

		materialsActual = null;

		materialsActual = nuevo.GetComponent<AlternarMaterial>();

		if (materialsActual)
		{
			materialsActual.EstablecerMaterial(materialNuevoBloque);
		}

		// Destruye el bloqueActual
		Destroy(bloqueActual);
		bloqueActual = null;

        PlayerPrefs.SetFloat("Construccion.UltimoBloque.PosicionX", nuevo.transform.position.x);
        PlayerPrefs.SetFloat("Construccion.UltimoBloque.PosicionY", nuevo.transform.position.y);
        PlayerPrefs.SetFloat("Construccion.UltimoBloque.PosicionZ", nuevo.transform.position.z);
        PlayerPrefs.SetInt("Construccion.UltimoBloque.HayBloque", 1);

		BloqueConstruido blc = new BloqueConstruido();
		blc.posicionX = nuevo.transform.position.x;
		blc.posicionY = nuevo.transform.position.y;
		blc.posicionZ = nuevo.transform.position.z;
		// eulerAngles gives degrees in the range 0 to 360; PosicionarBloqueDeApi turns them back
		// with Quaternion.Euler.
		blc.rotacionX = nuevo.transform.rotation.eulerAngles.x;
		blc.rotacionY = nuevo.transform.rotation.eulerAngles.y;
		blc.rotacionZ = nuevo.transform.rotation.eulerAngles.z;
		blc.idBloque = original.idItem;
		blc.idPosicionado = bloqueInfo.indice;
		blc.material = materialNuevoBloque;

		// A new block keeps idOnline at 0 here; a block re-placed after editing carries the id
		// copied in SeleccionarBloqueConGameObject.
		if (bloqueInfo.idOnline > 0)
		{
			blc.idOnline = bloqueInfo.idOnline;
		}

		EnviarPeticionDePosicionamientoDeBloque (blc);
	}

	public void EnviarPeticionDeDestruccionDeBloque(int idOnline)
	{
		Debug.Log ("Enviar peticion de destruccion de bloque");

		GameObject conector = GameObject.FindGameObjectWithTag ("comunicacion");
		
		// Without the connector object the request is silently dropped.
		if (conector)
		{
			ConectorAPI conectorAPI = conector.GetComponent<ConectorAPI>();
			
			Hashtable parametros = new Hashtable();

			parametros ["id"] = idOnline;
			conectorAPI.EliminarBloque (parametros);
		}
	}

	/*
	 * Envia un mensaje por la api para posicionar un bloque en un jugador
	 */
	public void EnviarPeticionDePosicionamientoDeBloque(BloqueConstruido blc)
	{
		Debug.Log ("Enviar peticion de posicionamiento de bloque");

		GameObject conector = GameObject.FindGameObjectWithTag ("comunicacion");

		if (conector)
		{
			ConectorAPI conectorAPI = conector.GetComponent<ConectorAPI>();

			Hashtable parametros = new Hashtable();
				
			// The local indice goes out as "indice", and the catalog id goes out as "itemtienda".
			parametros ["indice"] = blc.idPosicionado;
			parametros ["itemtienda"] = blc.idBloque;
			parametros ["posicionX"] = blc.posicionX;
			parametros ["posicionY"] = blc.posicionY;
			parametros ["posicionZ"] = blc.posicionZ;
			parametros ["rotacionX"] = blc.rotacionX;
			parametros ["rotacionY"] = blc.rotacionY;
			parametros ["rotacionZ"] = blc.rotacionZ;
			parametros ["material"] = blc.material;

			if (blc.idOnline > 0)
			{
				parametros.Add("id", blc.idOnline);
			}

			conectorAPI.PosicionarBloque (parametros);
		}
	}

	/*
	 * Destruye el bloque que está seleccionado actualmente
	 */
	public void DestruirBloque()
	{
		// Asks the server to delete by the preview's idOnline. For an edited block this is the
		// original's id, since that block was already destroyed when the preview was made.
		Bloque info = bloqueActual.GetComponent<Bloque>();
		EnviarPeticionDeDestruccionDeBloque (info.idOnline);

		Destroy(bloqueActual);
		bloqueActual = null;
	}

	#region metodos de mover bloque

	/// <summary>
	/// Looks through every "PuntoSnap" object in the order produced by
	/// OrdenadorDeBloquesPorDistancia for snapActual. It skips points on the preview, occupied
	/// points, points whose outward cell already has a collider, and points at ground height. The
	/// first remaining point whose offset passes the test becomes snapActual. If snapActual is null
	/// or nothing passes, it stays unchanged.
	/// </summary>
	private void MoverBloque(EvaluarDesplazamiento<Vector3> evaluadorDesplazamiento)
	{
        ts = GameObject.FindGameObjectsWithTag("PuntoSnap");
		System.Array.Sort(ts, new OrdenadorDeBloquesPorDistancia(snapActual));

		for (int u = 0; u < ts.Length; u++)
		{
			Debug.Log("Evaluando punto " + u);
			// Snap points are expected to be direct children of a block, which is also why the
			// next step reads Bloque from the parent.
			if (ts[u].transform.parent == bloqueActual.transform)
			{
				Debug.Log ("Omitido por pertenecer al mismo bloque seleccionado");
				continue;
			}

			Bloque bl = ts[u].transform.parent.GetComponent<Bloque >();


			if (bl.BloqueEstaOcupado(ts[u].name))
			{
				Debug.Log ("Omitido por estar ocupado");
				continue;
			}

			// For example, a point named snapUp at (2, 1, 0) probes (2, 2, 0) with a 0.05 radius.
			// An unrecognised name gives a zero offset and probes the point itself.
			Vector3 posicionDeSobreposicion = ts[u].transform.position + DireccionSegunSnap(ts[u].name);

			if (Physics.CheckSphere(posicionDeSobreposicion, 0.05f))
			{
				Debug.Log ("Omitido por contacto en la zona a ubicar " + u + " "+ ts[u].name);
				posicionContacto = posicionDeSobreposicion;
				continue;
			}
			
			float alturaSuelo = Bloque.BuscarAlturaSuelo(ts[u].transform.position, capaSuelo);

			// Points within 0.01 of the ground height returned for their position are skipped.
			if (Mathf.Abs(alturaSuelo - ts[u].transform.position.y) < 0.01f)
			{
				Debug.Log ("Omitido por quedar debajo del suelo");
				continue;
			}

			if (snapActual)
			{
				Vector3 dircalc = ts[u].transform.position - snapActual.position;

				if (evaluadorDesplazamiento(dircalc))
				{
					snapActual = ts[u].transform;
					return;
				}
			}
		}
	}
	#endregion

    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;

        if (snapActual)
        {
            // Editor-only marker: a sphere of radius 1 at the current snap origin.
            Gizmos.DrawSphere(snapActual.position, 1.0f);
        }
    }

    private Vector3 DireccionSegunSnap(string snap)
    {
        // Maps the six snap point names to world unit vectors; any other name gives Vector3.zero.
        Vector3 dir = Vector3.zero;

        switch (snap)
        {
            case "snapBackward": dir = Vector3.back;
                break;
            case "snapForward": dir = Vector3.forward;
                break;
            case "snapUp": dir = Vector3.up;
                break;
            case "snapDown": dir = Vector3.down;
                break;
            case "snapLeft": dir = Vector3.left;
                break;
            case "snapRight": dir = Vector3.right;
                break;
        }

        return dir;
    }

	#region Cargar construccion

	public void CargarBloquesConstruidos()
	{
		GameObject conector = GameObject.FindGameObjectWithTag ("comunicacion");

		if (conector)
		{
			ConectorAPI conectorAPI = conector.GetComponent<ConectorAPI>();

			// The built blocks arrive through "Construccion.BloquesConstruidosRecuperados".
			conectorAPI.ObtenerBloquesConstruidos ();
		}
	}

	#endregion

	/// <summary>
	/// Measures the drag between press and release in pixels, then raycasts up to 1000 units. A hit
	/// counts only if its collider has a grandparent, which is treated as the block. With a preview
	/// present, a hit on another block snaps to that block's nearest snap point. With no preview, a
	/// click selects that block for editing.
	/// </summary>
	void ActualizarPuntero()
	{
		float distMov = 0f;

		if (Input.GetMouseButtonDown(0))
		{
			downPosition = Input.mousePosition;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			// Stays 0 on frames without a release. For example, a press at (100, 100) and a
			// release at (103, 104) gives 5, which fails the under-5 click test.
			distMov = Mathf.Abs((Input.mousePosition - downPosition).magnitude);
		}

		Ray ray = camaraReferencia.ScreenPointToRay(Input.mousePosition);
       
        // RaycastAll returns hits in no guaranteed order, so the block used is whichever
        // qualifying hit comes first in the array, not necessarily the nearest.
        RaycastHit[] rchits = Physics.RaycastAll(ray, 1000, mascaraColision);
        enSnap = false;

        foreach (RaycastHit rchit in rchits)
        {
            // enSnap is reset before the loop and for every hit, so after the loop it only holds
            // true when the break below was reached on a hit belonging to another block.
            enSnap = false;

            // Hits without a grandparent are skipped.
            if (rchit.collider.transform != null && rchit.collider.transform.parent != null && rchit.transform.parent.parent != null)
            { }
            else
            {
                continue;
            }


            Transform tr = rchit.collider.transform.parent.parent;

            if (tr != null && bloqueActual != null && tr != bloqueActual.transform)
            {
                PosicionSnapActual = rchit.point;
                Bloque bl = tr.gameObject.GetComponent<Bloque>();

                if (bl)
                {
                    enSnap = true;
                    puntoSnap = bl.BuscarPuntoSnapMasCercanoA(rchit.point);
                    PosicionSnapActual = puntoSnap.position;
                    break;
                }
            }

            // COMPROBACIONES PARA COGER BLOQUES
            if (tr != null && bloqueActual == null && Time.time - tiempoDeCambio > 1.0f && Input.GetMouseButtonUp(0) && distMov < 5)
            {
                Bloque bl = tr.gameObject.GetComponent<Bloque>();

                if (bl)
                {
                    Debug.Log("Modificando bloque " + tr.name);
                    // This sets bloqueActual, so later hits in the same loop fail the bloqueActual
                    // == null test and only one block is picked per frame.
                    SeleccionarBloqueConGameObject(tr.gameObject);
                }
            }
        }
	}

	/// <summary>
	/// Returns the first catalog entry with this idItem, or null.
	/// </summary>
	private BloqueConstruccion BuscarBloqueDeConstrucion(int id)
	{
		foreach(BloqueConstruccion cns in bloques)
		{
			if (cns.idItem == id)
			{
				return cns;
			}
		}

		return null;
	}

	#region Notificaciones
	public void RecibirNotificacion(Notification n)
	{
		var data = n.data;

		switch(n.name)
		{
		case "Jugador.ItemsRecuperados":

			// Stock update: the list is rebuilt from the items whose first store record has the
			// category "Bloque". Then "Construccion.BloquesDisponiblesCargados" is raised.
			SimpleJSON.JSONNode itemsJugador = (SimpleJSON.JSONNode)data["itemsjugador"];
                
			Debug.Log("Recuperando " + itemsJugador.ToString());

			bloquesDisponibles.Clear();

			foreach (SimpleJSON.JSONNode item in itemsJugador.Childs)
			{
				// Recupera categoria del bloque
				string categoria = item["registroItemtienda"][0]["categoria"].ToString();
				
				// The node's ToString keeps the JSON quotes, so they are stripped before
				// comparing.
				categoria = categoria.Replace("\"", string.Empty);

				if (categoria != "Bloque")
				{
					continue;
				}

                Debug.Log("Agregando Bloque '" + item["registroItemtienda"][0]["nombre"].ToString() + "'");

				BloqueConstruccion bloqueJugador = BuscarBloqueDeConstrucion(item["itemtienda"].AsInt);

				if (bloqueJugador != null)
				{
					// The catalog object is updated in place and added by reference, so bloques
					// sees the same cantidadDisponible.
					bloqueJugador.cantidadDisponible = item["cantidad"].AsInt;
					AgregarBloque(bloqueJugador);
				}
			}

			NotificationCentre.LanzarNotificacion(this, "Construccion.BloquesDisponiblesCargados");

			break;
		
		case "Construccion.BloquePosicionadoEnServidor":

			SimpleJSON.JSONNode payload = (SimpleJSON.JSONNode)data["payload"];

			// Placement reply: the block whose local indice equals "indiceUnity" receives the
			// server "id", and then the stock is reloaded.
			Bloque bloqueModificable = BuscarBloquePosicionadoConIndice(payload["indiceUnity"].AsInt);

			if (bloqueModificable != null)
			{
				bloqueModificable.idOnline = payload["id"].AsInt;		
			}

			ConsultarBloquesDisponibles();
			break;

        // Carga los bloques del server
		case "Construccion.BloquesConstruidosRecuperados":
			SimpleJSON.JSONNode payloadBloques = (SimpleJSON.JSONNode)data["payload"];

			Debug.Log("Recuperandos bloques construidos " + payloadBloques.ToString());

			// Every Bloque in the scene is destroyed before rebuilding, including a preview that
			// carries one.
			DestruirBloquesExistentes();

			foreach (SimpleJSON.JSONNode bloque in payloadBloques.Childs)
			{
				PosicionarBloqueDeApi(bloque);
			}

            // Persists the last-block keys written by PosicionarBloqueDeApi; an empty payload
            // leaves the earlier values in place.
            PlayerPrefs.Save();

            NotificationCentre.LanzarNotificacion(this, "Construccion.UltimoBloqueRecuperadoEnPosicion");

			break;
		}
	}

	public Component ObtenerComponente()
	{
		// Returns itself as the component behind this INotificable.
		return this;
	}

	public void DestruirBloquesExistentes()
	{
		// FindObjectsOfType only returns active objects, so inactive blocks survive.
		Bloque[] bloques = FindObjectsOfType<Bloque>();

		foreach (Bloque blq in bloques)
		{
			Destroy(blq.gameObject);
		}
	}

	public Bloque BuscarBloquePosicionadoConIndice(int indice)
	{
		Bloque[] bloques = FindObjectsOfType<Bloque>();
		
		foreach (Bloque blq in bloques)
		{
			// With duplicate indices, whichever match is found first is returned.
			if (blq.indice == indice)
			{
				return blq;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Adds the entry only if no entry with the same idItem is already listed.
	/// </summary>
	public void AgregarBloque(BloqueConstruccion bl)
	{
		bool encontrado = false;
		
		foreach (BloqueConstruccion bl2 in bloquesDisponibles)
		{
			if (bl2.idItem == bl.idItem)
			{
				encontrado = true;
				break;
			}
		}
		
		if (!encontrado)
		{
			bloquesDisponibles.Add(bl);
		}
	}
	
	#endregion
}
