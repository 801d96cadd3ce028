/*
 * Moves the construction camera across the ground plane from one-finger drags and vertically from
 * pinch input, turns it in 90-degree yaw steps and recentres it on the last placed block.
 * Notifications trigger turning and recentring; CentrarUltimoBloque reads the block position from
 * PlayerPrefs and clears centrado, and the next Update does the one-off recentring. Each Update
 * applies the drag and pinch offset, then any pending recentring, then clamps height between
 * minZoomHeight and maxZoomHeight. Movement stops while the GUI has a selection or a block is
 * being positioned.
 */
using UnityEngine;

public class CamaraConstruccion : MonoBehaviour, INotificable
{
	public float velocidadDesplazamientoX = 10f;

	public float velocidadDesplazamientoY = 10f;

	public float velocidadDesplazamientoZ = 10f;

	public float minZoomHeight = 5f;

	public float maxZoomHeight = 30f;

	public ConstruccionGUI4 guiConstruccion;

	public Construccion4 construccion;

	private Vector3 posicionBloque = Vector3.zero;

	public LayerMask suelo;

	public Vector3 desplazamientoCentrado = Vector3.zero;

	public Vector3 movimientoTouch = Vector3.zero;

	/// <summary>
	/// 1 when PlayerPrefs reports a saved last block; only then does Update recentre.
	/// </summary>
	private int hayBloque;

	/// <summary>
	/// Cleared by CentrarUltimoBloque so the next Update recentres exactly once.
	/// </summary>
	private bool centrado;

	private PinchZoom pinchZoom;

	private Vector3 dragOrigin;

	public bool allowPan = true;

	private bool allowZoom = true;

	public Camera camaraNgui;

	public LayerMask uiMask;

	/// <summary>
	/// Stays true after a pinch until the touches lift, so the finger left over from a pinch does
	/// not start a pan.
	/// </summary>
	public bool previousPinch;

	private Vector3 prevPosition;

	private void Start()
	{
		PlayerPrefs.SetInt("Multiplayer.Conectado", 0);
		NotificationCentre.AgregarObservador(this, "Construccion.GirarCamaraDerecha");
		NotificationCentre.AgregarObservador(this, "Construccion.GirarCamaraIzquierda");
		NotificationCentre.AgregarObservador(this, "Construccion.UltimoBloqueRecuperadoEnPosicion");
	}

	private void Awake()
	{
		GameObject objetoPinchZoom = GameObject.FindGameObjectWithTag("pinchZoom");
		if (objetoPinchZoom)
		{
			pinchZoom = objetoPinchZoom.GetComponent<PinchZoom>();
		}
	}

	/// <summary>
	/// Disables panning when a ray from the UI camera through the pointer hits something on uiMask;
	/// with no UI camera assigned, allowPan keeps its last value.
	/// </summary>
	private void EnCajaItems(Vector3 pos)
	{
		if (camaraNgui != null)
		{
			Ray ray = camaraNgui.ScreenPointToRay(pos);
			if (Physics.Raycast(ray.origin, ray.direction, out var _, float.PositiveInfinity, uiMask))
			{
				allowPan = false;
			}
			else
			{
				allowPan = true;
			}
		}
	}

	public void GirarCamaraDerecha()
	{
		// Keeps pitch, turns yaw by 90 degrees and zeroes roll.
		base.transform.rotation = Quaternion.Euler(base.transform.rotation.eulerAngles.x, base.transform.rotation.eulerAngles.y + 90f, 0f);
		CentrarUltimoBloque();
	}

	public void GirarCamaraIzquierda()
	{
		base.transform.rotation = Quaternion.Euler(base.transform.rotation.eulerAngles.x, base.transform.rotation.eulerAngles.y - 90f, 0f);
		CentrarUltimoBloque();
	}

	public void CentrarUltimoBloque()
	{
		// Missing keys read as 0, so without a saved block hayBloque is 0 and no recentring
		// happens.
		float posicionX = PlayerPrefs.GetFloat("Construccion.UltimoBloque.PosicionX");
		float posicionY = PlayerPrefs.GetFloat("Construccion.UltimoBloque.PosicionY");
		float posicionZ = PlayerPrefs.GetFloat("Construccion.UltimoBloque.PosicionZ");
		posicionBloque = new Vector3(posicionX, posicionY, posicionZ);
		hayBloque = PlayerPrefs.GetInt("Construccion.UltimoBloque.HayBloque");
		centrado = false;
	}

	private void CalculateDragMovement()
	{
		// The press frame only records the start point, so the first delta is measured from where
		// the drag began.
		if (Input.GetMouseButtonDown(0))
		{
			dragOrigin = Input.mousePosition;
			prevPosition = Input.mousePosition;
			movimientoTouch = Vector3.zero;
			return;
		}
		EnCajaItems(Input.mousePosition);
		// Needs exactly one touch, so mouse input with no touches gives no pan.
		if (!Input.GetMouseButton(0) || !allowPan || Input.touchCount != 1 || previousPinch)
		{
			movimientoTouch = Vector3.zero;
			return;
		}
		Debug.Log("calculando drag");
		// Previous minus current moves the camera against the finger so the scene follows it;
		// screen y becomes world z below.
		movimientoTouch = prevPosition - Input.mousePosition;
		float y = base.transform.position.y;
		// The pan is scaled by a factor Remap computes from the current height, the zoom limits
		// and the range 0.5 to 3.
		float t = ExtensionMethods.Remap(y, minZoomHeight, maxZoomHeight, 0.5f, 3f);
		movimientoTouch = new Vector3(movimientoTouch.x * t, 0f, movimientoTouch.y * t);
		prevPosition = Input.mousePosition;
	}

	private Vector3 CalcularOffsetTipo1()
	{
		// Two touches start the pinch latch, one touch after a pinch keeps it, and any other count
		// clears it.
		if (Input.touchCount == 2)
		{
			previousPinch = true;
		}
		else if (previousPinch && Input.touchCount == 1)
		{
			previousPinch = true;
		}
		else
		{
			previousPinch = false;
		}
		CalculateDragMovement();
		if (pinchZoom)
		{
			// The pinch delta, times 1.3, drives the vertical part; a positive delta raises the
			// camera.
			movimientoTouch = new Vector3(movimientoTouch.x, pinchZoom.deltaMagnitudeDiff * 1.3f, movimientoTouch.z);
		}
		return movimientoTouch;
	}

	private Vector3 CalcularOffsetTipo2()
	{
		Vector3 vector = Input.mousePosition;
		float xEnPantalla = vector.x / Screen.width;
		float yEnPantalla = vector.y / Screen.height;
		vector = new Vector3(xEnPantalla - 0.5f, 0f - Input.GetAxis("Mouse ScrollWheel"), yEnPantalla - 0.5f);
		if (pinchZoom)
		{
			vector = new Vector3(xEnPantalla - 0.5f, pinchZoom.deltaMagnitudeDiff * 0.1f, yEnPantalla - 0.5f);
		}
		Vector3 result = Vector3.zero;
		if (vector.magnitude > 0.5f)
		{
			result = new Vector3(vector.x * velocidadDesplazamientoX, vector.y * velocidadDesplazamientoZ, vector.z * velocidadDesplazamientoY);
		}
		else
		{
			result = new Vector3(0f, vector.y * velocidadDesplazamientoZ, 0f);
		}
		return result;
	}

	private void Update()
	{
		if (guiConstruccion && guiConstruccion.ObjetoSeleccionado > 0)
		{
			return;
		}
		if (construccion && construccion.estadoActual == Construccion4.EstadosConstruccion.kPosicionar)
		{
			return;
		}
		// Rotating the offset by the camera's yaw makes drags follow the view rather than the
		// world axes.
		Vector3 vector = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f) * CalcularOffsetTipo1();
		// Lerping by Time.deltaTime moves a deltaTime share of the offset per frame; at 60 fps an
		// offset of (10,0,0) moves about 0.17 units.
		base.transform.position = Vector3.Lerp(base.transform.position, base.transform.position + vector, Time.deltaTime);
		if (hayBloque == 1 && !centrado)
		{
			centrado = true;
			// Puts the camera over the block, casts along the view to the ground and shifts by the
			// gap between block and hit so the view line lands on the block. Example: block at
			// x=4, hit at x=7, shift of -3.
			base.transform.position = new Vector3(posicionBloque.x, base.transform.position.y, posicionBloque.z);
			if (Physics.Raycast(base.transform.position, base.transform.forward, out var hitInfo, 1000f, suelo.value))
			{
				// If the ray misses, the previous offset is reused.
				desplazamientoCentrado = new Vector3(posicionBloque.x - hitInfo.point.x, 0f, posicionBloque.z - hitInfo.point.z);
			}
			base.transform.position += desplazamientoCentrado;
		}
		// The clamp runs after panning and recentring so neither can leave the zoom range.
		base.transform.position = new Vector3(base.transform.position.x, Mathf.Clamp(base.transform.position.y, minZoomHeight, maxZoomHeight), base.transform.position.z);
	}

	public void RecibirNotificacion(Notification n)
	{
		switch (n.name)
		{
		case "Construccion.GirarCamaraDerecha":
			GirarCamaraDerecha();
			break;
		case "Construccion.GirarCamaraIzquierda":
			GirarCamaraIzquierda();
			break;
		case "Construccion.UltimoBloqueRecuperadoEnPosicion":
			CentrarUltimoBloque();
			break;
		}
	}

	public Component ObtenerComponente()
	{
		return this;
	}
}
