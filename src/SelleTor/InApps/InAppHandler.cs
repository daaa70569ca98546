using Reign;

using UnityEngine;

namespace SelleTor.InApps
{
	/// <summary>
	/// Registers the Inspector-listed products with Reign, then offers buy, restore and price
	/// lookup; every result is only logged.
	/// </summary>
	public class InAppHandler : MonoBehaviour
	{
		public InAppProfile[] InAppIds;
		//Private Members
		private static InAppHandler _instance;
		
		//Referencias Externas
		public static InAppHandler Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = FindObjectOfType<InAppHandler>();
				}
				return _instance;
			}
		}

		private void Start()
		{
			ConfigureInApps();	
		}

		private void ConfigureInApps()
		{
			// With no products configured, Init is skipped and none of the setup callbacks below
			// will run.
			if(InAppIds == null || InAppIds.Length == 0)
			{
				return;
			}

			// One InAppPurchaseID per profile, in the same order as InAppIds.
			var purchaseIds = new InAppPurchaseID[InAppIds.Length];
			for(int i=0 ; i<purchaseIds.Length ; i++)
			{
				purchaseIds[i] = new InAppPurchaseID(InAppIds[i].Id, InAppIds[i].Price, InAppIds[i].CurrencySign, InAppIds[i].Type);
			}

			var inAppPurchaseDescription = new InAppPurchaseDesc();
			inAppPurchaseDescription.Testing = true;
			inAppPurchaseDescription.ClearNativeCache = false;
			// The same array serves the editor and BlackBerry World; no other platform is given
			// IDs here.
			inAppPurchaseDescription.Editor_InAppIDs = purchaseIds;

			inAppPurchaseDescription.BB10_InAppPurchaseAPI = InAppPurchaseAPIs.BlackberryWorld;
			inAppPurchaseDescription.BB10_BlackBerryWorld_InAppIDs = purchaseIds;

			// Initialize inAppPurchaseManager with given values.
			InAppPurchaseManager.Init(inAppPurchaseDescription, InAppsCreationCallback);
		}

		// InAppPurchaseManager created and initialized callback
		private void InAppsCreationCallback(bool succeeded)
		{
			// Intializing InApps process has completed
			
			// Check for success
			Debug.Log("InApp creation process was successful? " + succeeded);

			// INAPP UPGRADE Process - attempt to award any purchases that were previously interrupted and didn't get completed. This is recommended to be called after the creation process.
			InAppPurchaseManager.MainInAppAPI.AwardInterruptedPurchases(AwardInterruptedPurchasesCallback);
		}
		
		// Called after we have attempted to award interrupted purchases - this is can be used if you save inapp state data
		// outside of the native cache and need specifics on which inapp purchases were actually restored.
		private void AwardInterruptedPurchasesCallback(string inAppID, bool succeeded)
		{
			// -1 marks an ID outside the registered list; both branches only log.
			int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
			if (index != -1)
			{
				Debug.Log("Interrupted Restore Status: " + inAppID + ": " + succeeded + " Index: " + index);
			}
			else
			{
				Debug.Log("InAppId " + inAppID + " was not found during the Award Interrupted Purchases process!");
			}
		}
		
		/// <summary>
		/// inAppId should match an Id from InAppIds; the outcome arrives in PurchaseInAppCallback.
		/// </summary>
		public void PurchaseInApp(string inAppId)
		{
			InAppPurchaseManager.MainInAppAPI.Buy(inAppId, PurchaseInAppCallback);
		}
		// Called after we have attempted to perform an inapp buy process
		private void PurchaseInAppCallback(string inAppID, string receipt, bool succeeded)
		{
			int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
			if (index != -1)
			{
				Debug.Log("Buy Status: " + inAppID + ": " + succeeded + " Index: " + index);
				Debug.Log("Receipt: " + receipt);
			}
			else
			{
				Debug.Log("InAppId " + inAppID + " was not found during the Purchase process!");
			}
		}
		
		public void GetPriceInfo()
		{
			InAppPurchaseManager.MainInAppAPI.GetProductInfo( productInfoCallback );
		}
		// This callback is invoked when product info has been retrieved. Price and other non-sensitive information about the product is returned
		private void productInfoCallback(InAppPurchaseInfo[] priceInfos, bool succeeded)
		{
			// priceInfos is read only when the lookup succeeded.
			if(succeeded)
			{
				foreach(var priceInfo in priceInfos)
				{
					Debug.Log(string.Format("ID: {0} Price: {1}", priceInfo.ID, priceInfo.FormattedPrice));
				}
			}
			else
			{
				Debug.Log("Failed to retrieve Price informations!");
			}
		}

		/// <summary>
		/// Results come back per product ID through RestorePurchasesCallback.
		/// </summary>
		public void RestorePurchases()
		{
			InAppPurchaseManager.MainInAppAPI.Restore(RestorePurchasesCallback);
		}
		// Called after we have attempted to restore previuosly purchased inapps.
		private void RestorePurchasesCallback(string inAppID, bool succeeded)
		{
			int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
			if(index != -1)
			{
				Debug.Log("Restore Status: " + inAppID + ": " + succeeded + " Index: " + index);
			}
			else
			{
				Debug.Log("InAppId " + inAppID + " was not found during the Restore Purchases process!");
			}
		}
	}

	/// <summary>
	/// Serializable so the InAppIds array can be edited in the Inspector.
	/// </summary>
	[System.Serializable()]
	public class InAppProfile
	{
		public string Id;
		public decimal Price;
		public string CurrencySign;
		public Reign.InAppPurchaseTypes Type;
	}
}
