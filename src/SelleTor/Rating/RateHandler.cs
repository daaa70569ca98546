/*
 * Asks the player to rate the app through the shared native popup. On a yes, it stores a
 * "hasVoted" flag in PlayerPrefs and opens the Google Play review page for BundleId.
 */
using UnityEngine;
using SelleTor.NativePopups;
using Reign;

namespace SelleTor.Rating
{
	public class RateHandler : MonoBehaviour
	{
		#region Singleton
		private static RateHandler _instance;
		public static RateHandler Instance
		{
			get
			{
				if(_instance == null)			
					_instance = GameObject.FindObjectOfType<RateHandler>();
				
				return _instance;
			}
		}					
		#endregion

		public string BundleId = "com.examplestudio.";
		public string BlackberryAppId = "xxxxxxxx";

		protected virtual void Awake()
		{
			_instance = this;
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		public virtual void RateButton()
		{
			// The handlers are subscribed before ShowPopup so that the answer reaches this class,
			// and CloseRatingPopup removes them again.
			NativePopupHandler.Instance.onPositiveAnswer += ConfirmVote;
			NativePopupHandler.Instance.onNegativeAnswer += CancelVote;
			NativePopupHandler.Instance.ShowPopup("Rate Game", "Will you be so kind, awesome and beatiful to rate this app 5 stars?", "Yes! =)", "No =(");
		}

		public void ConfirmVote()
		{
			var marketingData = new MarketingDesc ();
			marketingData.Editor_URL = "http://www.google.com/";
			marketingData.Android_MarketingStore = MarketingStores.Google;
			marketingData.Android_GooglePlay_BundleID = BundleId;

			// The flag is written before the store opens, and this class never reads it back.
			PlayerPrefs.SetInt ("hasVoted", 1);
		
			MarketingManager.OpenStoreForReview (marketingData);
			CloseRatingPopup ();
		}

		public void CancelVote ()
		{
			CloseRatingPopup ();
		}

		protected virtual void CloseRatingPopup()
		{
			// Both answers end here, so either answer detaches both handlers.
			NativePopupHandler.Instance.onPositiveAnswer -= ConfirmVote;
			NativePopupHandler.Instance.onNegativeAnswer -= CancelVote;
		}
	}
}
