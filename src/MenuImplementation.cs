/*
 * Supplies the behaviour behind the menu's sound, rate, feedback, help and quit buttons. While
 * enabled, it subscribes to the MenuHandler on the same GameObject, and it removes those
 * subscriptions when disabled. Awake fetches that handler first, and Unity runs Awake before
 * OnEnable. The sound state is kept in PlayerPrefs and drives both the global mute and the
 * toggle's two sprites. Quitting goes through a native yes/no popup.
 */
using UnityEngine;

using SelleTor.Rating;
using SelleTor.Feedback;
using SelleTor.Tutorial;
using SelleTor.NativePopups;

public class MenuImplementation : MonoBehaviour
{
	//UI Stuff
	public UISprite SoundToggleSprite;
	public UISprite SoundToggleShadowSprite;

	//Private Members
	protected bool _isSoundOn;
	protected MenuHandler _menuHandler;

	protected virtual void Awake()
	{
		_menuHandler = GetComponent<MenuHandler>();
		// Stores the inverse of the saved flag because ToggleSound flips it right after. Saved 1
		// gives false, which is toggled to true, so sound is on. Saved 0, or no key at all, ends
		// with sound off.
		_isSoundOn = (PlayerPrefs.GetInt("mSound", 0)==0)? true : false;
		ToggleSound();
	}

	protected virtual void OnEnable()
	{		
		_menuHandler.onSoundButton += ToggleSound;
		_menuHandler.onRateButton += RateButton;
		_menuHandler.onFeedbackButton += FeedbackButton;
		_menuHandler.onHelpButton += HelpButton;
		_menuHandler.onQuitButton += QuitButton;
		
	}
	
	protected virtual void OnDisable()
	{
		_menuHandler.onSoundButton -= ToggleSound;
		_menuHandler.onRateButton -= RateButton;
		_menuHandler.onFeedbackButton -= FeedbackButton;
		_menuHandler.onHelpButton -= HelpButton;
		_menuHandler.onQuitButton -= QuitButton;
		
	}
	
	private void ToggleSound()
	{
		_isSoundOn = !_isSoundOn;
		PlayerPrefs.SetInt("mSound", (_isSoundOn)? 1 : 0);
		
		if(!_isSoundOn)
		{
			DarkTonic.MasterAudio.MasterAudio.MuteEverything();
			SoundToggleSprite.spriteName = "soundOff";
			SoundToggleShadowSprite.spriteName = "soundOff";
		}
		else
		{
			DarkTonic.MasterAudio.MasterAudio.UnmuteEverything();
			SoundToggleSprite.spriteName = "soundOn";
			SoundToggleShadowSprite.spriteName = "soundOn";
		}
	}

	private void RateButton()
	{
		RateHandler.Instance.RateButton();
	}

	private void HelpButton()
	{
		TutorialHandler.Instance.StartTutorial();
	}

	private void FeedbackButton()
	{
		FeedbackHandler.Instance.FeedbackButton();
	}

	private void QuitButton()
	{
		// Both answer handlers remove both subscriptions, so whichever answer comes back leaves
		// the popup events clear for the next use.
		NativePopupHandler.Instance.onPositiveAnswer += ConfirmQuit;
		NativePopupHandler.Instance.onNegativeAnswer += CancelQuit;
		NativePopupHandler.Instance.ShowPopup("Quit Game?", "Are you sure you want to quit this magnificent game??", "Yes...", "NEVAH!");
	}

	private void ConfirmQuit()
	{
		NativePopupHandler.Instance.onPositiveAnswer -= ConfirmQuit;
		NativePopupHandler.Instance.onNegativeAnswer -= CancelQuit;
		Application.Quit();
	}

	private void CancelQuit()
	{
		NativePopupHandler.Instance.onPositiveAnswer -= ConfirmQuit;
		NativePopupHandler.Instance.onNegativeAnswer -= CancelQuit;
	}
}
