// The menu that the rocket and cup scenes both hold: MenuHandler and its buttons, the menu's services
// (sound, rate, tutorial, feedback, native popups, audio), the shop, options and credits popups, and
// the UI animators on menu items.
using System;
using System.IO;
using DarkTonic.MasterAudio;
using SelleTor.Feedback;
using SelleTor.NativePopups;
using SelleTor.Rating;
using SelleTor.Tutorial;
using SelleTor.UI;
using UnityEngine;

public static class MenuScene
{
	/// <summary>
	/// Adds the shared menu under root and puts its button grid, banner area, credits button and
	/// animated items on menuPanel. The popups, tutorial panel and audio go directly under root.
	/// panelsToFade is handed to the sound implementation's tutorial fading.
	/// </summary>
	public static void Build(Transform root, GameObject menuPanel, GameObject[] panelsToFade)
	{
		GameObject menu = SceneKit.Make("Menu", root);
		var handler = menu.AddComponent<MenuHandler>();
		// A 4-per-line grid with 3 by 1.5 cells lays the nine buttons out in rows of 4, 4 and 1.
		handler.ButtonGrid = SceneKit.Add<UIGrid>("ButtonGrid", menuPanel.transform, -4.5f, -6f);
		handler.ButtonGrid.cellWidth = 3f;
		handler.ButtonGrid.cellHeight = 1.5f;
		handler.ButtonGrid.maxPerLine = 4;
		handler.BannerReservedArea = SceneKit.Make("BannerReservedArea", menuPanel.transform, 0, -9.5f);
		// The order matters: later code reaches buttons by index, with 0 Sound, 4 Share, 5 Shop
		// and 6 Options. Each button calls the handler method named after it plus "Button", for
		// example ShareButton.
		string[] names = { "Sound", "Rate", "Help", "Ranking", "Share", "Shop", "Options", "Feedback", "Quit" };
		var buttons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = SceneKit.Button(names[i], handler.ButtonGrid.transform, handler, names[i] + "Button").gameObject;
		}
		// No share service is wired on Android, so the grid leaves that button out.
		handler.AndroidExcludedButtons = new[] { buttons[4] };
		// The other platforms share one empty array, so none of them excludes a button.
		handler.iOSExcludedButtons = handler.WindowsPhoneExcludedButtons = handler.BlackberryExcludedButtons = new GameObject[0];

		var sounds = menu.AddComponent<GameMenuImplementation>();
		// The sound toggle sprite sits on the Sound button itself. Its shadow is offset 0.1 right
		// and 0.1 down.
		sounds.SoundToggleSprite = buttons[0].AddComponent<UISprite>();
		sounds.SoundToggleShadowSprite = SceneKit.Add<UISprite>("SoundShadow", buttons[0].transform, 0.1f, -0.1f);
		sounds.TutorialPanelsToFade = panelsToFade;
		menu.AddComponent<GameRateHandler>();
		menu.AddComponent<FeedbackHandler>();
		menu.AddComponent<NativePopupHandler>();
		SceneKit.Add<MasterAudio>("MasterAudio", root);

		var tutorial = menu.AddComponent<TutorialHandler>();
		// The tutorial panel lives under root, not on the menu panel.
		tutorial.TutorialPanel = SceneKit.Add<UIPanel>("Tutorial", root);
		Transform panel = tutorial.TutorialPanel.transform;
		tutorial.Slides = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			UILabel slide = SceneKit.Add<UILabel>("Slide" + i, panel, 0, 2);
			// Slides are numbered from 1 in their text, so slide 0 reads "page 1".
			slide.text = "How to play, page " + (i + 1);
			tutorial.Slides[i] = slide.gameObject;
		}
		SceneKit.Button("Previous", panel, tutorial, "PreviousButton", -3, -8);
		SceneKit.Button("Next", panel, tutorial, "NextButton", 3, -8);

		// Every popup closes through its exit button after its exit clip.
		var clips = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Exit", length = 0.3f } } };
		GameObject shop = Popup("ShopPopup", root, clips);
		// This is the one ToggleGrid the builder makes. The cup scene finds it as the first
		// ToggleGrid under root and adds its buy buttons to goldGrid.
		var tabs = SceneKit.Add<ToggleGrid>("Tabs", shop.transform, 0, 6);
		tabs.goldTab = SceneKit.Add<UIToggle>("GoldTab", tabs.transform, -2, 0);
		tabs.goldGrid = SceneKit.Add<UIGrid>("GoldGrid", shop.transform, -3, 3).gameObject;
		// The gold grid starts hidden. ToggleGrid.OnGoldTab shows it only while goldTab.value is
		// true.
		tabs.goldGrid.SetActive(false);
		var openShop = buttons[5].AddComponent<OpenShopPopup>();
		openShop.targetPopup = shop.transform;
		openShop.targetTab = tabs.transform;

		GameObject options = Popup("OptionsPopup", root, clips);
		// Tapping Options activates the options popup, since state is true.
		var activate = buttons[6].AddComponent<UIButtonActivate>();
		activate.target = options;
		activate.state = true;
		// The table is read from the application's base directory. File.ReadAllText throws if
		// Localization.csv is not there, which ends the build.
		Localization.LoadCSV(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization.csv")));
		var list = SceneKit.Add<UIPopupList>("Language", options.transform, 0, 3);
		list.gameObject.AddComponent<LanguageSelection>();
		// The list's open items: tapping one sets the list's value, as NGUI's popup list does.
		for (int i = 0; i < Localization.knownLanguages.Length; i++)
		{
			string language = Localization.knownLanguages[i];
			// Items stack 1.5 apart below the list: the first at -1.5, the second at -3.
			GameObject item = SceneKit.Make(language, list.transform, 0, -1.5f * (i + 1));
			item.AddComponent<BoxCollider>();
			// language is declared inside the loop, so each lambda captures its own value rather
			// than one shared variable.
			item.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => list.value = language));
		}

		GameObject credits = Popup("CreditsPopup", root, clips);
		SceneKit.Add<UILabel>("CreditsText", credits.transform).text = "Made by the studio";
		GameObject creditsButton = SceneKit.Make("Credits", menuPanel.transform, 4, -9);
		creditsButton.AddComponent<BoxCollider>();
		// The Credits button sits on the menu panel outside the grid and opens the credits popup
		// directly.
		creditsButton.AddComponent<OpenPopup>().targetPopup = credits.transform;

		UILabel title = SceneKit.Add<UILabel>("Title", menuPanel.transform, 0, 7);
		// The title shows the scene root's name, so each scene that holds this menu titles it with
		// its own name.
		title.text = root.name;
		var pulse = title.gameObject.AddComponent<UISimpleScaleAnimation>();
		pulse.scalingFactor = 1.2f;
		var arrow = SceneKit.Add<UISimplePosAnimator>("Arrow", menuPanel.transform);
		arrow.iniPos = new Vector3(0, -1.5f, 0);
		arrow.endPos = new Vector3(0, -2.5f, 0);
		SceneKit.Add<UISimpleRotationAnimator>("Star", menuPanel.transform, -4, 7).RotationVector = new Vector3(0, 0, 10);
		var atlas = SceneKit.Add<UIAtlas>("Atlas", root);
		foreach (string frame in new[] { "frame3", "frame1", "frame2" })
		{
			atlas.spriteList.Add(new UISpriteData { name = frame });
		}
		UISprite flame = SceneKit.Add<UISprite>("Flame", menuPanel.transform, 4, 7);
		flame.atlas = atlas;
		var frames = flame.gameObject.AddComponent<UISpriteAnimationEnhanced>();
		frames.FPS = 10;
		frames.PlayOnStart = true;
		frames.Loop = true;
		// The atlas holds three sprites whose names start with the prefix "frame", looped at 10
		// frames per second from the start.
		frames.Animations = new[] { new SpriteAnimation { AnimationName = "flame", SpritePrefix = "frame" } };
	}

	/// <summary>
	/// Every popup gets the shared controller, whose single 0.3 s clip is named Exit to match
	/// exitAnimationName. Its exit collider is named by replacing "Popup", so ShopPopup gets
	/// ShopExit, at (4, 8).
	/// </summary>
	static GameObject Popup(string name, Transform root, RuntimeAnimatorController clips)
	{
		GameObject popup = SceneKit.Add<UIPanel>(name, root).gameObject;
		popup.AddComponent<Animator>().runtimeAnimatorController = clips;
		var controller = popup.AddComponent<PopupController>();
		controller.exitButton = SceneKit.Add<BoxCollider>(name.Replace("Popup", "Exit"), popup.transform, 4, 8).transform;
		controller.exitAnimationName = "Exit";
		// Popups start inactive and stay hidden until their opener turns them on.
		popup.SetActive(false);
		return popup;
	}
}
