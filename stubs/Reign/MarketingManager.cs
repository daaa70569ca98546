// Stand-in for Reign's MarketingManager: prints the store page it would open (Editor_URL on this
// desktop) and keeps it for the host; nothing is fetched.
using UnityEngine;

namespace Reign
{
	public enum MarketingStores
	{
		Google
	}

	public class MarketingDesc
	{
		public string Editor_URL;
		public MarketingStores Android_MarketingStore;
		public string Android_GooglePlay_BundleID;
	}

	public static class MarketingManager
	{
		public static string LastOpenedURL;

		static MarketingManager()
		{
			Engine.Resetting += () => LastOpenedURL = null;
		}

		public static void OpenStoreForReview(MarketingDesc desc)
		{
			LastOpenedURL = desc.Editor_URL;
			Debug.Log("Reign: opening store page " + desc.Editor_URL);
		}
	}
}
