// Stand-in for Reign's ads (AdManager, Ad, AdDesc): no ad network here; it prints the banner it
// would show and reports success to the callbacks.
using System.Collections.Generic;
using UnityEngine;

namespace Reign
{
	public enum AdAPIs
	{
		None,
		AdMob
	}

	public enum AdGravity
	{
		Bottom
	}

	public enum Android_AdMob_AdSize
	{
		SmartBannerLandscape
	}

	public enum AdEvents
	{
		Refreshed
	}

	public delegate void EventCallbackMethod(AdEvents adEvent, string eventMessage);
	public delegate void CreatedCallbackMethod(bool succeeded);

	public class AdDesc
	{
		public bool Testing, Visible, UseClassicGUI, GUIOverrideEnabled;
		public EventCallbackMethod EventCallback;
		public float UnityUI_AdMaxWidth, UnityUI_AdMaxHeight;
		public int UnityUI_SortIndex;
		public AdAPIs Android_AdAPI;
		public string Android_AdMob_UnitID;
		public AdGravity Android_AdMob_AdGravity;
		public Android_AdMob_AdSize Android_AdMob_AdSize;
	}

	public class Ad
	{
		public AdDesc Desc;
	}

	public static class AdManager
	{
		// Every ad created since the last reset, newest last.
		public static readonly List<Ad> Ads = new List<Ad>();

		static AdManager()
		{
			Engine.Resetting += Ads.Clear;
		}

		public static Ad CreateAd(AdDesc desc, CreatedCallbackMethod createdCallback)
		{
			var ad = new Ad { Desc = desc };
			Ads.Add(ad);
			Debug.Log("Reign: banner " + desc.Android_AdMob_AdSize + " at " + desc.Android_AdMob_AdGravity + (desc.Visible ? " shown" : " hidden") + (desc.Testing ? " (test ad)" : ""));
			if (createdCallback != null)
			{
				createdCallback(true);
			}
			if (desc.EventCallback != null)
			{
				desc.EventCallback(AdEvents.Refreshed, "");
			}
			return ad;
		}
	}
}
