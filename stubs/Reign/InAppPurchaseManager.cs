// Stand-in for Reign's in-app purchases: a billing service that answers unpaid; the desktop's
// registered IDs (Editor_InAppIDs) give indexes and product prices.
using System;
using System.Globalization;
using UnityEngine;

namespace Reign
{
	public enum InAppPurchaseTypes
	{
		NonConsumable,
		Consumable
	}

	public enum InAppPurchaseAPIs
	{
		None,
		BlackberryWorld
	}

	public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);
	public delegate void InAppPurchaseRestoreCallbackMethod(string inAppID, bool succeeded);
	public delegate void InAppPurchaseBuyCallbackMethod(string inAppID, string receipt, bool succeeded);
	public delegate void InAppPurchaseGetProductInfoCallbackMethod(InAppPurchaseInfo[] priceInfos, bool succeeded);

	public class InAppPurchaseID
	{
		public string ID;
		public decimal Price;
		public string CurrencySign;
		public InAppPurchaseTypes Type;

		public InAppPurchaseID(string id, decimal price, string currencySign, InAppPurchaseTypes type)
		{
			ID = id;
			Price = price;
			CurrencySign = currencySign;
			Type = type;
		}
	}

	public class InAppPurchaseInfo
	{
		public string ID, FormattedPrice;
	}

	public class InAppPurchaseDesc
	{
		public bool Testing, ClearNativeCache;
		public InAppPurchaseID[] Editor_InAppIDs;
		public InAppPurchaseAPIs BB10_InAppPurchaseAPI;
		public InAppPurchaseID[] BB10_BlackBerryWorld_InAppIDs;
	}

	public class InAppPurchaseAPI
	{
		private readonly InAppPurchaseID[] _ids;

		public InAppPurchaseAPI(InAppPurchaseID[] ids)
		{
			_ids = ids ?? new InAppPurchaseID[0];
		}

		public void AwardInterruptedPurchases(InAppPurchaseRestoreCallbackMethod callback)
		{
			Debug.Log("Reign: no interrupted purchases to award");
		}

		public int GetAppIndexForAppID(string inAppID)
		{
			return Array.FindIndex(_ids, x => x.ID == inAppID);
		}

		public void Buy(string inAppID, InAppPurchaseBuyCallbackMethod callback)
		{
			Debug.Log("Reign: buy " + inAppID + " failed (unpaid)");
			callback(inAppID, null, false);
		}

		public void GetProductInfo(InAppPurchaseGetProductInfoCallbackMethod callback)
		{
			var infos = new InAppPurchaseInfo[_ids.Length];
			for (int i = 0; i < infos.Length; i++)
			{
				infos[i] = new InAppPurchaseInfo { ID = _ids[i].ID, FormattedPrice = _ids[i].CurrencySign + _ids[i].Price.ToString("0.00", CultureInfo.InvariantCulture) };
			}
			Debug.Log("Reign: product info for " + infos.Length + " products");
			callback(infos, true);
		}

		public void Restore(InAppPurchaseRestoreCallbackMethod callback)
		{
			Debug.Log("Reign: restore found no purchases");
			foreach (var id in _ids)
			{
				callback(id.ID, false);
			}
		}
	}

	public static class InAppPurchaseManager
	{
		public static InAppPurchaseAPI MainInAppAPI;

		static InAppPurchaseManager()
		{
			Engine.Resetting += () => MainInAppAPI = null;
		}

		public static void Init(InAppPurchaseDesc desc, InAppPurchaseCreatedCallbackMethod createdCallback)
		{
			// The product list comes from Editor_InAppIDs whatever the platform, and the BB10
			// fields are ignored, whereas Reign picks the list and API for the platform it runs
			// on.
			MainInAppAPI = new InAppPurchaseAPI(desc.Editor_InAppIDs);
			Debug.Log("Reign: in-app purchases ready, " + (desc.Editor_InAppIDs == null ? 0 : desc.Editor_InAppIDs.Length) + " products" + (desc.Testing ? " (testing)" : ""));
			createdCallback(true);
		}
	}
}
