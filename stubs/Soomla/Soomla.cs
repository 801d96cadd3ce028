// Stand-in for the Soomla store (an app-store billing service): every purchase answers unpaid unless a test sets it to paid.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCategory[] GetCategories();
		LifetimeVG[] GetNonConsumableItems();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public class PurchasableVirtualItem
	{
		public string ID;
	}

	public class VirtualCurrency
	{
		public string ID;
		public VirtualCurrency(string nombre, string descripcion, string id) { ID = id; }
	}

	public class PurchaseWithMarket
	{
		public PurchaseWithMarket(string idProducto, double precio) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public VirtualCurrencyPack(string nombre, string descripcion, string id, int cantidad, string moneda, PurchaseWithMarket compra)
		{
			ID = id;
			CurrencyAmount = cantidad;
		}
	}

	public class VirtualGood : PurchasableVirtualItem { }
	public class LifetimeVG : VirtualGood { }
	public class VirtualCategory { }

	public static class SoomlaStore
	{
		internal static IStoreAssets activos;
		public static void Initialize(IStoreAssets assets) { activos = assets; }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<string> OnUnexpectedErrorInStore;

		static StoreEvents() { Motor.AlReiniciar += () => { OnItemPurchased = null; OnUnexpectedErrorInStore = null; StoreInventory.pagoDePrueba = false; }; }
	}

	public static class StoreInventory
	{
		internal static bool pagoDePrueba;

		/// <summary>Only for tests: the next purchases are answered as paid.</summary>
		public static void PagarEnPruebas(bool pagar) { pagoDePrueba = pagar; }

		public static void BuyItem(string id)
		{
			if (!pagoDePrueba)
			{
				if (StoreEvents.OnUnexpectedErrorInStore != null) StoreEvents.OnUnexpectedErrorInStore("Compra no pagada");
				return;
			}
			// Only currency packs are looked up here, so any other item id throws
			// ArgumentException, and the event's string argument is always empty.
			VirtualCurrencyPack pack = SoomlaStore.activos.GetCurrencyPacks().FirstOrDefault(p => p.ID == id);
			if (pack == null) throw new ArgumentException("Item desconocido " + id);
			if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(pack, string.Empty);
		}
	}
}
