using Reign;
using UnityEngine;
using System.Collections;
using SelleTor.Debugging;

namespace SelleTor.Ads
{
	/// <summary>
	/// Holds the bottom banner ad and counts match ends to decide when CallFullscreenAds runs.
	/// </summary>
	public class AdsHandler : MonoBehaviour
	{
		public bool TestingMode;
		public int MatchesBeforeFullscreenAd = 3;

		//Private Members
		private int _fullscreenAdMatchCounter;
		private static Ad _adReference;
		private static AdsHandler _instance;

		//Referencias Externas
		public static AdsHandler Instance
		{
			// Searches the scene only when accessed before any AdsHandler has awakened; returns
			// null if none exists.
			get
			{
				if(_instance == null)
				{
					_instance = FindObjectOfType<AdsHandler>();
				}
				return _instance;
			}
		}

		private void Awake()
		{
			// The most recently awakened AdsHandler replaces any cached instance.
			_instance = this;
			FGFDebugger.Log("Awake do AdsHandler");
			StartCoroutine(InitializeWindowsAdd());
		}

		private void Start()
		{
			// Subscribed in Start and removed in OnDisable, so CupGameHandler.Instance must
			// resolve at both points.
			CupGameHandler.Instance.onMatchEnd += CountMatch;
			FGFDebugger.Log("Started Ad creation Process");
			var adDescription = new AdDesc();
			adDescription.Testing = TestingMode;
			// Make the ad initially visible.
			adDescription.Visible = true;
			adDescription.EventCallback = AdEventCallback;
			adDescription.UnityUI_AdMaxWidth = .3f;
			adDescription.UnityUI_AdMaxHeight = .15f;
			adDescription.UseClassicGUI = false;
			adDescription.GUIOverrideEnabled = false;
			adDescription.UnityUI_SortIndex = 1000;

			// Specify a specific ad API
			adDescription.Android_AdAPI = AdAPIs.AdMob;


			// Specify an AdUnit ID that you've gotten from your AdNetwork.
			adDescription.Android_AdMob_UnitID = "YOUR_ADMOB_UNIT_ID";

			// Visible at the bottom.
			adDescription.Android_AdMob_AdGravity = AdGravity.Bottom;

			// Smart banner dimensions, as per Google documentation.
			adDescription.Android_AdMob_AdSize = Android_AdMob_AdSize.SmartBannerLandscape;

			// Request a banner ad (a small banner is automatically scaled to fit the device)
			_adReference = AdManager.CreateAd(adDescription, AdCreationCallback);
		}

		private void OnDisable()
		{
			CupGameHandler.Instance.onMatchEnd -= CountMatch;
			FGFDebugger.Log("OnDisable em AdsHandler");
		}

		public IEnumerator InitializeWindowsAdd()
		{
			yield return null;
		}
		
		private void AdCreationCallback(bool succeeded)
		{
			// Intializing ads process has completed
			
			// Check for success
			FGFDebugger.Log("Ad creation process results: " + succeeded);
		}
		
		// Called when an event occurs
		private static void AdEventCallback(AdEvents adEvent, string eventMessage)
		{
			FGFDebugger.Log("Ad Event Callback: " + adEvent + " with msg " + eventMessage);
		}

		//PUBLIC METHODS
		public void CountMatch()
		{
			_fullscreenAdMatchCounter++;
			// With the default of 3, match ends 3, 4, 5 and on each reach this call, since this
			// method only ever increments the counter.
			if(_fullscreenAdMatchCounter >= MatchesBeforeFullscreenAd)
			{
				CallFullscreenAds();
			}
			FGFDebugger.Log("Counted Match (" + _fullscreenAdMatchCounter + ")");
		}

		public void CallAds()
		{
		}

		public void CallFullscreenAds()
		{
			FGFDebugger.Log("Call Fullscreen Ad");
		}
	}
}
