using Soomla.Store;

/// <summary>
/// Clase en la que definimos los assets para la integración con la tienda virtual Soomla.
/// </summary>
public class ConstruArteAssets : IStoreAssets 
{
	/// <summary>
	/// These ids must match the store listings and the copies in ConstruarteStoreManager, which
	/// switches on them after a purchase.
	/// </summary>
	public const string TWENTY_THOUSAND_COINS_PACK_PRODUCT_ID = "co.lanrovio.construarte.20kmonedas";
	public const string TWO_HUNDRED_THOUSAND_COINS_PACK_PRODUCT_ID = "co.lanrovio.construarte.200kmonedas";
	public const string ONE_MILLION_COINS_PACK_PRODUCT_ID = "co.lanrovio.construarte.1mmonedas";
	/// <summary>
	/// Every pack refers to the currency through this id. Sharing the constant keeps it equal to
	/// COIN_CURRENCY's id.
	/// </summary>
	public const string COIN_CURRENCY_ITEM_ID = "moneda";

	/** Virtual Items **/
	
	/// <summary>
	/// Esta moneda por el momento solo se utilizar para definir paquetes de monedas para la compra en real.
	/// </summary>
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Monedas",                              // nombre
		"",                                     // descripcion
		ConstruArteAssets.COIN_CURRENCY_ITEM_ID // id
		);
	
	/** Virtual Currency Packs **/

	/// <summary>
	/// Paquete de monedas de 20.000.
	/// </summary>
	public static VirtualCurrencyPack TWENTY_THOUSAND_COINS_PACK = new VirtualCurrencyPack(
		"20.000 Monedas",                                           // nombre
		"Un paquete de 20.000 monedas",   				   			// descripcion
		ConstruArteAssets.TWENTY_THOUSAND_COINS_PACK_PRODUCT_ID,    // id
		20000,												        // cantidad de monedas
		ConstruArteAssets.COIN_CURRENCY_ITEM_ID,                    // id de la moneda a la que se refiere el paquete
		new PurchaseWithMarket (
			ConstruArteAssets.TWENTY_THOUSAND_COINS_PACK_PRODUCT_ID,// id del producto submarca
			0.99													// precio
			)
		);

	/// <summary>
	/// Paquete de monedas de 200.000.
	/// </summary>
	public static VirtualCurrencyPack TWO_HUNDRED_THOUSAND_COINS_PACK = new VirtualCurrencyPack(
		"200.000 Monedas",                                           // nombre
		"Un paquete de 200.000 monedas",   				   			 // descripcion
		ConstruArteAssets.TWO_HUNDRED_THOUSAND_COINS_PACK_PRODUCT_ID,// id
		200000,												         // cantidad de monedas
		ConstruArteAssets.COIN_CURRENCY_ITEM_ID,                     // id de la moneda a la que se refiere el paquete
		new PurchaseWithMarket (
			ConstruArteAssets.TWO_HUNDRED_THOUSAND_COINS_PACK_PRODUCT_ID,//id del producto submarca
			0.99															 // precio
			)
		);

	/// <summary>
	/// Paquete de monedas de 1.000.000.
	/// </summary>
	public static VirtualCurrencyPack ONE_MILLION_COINS_PACK = new VirtualCurrencyPack(
		"20.000 Monedas",                                           // nombre
		"Un paquete de 20.000 monedas",   				   			// descripcion
		ConstruArteAssets.ONE_MILLION_COINS_PACK_PRODUCT_ID,        // id
		20000,												        // cantidad de monedas
		ConstruArteAssets.COIN_CURRENCY_ITEM_ID,                    // id de la moneda a la que se refiere el paquete
		new PurchaseWithMarket (
			ConstruArteAssets.ONE_MILLION_COINS_PACK_PRODUCT_ID,    //id del producto submarca
			0.99														// precio
			)
		);

	/** IStoreAssets **/

	public int GetVersion() 
	{
		// Soomla expects this number to increase whenever the asset lists below change.
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() 
	{
		// This is the only currency, so every pack's currency id must match it.
		return new VirtualCurrency[]{COIN_CURRENCY};
	}
	
	public VirtualGood[] GetGoods() 
	{
		// Empty arrays are returned here and below: the store sells only currency packs, with no
		// goods, categories or lifetime items.
		return new VirtualGood[0];
	}
	
	public VirtualCategory[] GetCategories() 
	{
		return new VirtualCategory[0];
	}

	/// <summary>
	/// Lifetime -> Un item de por vida.
	/// </summary>
	/// <returns>Los lifetime.</returns>
	public LifetimeVG[] GetNonConsumableItems() 
	{
		return new LifetimeVG[0];
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() 
	{
		// Only packs listed here reach Soomla. A pack defined above but left out of this array
		// can't be bought.
		return new VirtualCurrencyPack[]{TWENTY_THOUSAND_COINS_PACK, 
										TWO_HUNDRED_THOUSAND_COINS_PACK, 
										ONE_MILLION_COINS_PACK
		};
	}
}
