/*
 * Turns menu button presses into events that other components subscribe to, with one event per
 * button, so the menu holds no game logic itself. Each public button method raises its event only
 * when the event has subscribers. Start hides the banner area and the listed Android buttons
 * before the grid lays out. Update sends the Escape key through the same quit path as the quit
 * button.
 */
using UnityEngine;

public class MenuHandler : MonoBehaviour
{
	//UI Stuff
	public UIGrid ButtonGrid;
	public GameObject BannerReservedArea;	//Espaco no menu que fica aberto para o banner de propaganda

	//Delegates
	public delegate void OnSoundButton();
	public delegate void OnRateButton();
	public delegate void OnHelpButton();
	public delegate void OnRankingButton();
	public delegate void OnShareButton();
	public delegate void OnShopButton();
	public delegate void OnOptionsButton();
	public delegate void OnFeedbackButton();
	public delegate void OnQuitButton();

	//Defining the events
	public event OnSoundButton onSoundButton;
	public event OnRateButton onRateButton;
	public event OnHelpButton onHelpButton;
	public event OnRankingButton onRankingButton;
	public event OnShareButton onShareButton;
	public event OnShopButton onShopButton;
	public event OnOptionsButton onOptionsButton;
	public event OnFeedbackButton onFeedbackButton;
	public event OnQuitButton onQuitButton;

	//Visual STUFF
	public GameObject[] iOSExcludedButtons;
	public GameObject[] AndroidExcludedButtons;
	public GameObject[] WindowsPhoneExcludedButtons;
	public GameObject[] BlackberryExcludedButtons;

	private void Start()
	{
		BannerReservedArea.SetActive(false);
		for(int i=0; i<AndroidExcludedButtons.Length ; i++)
		{
			AndroidExcludedButtons[i].SetActive(false);
		}

		// This runs after the buttons are deactivated, so the layout reflects the buttons just
		// hidden.
		ButtonGrid.Reposition();
	}

	//Android / BB10 / Windows Phone Default Back Button
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			QuitButton();
		}
	}
	
	public void SoundButton() {
		// The null check covers the case where nothing has subscribed, because invoking a null
		// event would throw.
		if(onSoundButton != null)
		{
			onSoundButton();
		}
	}
	
	public void RateButton() {
		if(onRateButton != null)
		{
			onRateButton();
		}
	}
	
	public void HelpButton() {
		if(onHelpButton != null)
		{
			onHelpButton();
		}
	}
	
	public void RankingButton() {
		if(onRankingButton != null)
		{
			onRankingButton();
		}
	}
	
	public void ShareButton() {
		if(onShareButton != null)
		{
			onShareButton();
		}
	}
	
	public void ShopButton() {
		if(onShopButton != null)
		{
			onShopButton();
		}
	}
	
	public void OptionsButton() {
		if(onOptionsButton != null)
		{
			onOptionsButton();
		}
	}
	
	public void FeedbackButton() {
		if(onFeedbackButton != null)
		{
			onFeedbackButton();
		}
	}

	public void QuitButton()
	{
		if(onQuitButton != null)
		{
			onQuitButton();
		}
	}
}
