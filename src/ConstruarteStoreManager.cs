using System;
using UnityEngine;
using System.Collections;
using Soomla.Store;

/// <summary>
/// Clase para gestionar la tienda virtual utilizando Soomla.
/// </summary>
public class ConstruarteStoreManager : MonoBehaviour, INotificable {

	/// <summary>
	/// Same values as in ConstruArteAssets. onItemPurchased switches on these, so both copies must
	/// stay identical.
	/// </summary>
	public const string TWENTY_THOUSAND_COINS_PACK_PRODUCT_ID = "co.lanrovio.construarte.20kmonedas";
	public const string TWO_HUNDRED_THOUSAND_COINS_PACK_PRODUCT_ID = "co.lanrovio.construarte.200kmonedas";
	public const string ONE_MILLION_COINS_PACK_PRODUCT_ID = "co.lanrovio.construarte.1mmonedas";

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		// se inicializa soomla
		SoomlaStore.Initialize(new ConstruArteAssets());
		// uno de los eventos mas importanter, es este que lanza cuando se ha realizado la compra de un item
		StoreEvents.OnItemPurchased += onItemPurchased;
		//este evento se lanza cuando la tienda ha tenido problemas para realizar la compra del item, o quizas para buscarlo.
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		// comenzamos a escuchar la notificacion para procesar una compra.
		NotificationCentre.AgregarObservador(this, "Tienda.ComprarPackMonedas");
	}

	public void RecibirNotificacion( Notification n )
	{
		// The notification must carry the product id under the key id. A missing key gives null,
		// and a non-string value throws on the cast.
		Hashtable data = n.data;
		string	  productID = (String) data[ "id" ];

		switch (n.name) 
		{
			case "Tienda.ComprarPackMonedas": 
			{
				StartCoroutine (Comprar (productID));
			}
			break;
		}
	}

	/// <summary>
	/// Retorna este componente.
	/// </summary>
	/// <returns>The componente.</returns>
	public Component ObtenerComponente()
	{
		return this;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
	}

	/// <summary>
	/// Metodo que se ejecuta cuando se ha realizado la compra.
	/// </summary>
	/// <param name="pvi">El PurchasableVirtualItem que es posible comprar.</param>
	/// <param name="payload">Datos adicionales de la compra.</param>
	public void onItemPurchased (PurchasableVirtualItem pvi, string payload)
	{
		Debug.Log ("comprado " + pvi.ID);
		// Stops the indicator started in Comprar. onUnexpectedErrorInStore stops it on failures.
		Handheld.StopActivityIndicator ();

		// Ids other than the three packs raise no notification.
		switch (pvi.ID)
		{
			case TWENTY_THOUSAND_COINS_PACK_PRODUCT_ID:
			{
				NotificationCentre.LanzarNotificacion(this, "Jugador.CompraPackVeinteMil");
			}
			break;
			case TWO_HUNDRED_THOUSAND_COINS_PACK_PRODUCT_ID:
			{
				NotificationCentre.LanzarNotificacion(this, "Jugador.CompraPackDocientosMil");
			}
			break;
			case ONE_MILLION_COINS_PACK_PRODUCT_ID:
			{
				NotificationCentre.LanzarNotificacion(this, "Jugador.CompraPackUnMillon");
			}
			break;
		}
	}
		
	/// <summary>
	/// Método que se llama cuando ha sucedido un error extraño con la tienda soomla.
	/// </summary>
	/// <param name="message">Message.</param>
	public void onUnexpectedErrorInStore(string message)
	{
		// Stops the indicator started in Comprar when the purchase ends in an error.
		Handheld.StopActivityIndicator ();
	}

	/// <summary>
	/// Proceso de compra de un producto de soomla.
	/// </summary>
	/// <param name="productID">Product I.</param>
	public IEnumerator Comprar(string productID)
	{
		// The style is set before starting so it applies to this indicator.
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator ();

		// Yields a frame so the indicator can appear before BuyItem runs.
		yield return new WaitForSeconds (0.0f);

		try{
			// Exceptions are logged and not rethrown.
			StoreInventory.BuyItem( productID );
		} catch (Exception e) {
			Debug.Log("SOOMLA/UNITY " + e.Message );
		}
	}

	/// <summary>
	/// Comprar pack veinte mil.
	/// </summary>
	public void ComprarPackVeinteMil()
	{
		StartCoroutine (Comprar (TWENTY_THOUSAND_COINS_PACK_PRODUCT_ID));
	}

	/// <summary>
	/// Comprar el pack de doscientas mil monedas.
	/// </summary>
	public void ComprarPackDocientosMil()
	{
		StartCoroutine (Comprar (TWO_HUNDRED_THOUSAND_COINS_PACK_PRODUCT_ID));
	}

	/// <summary>
	/// Comprar pack un millon.
	/// </summary>
	public void ComprarPackUnMillon()
	{
		StartCoroutine (Comprar (ONE_MILLION_COINS_PACK_PRODUCT_ID));
	}
}
