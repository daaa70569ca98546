/*
 * Counts finished matches and calls RateButton at the thresholds explained below. It subscribes to
 * match end in Start and unsubscribes in OnDisable, and stops counting for good once PlayerPrefs
 * hasVoted is 1.
 */
using UnityEngine;

namespace SelleTor.Rating
{
	public class GameRateHandler : RateHandler
	{
		public int FirstRateRequestRequiredMatches = 2;
		public int RateRequestMatchInterval = 10;
		/// <summary>
		/// Held only in memory, so the count starts from zero in each session.
		/// </summary>
		protected int _rateMatchCounter;
		protected bool _firstRequestMade;
		protected override void Start()
		{
			base.Start();
			GameHandler.Instance.onMatchEnd += CountMatch;
		}
		protected override void OnDisable()
		{
			base.OnDisable();
			GameHandler.Instance.onMatchEnd -= CountMatch;
		}

		public void CountMatch()
		{
			if (PlayerPrefs.GetInt("hasVoted", 0) == 1)
			{
				return;
			}
			_rateMatchCounter++;
			// Prompts once after FirstRateRequestRequiredMatches matches, then every
			// RateRequestMatchInterval matches; with 2 and 10, that is matches 2, 10, 20.
			if ((_rateMatchCounter >= FirstRateRequestRequiredMatches && !_firstRequestMade) || _rateMatchCounter % RateRequestMatchInterval == 0)
			{
				_firstRequestMade = true;
				RateButton();
			}
		}

	}
}
