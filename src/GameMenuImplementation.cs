/*
 * Ties playlist volume to match state and hides the tutorial-covering panels while the tutorial
 * runs. Awake sets the menu volume one frame later. OnEnable subscribes four handlers to the
 * singleton game and tutorial events, and OnDisable removes the same four. Starting the tutorial
 * fades the panels out over 0.2 s and then deactivates them. Ending it reactivates them and fades
 * them back in.
 */
using DarkTonic.MasterAudio;
using SelleTor.Sound;
using SelleTor.Tutorial;
using System.Collections;
using UnityEngine;

public class GameMenuImplementation : MenuImplementation
{
	public GameObject[] TutorialPanelsToFade;
	protected override void Awake()
	{
		base.Awake();
		// The one-frame delay lets the audio system start before the first fade is requested.
		StartCoroutine(SetInitialVolume());
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		GameHandler.Instance.onMatchEnd += SetMenuVolume;
		GameHandler.Instance.onMatchStart += SetGameVolume;
		TutorialHandler.Instance.onTutorialStarted += StartTutorial;
		TutorialHandler.Instance.onTutorialEnded += EndTutorial;
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		GameHandler.Instance.onMatchEnd -= SetMenuVolume;
		GameHandler.Instance.onMatchStart -= SetGameVolume;
		TutorialHandler.Instance.onTutorialStarted -= StartTutorial;
		TutorialHandler.Instance.onTutorialEnded -= EndTutorial;
	}
	public IEnumerator SetInitialVolume()
	{
		yield return null;
		SetMenuVolume();
	}
	public void SetMenuVolume()
	{
		// Fades the playlist to half volume over half a second; SetGameVolume restores full volume
		// at the same speed.
		MasterAudio.FadePlaylistToVolume(.5f, .5f);
	}
	public void SetGameVolume()
	{
		MasterAudio.FadePlaylistToVolume(1, .5f);
	}

	private void StartTutorial()
	{
		StartCoroutine(RunStartTutorial());
	}
	private IEnumerator RunStartTutorial()
	{
		for (int i = 0; i < TutorialPanelsToFade.Length; i++)
		{
			TweenAlpha.Begin(TutorialPanelsToFade[i], .2f, 0f);
		}
		// The wait matches the 0.2 s fade, so panels are deactivated only once they are invisible.
		yield return new WaitForSeconds(.2f);
		for (int i = 0; i < TutorialPanelsToFade.Length; i++)
		{
			TutorialPanelsToFade[i].SetActive(false);
		}
	}
	private void EndTutorial()
	{
		for (int i = 0; i < TutorialPanelsToFade.Length; i++)
		{
			// Panels are reactivated first because tweens on inactive objects do not run.
			TutorialPanelsToFade[i].SetActive(true);
		}
		for (int i = 0; i < TutorialPanelsToFade.Length; i++)
		{
			TweenAlpha.Begin(TutorialPanelsToFade[i], .2f, 1f);
		}
	}
}
