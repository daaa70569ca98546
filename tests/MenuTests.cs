/*
 * Drives the rocket scene's menu with button clicks, a held touch and the back key, then checks
 * the popups, saved PlayerPrefs, music volume and UI animators that respond. Every test starts
 * from Build, which sets the minimum difficulty's missile spawn rate to 100; StartMatch holds a
 * touch until a match runs, and EndMatch deals four hits and lifts the touch. Yes/no popups are
 * answered through MessageBoxManager.Answer with Ok or Cancel. Calling Build again inside a test
 * keeps PlayerPrefs, which is how the tests check what survives a restart.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Reign;
using SelleTor.Rating;
using SelleTor.Tutorial;
using SelleTor.UI;
using UnityEngine;
using Xunit;

// The menu of the rocket scene: its buttons, popups, services and animators, and the rules under them.
public class MenuTests : SceneTest
{
	static RocketGameHandler Build()
	{
		RocketGameHandler game = RocketScene.Build();
		game.MinDifficulty.MissileSpawnRate = 100;
		return game;
	}

	// Holds the finger on the player until the match is on.
	static void StartMatch(RocketGameHandler game)
	{
		EasyTouch.Touch(new Vector2(360, 640));
		// Until waits up to 2 s for the match, and the assert fails the test if the match hasn't
		// started by then.
		Assert.True(Until(() => game.MatchInProgress, 2));
	}

	// Once the health is set, four hits end the match; then the finger lifts.
	static void EndMatch(RocketGameHandler game)
	{
		Host.Wait(0.3f);
		for (int hit = 0; hit < 4; hit++)
		{
			game.DamagePlayer();
		}
		EasyTouch.Release();
	}

	// The slides showing, by index, or "closed".
	static string SlidesShown()
	{
		GameObject[] slides = TutorialHandler.Instance.Slides;
		// Concat joins the indexes of the active slides, so slide 1 alone gives "1", and two
		// slides active during a fade would give "01"; no Tutorial object gives "closed".
		return Host.Find("Tutorial") == null ? "closed" : string.Concat(Enumerable.Range(0, slides.Length).Where(i => slides[i].activeSelf));
	}

	static void Tap(string name, float wait = 0.5f)
	{
		// Click returns false when no button has that name, so a missing button fails here instead
		// of later.
		Assert.True(Host.Click(name));
		Host.Wait(wait);
	}

	static void SoundShows(bool muted)
	{
		string sprite = muted ? "soundOff" : "soundOn";
		Assert.Equal(muted, MasterAudio.IsMuted);
		// The button and its shadow have to show the same sprite.
		Assert.Equal(sprite, Host.Find("Sound").GetComponent<UISprite>().spriteName);
		Assert.Equal(sprite, Host.Find("SoundShadow").GetComponent<UISprite>().spriteName);
	}

	// With no saved choice the game starts muted.
	[Fact]
	public void TheSoundButtonMutesAndUnmutesAndTheChoiceSurvivesARestart()
	{
		Build();
		SoundShows(true);
		Tap("Sound", 0.1f);
		SoundShows(false);
		// Building again is the restart, and the mute choice is read back from what the tap saved.
		Build();
		SoundShows(false);
		Tap("Sound", 0.1f);
		SoundShows(true);
		Build();
		SoundShows(true);
	}

	[Fact]
	public void RateAsksOnTheButtonAndAfterTheSecondMatchAndYesStoresTheVote()
	{
		RocketGameHandler game = Build();
		Tap("Rate");
		Assert.True(MessageBoxManager.IsOpen);
		MessageBoxManager.Answer(MessageBoxResult.Cancel);
		// The prompt has to stay closed before each of the two matches and open only once the
		// second match has ended and the menu is back.
		for (int match = 1; match <= 2; match++)
		{
			Assert.False(MessageBoxManager.IsOpen);
			StartMatch(game);
			EndMatch(game);
			Assert.True(Until(() => game.MenuPanel.activeSelf, 3));
		}
		Assert.True(MessageBoxManager.IsOpen);
		// Nothing is stored or opened until Ok: the vote flag turns to 1 and the store link opens
		// only then.
		Assert.Equal(0, PlayerPrefs.GetInt("hasVoted"));
		Assert.Null(MarketingManager.LastOpenedURL);
		MessageBoxManager.Answer(MessageBoxResult.Ok);
		Assert.Equal(1, PlayerPrefs.GetInt("hasVoted"));
		Assert.Equal("http://www.google.com/", MarketingManager.LastOpenedURL);
	}

	[Fact]
	public void HelpOpensTheTutorialOnTheFirstSlideAndPastEitherEndItClosesAndTheMenuComesBack()
	{
		RocketGameHandler game = Build();
		// Previous leaves slide 1 for slide 0 and then closes; Next goes on to slide 2 and then
		// closes. Either way the menu comes back at full alpha, and Help opens on slide 0 again.
		foreach (string exit in new[] { "Previous", "Next" })
		{
			Tap("Help");
			Assert.Equal("0", SlidesShown());
			Assert.False(game.MenuPanel.activeSelf || game.InterfacePanel.activeSelf);
			Tap("Next");
			Assert.Equal("1", SlidesShown());
			Tap(exit);
			Assert.Equal(exit == "Next" ? "2" : "0", SlidesShown());
			Tap(exit);
			Assert.Equal("closed", SlidesShown());
			Assert.True(game.MenuPanel.activeSelf && game.InterfacePanel.activeSelf);
			Assert.Equal(1f, game.MenuPanel.GetComponent<UIPanel>().alpha);
		}
		Tap("Help");
		Assert.Equal("0", SlidesShown());
	}

	[Fact]
	public void FeedbackWritesToTheDeveloper()
	{
		Build();
		Tap("Feedback", 0);
		var feedback = SelleTor.Feedback.FeedbackHandler.Instance;
		Assert.Equal(feedback.DeveloperEmail, EmailManager.LastMail.To);
		Assert.Equal(feedback.DefaultSubject, EmailManager.LastMail.Subject);
	}

	[Fact]
	public void QuitAndTheBackKeyAskFirstAndOnlyYesQuits()
	{
		Build();
		Tap("Quit", 0);
		Assert.True(MessageBoxManager.IsOpen);
		MessageBoxManager.Answer(MessageBoxResult.Cancel);
		Host.Wait(0.5f);
		// Cancel leaves the game running; the Escape key, one frame later, opens the same
		// question, and only Ok requests the quit.
		Assert.False(Engine.QuitRequested);
		Input.PressKey(KeyCode.Escape);
		Host.Frames(1);
		Assert.True(MessageBoxManager.IsOpen);
		MessageBoxManager.Answer(MessageBoxResult.Ok);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ThePlaylistFadesToFullInAMatchAndBackToHalfAfter()
	{
		RocketGameHandler game = Build();
		Host.Wait(1);
		// Half volume in the menu; 0.2 s into the match it is between 0.6 and 0.9, full by 0.6 s,
		// still full 1.9 s after the match ends, and back to half 0.8 s later.
		Assert.Equal(0.5f, MasterAudio.GetPlaylistVolume());
		StartMatch(game);
		Host.Wait(0.2f);
		Assert.InRange(MasterAudio.GetPlaylistVolume(), 0.6f, 0.9f);
		Host.Wait(0.4f);
		Assert.Equal(1f, MasterAudio.GetPlaylistVolume());
		EndMatch(game);
		Host.Wait(1.9f);
		Assert.Equal(1f, MasterAudio.GetPlaylistVolume());
		Host.Wait(0.8f);
		Assert.Equal(0.5f, MasterAudio.GetPlaylistVolume());
	}

	[Fact]
	public void TheShopOpensOnGoldAndClosesAfterItsClipOptionsSetTheLanguageAndCreditsOpen()
	{
		Build();
		Tap("Shop", 0.1f);
		Assert.True(Host.Find("GoldTab").GetComponent<UIToggle>().value);
		Assert.NotNull(Host.Find("GoldGrid"));
		// The shop popup is still there 0.2 s after ShopExit, while its clip plays, and gone 0.2 s
		// later.
		Tap("ShopExit", 0.2f);
		Assert.NotNull(Host.Find("ShopPopup"));
		Host.Wait(0.2f);
		Assert.Null(Host.Find("ShopPopup"));

		Tap("Options", 0.1f);
		// English is the language before any choice, and the Portuguese button switches it at
		// once.
		Assert.Equal("English", Localization.language);
		Tap("Portuguese", 0.1f);
		Assert.Equal("Portuguese", Localization.language);
		Tap("OptionsExit");
		Assert.Null(Host.Find("OptionsPopup"));

		Tap("Credits", 0.1f);
		Assert.NotNull(Host.Find("CreditsText"));
	}

	// Read from the first frame on, before the match hides the menu panel and stops the sprite frames.
	[Fact]
	public void TheUIAnimatorsPingPongPulseTurnEachFrameAndStepThroughTheSortedFrames()
	{
		Build();
		Transform arrow = Host.Find("Arrow").transform, title = Host.Find("Title").transform, star = Host.Find("Star").transform;
		UISprite flame = Host.Find("Flame").GetComponent<UISprite>();
		var frames = flame.GetComponent<UISpriteAnimationEnhanced>();
		var seen = new List<string>();
		// The loop covers 120 frames, which is enough for the sprite frames to run three cycles.
		for (int frame = 1; frame <= 120; frame++)
		{
			Host.Frames(1);
			if (seen.LastOrDefault() != flame.spriteName)
			{
				seen.Add(flame.spriteName);
				// Stopping the loop now lets the running cycle finish and no more.
				frames.Loop = seen.Count < 6;
			}
			if (frame % 15 == 0 && frame <= 60)
			{
				// frame % 60 / 30 is integer division, so f is 1 at frame 30, 0 at frame 60 and
				// 0.5 at frames 15 and 45; at frame 30 the arrow sits at -2.5 and the title at
				// scale 1.2.
				float f = frame % 30 == 0 ? frame % 60 / 30 : 0.5f;
				Assert.Equal(-1.5f - f, arrow.localPosition.y, 2);
				Assert.Equal(1 + 0.2f * f, title.localScale.x, 2);
			}
			// The star turns 5 degrees a frame, so frame 72 gives 360 % 360 = 0; rounding absorbs
			// float error in the angle read back.
			Assert.Equal(frame * 5 % 360, Mathf.RoundToInt(star.localEulerAngles.z) % 360);
		}
		// Loop turns false at the sixth change, and three more names still follow, nine in all,
		// before the animation stops.
		Assert.Equal("frame1 frame2 frame3 frame1 frame2 frame3 frame1 frame2 frame3", string.Join(" ", seen));
		Assert.False(frames.IsPlaying);
	}

	// A pause and a play within one frame's wait leave a single loop stepping at FPS.
	[Fact]
	public void PausingAndPlayingTheSpriteFramesKeepsTheirPace()
	{
		Build();
		UISprite flame = Host.Find("Flame").GetComponent<UISprite>();
		var frames = flame.GetComponent<UISpriteAnimationEnhanced>();
		Host.Frames(3);
		frames.Pause();
		frames.Play();
		int steps = 0;
		string last = flame.spriteName;
		for (int frame = 0; frame < 60; frame++)
		{
			Host.Frames(1);
			steps += flame.spriteName != last ? 1 : 0;
			last = flame.spriteName;
		}
		// Ten changes in 60 frames is one step every 6 frames; a second loop stepping alongside
		// would raise the count.
		Assert.Equal(10, steps);
	}

	// Prompts at the first count, then at every multiple of the interval, until a Yes stores the vote.
	[Theory]
	[InlineData(2, 10, MessageBoxResult.Cancel, "2 10 20")]
	[InlineData(3, 4, MessageBoxResult.Cancel, "3 4 8 12 16 20")]
	[InlineData(2, 10, MessageBoxResult.Ok, "2")]
	public void TheRatePromptFollowsTheMatchCountUntilAVote(int first, int interval, MessageBoxResult answer, string prompts)
	{
		Build();
		var rate = Host.Find("Menu").GetComponent<GameRateHandler>();
		rate.FirstRateRequestRequiredMatches = first;
		rate.RateRequestMatchInterval = interval;
		var asked = new List<int>();
		for (int match = 1; match <= 20; match++)
		{
			rate.CountMatch();
			// Answer returns true only when a prompt was open to answer, so asked collects the
			// matches that prompted; with a first count of 3 and an interval of 4 that gives 3,
			// then 4, 8, 12, 16 and 20.
			if (MessageBoxManager.Answer(answer))
			{
				asked.Add(match);
			}
		}
		Assert.Equal(prompts, string.Join(" ", asked));
	}

	// After No, the next popup's Yes does only its own job.
	[Theory]
	[InlineData("Quit", "Rate")]
	[InlineData("Rate", "Quit")]
	public void ANoLeavesNoHandlerForTheNextPopup(string first, string second)
	{
		Build();
		// The first popup is refused at once, and the Ok on the second has to trigger only the
		// second one's action: a quit, or a stored vote.
		Tap(first, 0);
		MessageBoxManager.Answer(MessageBoxResult.Cancel);
		Tap(second, 0);
		MessageBoxManager.Answer(MessageBoxResult.Ok);
		Assert.Equal(second == "Quit", Engine.QuitRequested);
		Assert.Equal(second == "Rate" ? 1 : 0, PlayerPrefs.GetInt("hasVoted"));
	}

	// Slide buttons do nothing while slides fade, and Help nothing while the tutorial fades out.
	[Fact]
	public void TheTutorialIgnoresTapsWhileItFades()
	{
		RocketGameHandler game = Build();
		Tap("Help", 0.1f);
		// Taps within 0.1 s of a slide change are ignored, so this Next leaves slide 0, and a Next
		// 0.1 s after a change is ignored too.
		Tap("Next");
		Assert.Equal("0", SlidesShown());
		Tap("Next", 0.1f);
		Tap("Next");
		Assert.Equal("1", SlidesShown());
		Tap("Previous");
		// From slide 0 this Previous closes the tutorial; the Next and Help that follow fall
		// within its fade-out and change nothing, so the tutorial ends closed and the last Help
		// opens it on slide 0.
		Tap("Previous", 0.05f);
		Tap("Next", 0.05f);
		Tap("Help");
		Assert.Equal("closed", SlidesShown());
		Assert.True(game.MenuPanel.activeSelf);
		Tap("Help");
		Assert.Equal("0", SlidesShown());
	}
}
