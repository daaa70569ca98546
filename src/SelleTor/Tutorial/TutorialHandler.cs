/*
 * Shows a tutorial as a series of slides that fade in and out inside a fading panel, and announces
 * its start and end through events. StartTutorial opens slide 0. Next and Previous move one slide,
 * and finish when they step past either end. _transitioning blocks button input during each 0.2 s
 * fade. _tutorialStarted blocks a second start until the finish fade has completed.
 */
using DarkTonic.MasterAudio;
using SelleTor.Sound;
using System.Collections;
using UnityEngine;

namespace SelleTor.Tutorial
{
	public class TutorialHandler : MonoBehaviour
	{
		public UIPanel TutorialPanel;
		public GameObject[] Slides;
		private int _slideIndex;
		/// <summary>
		/// Set by each transition and by finishing; only a completed transition or a new
		/// StartTutorial clears it.
		/// </summary>
		private bool _transitioning;
		/// <summary>
		/// Cleared only after the finish fade, so StartTutorial does nothing while the tutorial is
		/// closing.
		/// </summary>
		private bool _tutorialStarted;
		public delegate void OnTutorialStarted();
		public event OnTutorialStarted onTutorialStarted;
		public delegate void OnTutorialEnded();
		public event OnTutorialEnded onTutorialEnded;

		#region Private Variables

		private static TutorialHandler _instance;
		public static TutorialHandler Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<TutorialHandler>();
				}
				return _instance;
			}
		}
		#endregion

		protected virtual void Awake()
		{
			// Assigns the singleton and hides every slide and the panel at once, so nothing shows
			// before StartTutorial.
			_instance = this;
			for (int i = 0; i < Slides.Length; i++)
			{
				TweenAlpha.Begin(Slides[i], 0, 0);
				Slides[i].SetActive(false);
			}
			TutorialPanel.alpha = 0;
			TutorialPanel.gameObject.SetActive(false);
		}
		public void StartTutorial()
		{
			if (_tutorialStarted) { return; }
			if (onTutorialStarted != null)
			{
				// Raised before the panel appears, so listeners can start hiding other UI at the
				// same moment.
				onTutorialStarted();
			}
			_tutorialStarted = true;
			_transitioning = false;
			TutorialPanel.gameObject.SetActive(true);
			TweenAlpha.Begin(TutorialPanel.gameObject, .2f, 1f);
			_slideIndex = 0;
			// A from index of -1 skips the fade-out, since no slide is showing yet.
			StartCoroutine(TransitionSlides(-1, _slideIndex));
		}
		public void FinishTutorial()
		{
			if (onTutorialEnded != null)
			{
				onTutorialEnded();
			}
			// Blocks Next and Previous while the finish fade runs.
			_transitioning = true;
			StartCoroutine(RunFinishTutorial());
		}
		private IEnumerator RunFinishTutorial()
		{
			TweenAlpha.Begin(TutorialPanel.gameObject, .2f, 0f);
			TweenAlpha.Begin(Slides[_slideIndex], .2f, 0f);
			yield return new WaitForSeconds(.2f);
			TutorialPanel.gameObject.SetActive(false);
			Slides[_slideIndex].SetActive(false);
			_tutorialStarted = false;
		}
		public void NextButton()
		{
			if (_transitioning) { return; }
			// With 3 slides, pressing Next on index 2 gives 2 + 1 >= 3, so the tutorial finishes
			// instead.
			if (_slideIndex + 1 >= Slides.Length)
			{
				FinishTutorial();
			}
			else
			{
				StartCoroutine(TransitionSlides(_slideIndex, _slideIndex + 1));
			}
		}
		public void PreviousButton()
		{
			if (_transitioning) { return; }
			// Pressing Previous on the first slide closes the tutorial as well.
			if (_slideIndex - 1 < 0)
			{
				FinishTutorial();
			}
			else
			{
				StartCoroutine(TransitionSlides(_slideIndex, _slideIndex - 1));
			}
		}

		private IEnumerator TransitionSlides(int from, int to)
		{
			_transitioning = true;
			if (from != -1)
			{
				TweenAlpha.Begin(Slides[from], .2f, 0f);
				yield return new WaitForSeconds(.2f);
				Slides[from].SetActive(false);
			}
			Slides[to].SetActive(true);
			TweenAlpha.Begin(Slides[to], .2f, 1f);
			yield return new WaitForSeconds(.2f);
			// The index changes only after the fade-in, so a finish started before then hides the
			// old slide.
			_slideIndex = to;
			_transitioning = false;
		}
	}
}
