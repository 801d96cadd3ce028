/*
 * Reloads the built blocks into Construccion4 when store items are reported retrieved. Start
 * subscribes to "Tienda.ItemsRecuperados", and RecibirNotificacion reacts to any notification
 * without checking its name, calling CargarBloquesConstruidos on the component found on
 * gameObjectConstruccion if there is one.
 */
using UnityEngine;

public class CargarBloquesConstruidos : MonoBehaviour, INotificable
{
	public GameObject gameObjectConstruccion;

	private void Start()
	{
		NotificationCentre.AgregarObservador(this, "Tienda.ItemsRecuperados");
	}

	private void EnEstado()
	{
		GameObject objComunicacion = GameObject.FindGameObjectWithTag("comunicacion");
		if (objComunicacion)
		{
			ConectorAPI conector = objComunicacion.GetComponent<ConectorAPI>();
			conector.ObtenerItemsDeTienda();
		}
	}

	public void RecibirNotificacion(Notification n)
	{
		Construccion4 construccion = gameObjectConstruccion.GetComponent<Construccion4>();
		if (construccion)
		{
			construccion.CargarBloquesConstruidos();
		}
	}

	public Component ObtenerComponente()
	{
		return this;
	}

	private void Update()
	{
	}
}
