// The cup scene: a cup match, the ads and the in-app purchases, and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Reign;
using SelleTor.InApps;
using UnityEngine;
using Xunit;

public class CupTests : SceneTest
{
	/// <summary>
	/// Sorting by CupIndex keeps the array in creation order, which is the index Tap passes to
	/// Host.Click.
	/// </summary>
	static Cup[] Cups()
	{
		return UnityEngine.Object.FindObjectsOfType<Cup>().OrderBy(c => c.CupIndex).ToArray();
	}

	// A tap on the cup as the user makes it: by name and creation index.
	static void Tap(Cup cup)
	{
		Host.Click("Cup(Clone)", cup.CupIndex);
	}

	static CupGameHandler Start()
	{
		// A fixed seed of 7 makes every run shuffle and place the ball the same way, so the cup
		// picked in each test is the same on every run.
		UnityEngine.Random.InitState(7);
		CupGameHandler game = CupScene.Build();
		Host.Wait(1.5f);
		return game;
	}

	// Play, let the shuffle end, then tap a cup without a ball.
	static void LoseMatch()
	{
		Host.Click("Play");
		Host.Wait(3.5f);
		// This relies on at least one empty cup, which holds at the first levels (3 cups and 1
		// ball at level 0).
		Tap(Cups().First(c => !c.IsBallInside));
		Host.Wait(3f);
	}

	[Fact]
	public void BallCupsScoreAndRaiseTheLevelUntilAWrongCupEndsTheMatch()
	{
		CupGameHandler game = Start();
		Host.Click("Play");
		// At 0.6 s the cups are laid out: three under the grid, exactly one with its ball shown,
		// and each at its own local position.
		Host.Wait(0.6f);
		Cup[] cups = Cups();
		Assert.Equal(3, cups.Length);
		Assert.All(cups, c => Assert.Same(game.CupHolderGrid.transform, c.transform.parent));
		Assert.Single(cups, c => c.IsBallInside && c.Ball.activeSelf);
		Vector3[] laidOut = cups.Select(c => c.transform.localPosition).ToArray();
		Assert.Equal(3, laidOut.Distinct().Count());

		// By 3.6 s the shuffle has ended, so the positions differ from the layout and the tap on
		// the ball cup counts.
		Host.Wait(3f);
		Assert.NotEqual(laidOut, cups.Select(c => c.transform.localPosition).ToArray());
		Tap(cups.Single(c => c.IsBallInside));
		Assert.Equal("[b]1[-]", game.CurrentScoreLabel.text);

		Host.Wait(1.5f);
		// The point raises the level, and 1.5 s later the next round has 4 cups.
		Assert.Equal(4, Cups().Length);
		Host.Wait(3.5f);
		Tap(Cups().First(c => !c.IsBallInside));
		// The match ends on the wrong tap itself; the grid is only emptied and the menu shown
		// after the 3 s wait.
		Assert.False(game.MatchInProgress);
		Host.Wait(3f);
		Assert.Equal(0, game.CupHolderGrid.transform.childCount);
		Assert.True(game.MenuPanel.activeSelf);
		Assert.Equal("Highest Score: [b]1[-]", game.HighestScoreLabel.text);
	}

	[Fact]
	public void TapsBeforeTheShuffleEndsAreIgnored()
	{
		CupGameHandler game = Start();
		Host.Click("Play");
		// At 2 s the shuffle still runs, so neither tap counts and the score stays at 0 until the
		// tap after the 1.5 s wait.
		Host.Wait(2f);
		Cup[] cups = Cups();
		Tap(cups.First(c => !c.IsBallInside));
		Tap(cups.Single(c => c.IsBallInside));
		Assert.True(game.MatchInProgress);
		Assert.Equal("[b]0[-]", game.CurrentScoreLabel.text);

		Host.Wait(1.5f);
		Tap(cups.Single(c => c.IsBallInside));
		Assert.Equal("[b]1[-]", game.CurrentScoreLabel.text);
	}

	[Theory]
	[InlineData(0, 3, 1, 3, 0.2f, 1f)]
	[InlineData(3, 6, 2, 6, 0.05f, 0.7f)]
	[InlineData(20, 8, 3, 10, 0.05f, 0.5f)]
	public void DifficultyGrowsWithTheLevelWithinMinAndMax(int level, int cups, int balls, int interactions, float delay, float hide)
	{
		CupGameHandler game = Start();
		game.UpdateCurrentDifficulty(level);
		// The difficulty is read from the private field _currentDifficulty by reflection, so a
		// rename of that field breaks this test.
		var d = (CupGameDifficulty)typeof(CupGameHandler).GetField("_currentDifficulty", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		Assert.Equal(new[] { cups, balls, interactions }, new[] { d.CupsInPlay, d.BallsInPlay, d.Interactions });
		Assert.Equal(delay, d.DelayBetweenInteractions, 4);
		Assert.Equal(hide, d.DelayToHideBalls, 4);
	}

	[Fact]
	public void BannerAtStartAndFullscreenAdFromTheSetMatchOn()
	{
		Start();
		Assert.True(AdManager.Ads.Single().Desc.Testing);
		// Captured collects console output: the first lost match logs no fullscreen ad call, and
		// the second and third each log one.
		Assert.DoesNotContain("Call Fullscreen Ad", Captured(LoseMatch));
		Assert.Contains("Call Fullscreen Ad", Captured(LoseMatch));
		Assert.Contains("Call Fullscreen Ad", Captured(LoseMatch));
	}

	[Fact]
	public void ShopButtonsListPricesAndComeBackUnpaid()
	{
		Start();
		// remove_ads has index 1, which is the index its Restore line below reports.
		Assert.Equal(1, InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID("remove_ads"));
		Host.Click("Shop");
		string output = Captured(() =>
		{
			Host.Click("Prices");
			Host.Click("Buy_coins_100");
			Host.Click("Restore");
		});
		Assert.Contains("ID: coins_100 Price: $0.99", output);
		Assert.Contains("ID: remove_ads Price: $1.99", output);
		// The purchase comes back with False, so no coins are granted in these runs.
		Assert.Contains("Buy Status: coins_100: False Index: 0", output);
		Assert.Contains("Restore Status: coins_100: False Index: 0", output);
		Assert.Contains("Restore Status: remove_ads: False Index: 1", output);
	}

	[Fact]
	public void BuyingAnUnknownIdIsReportedAsNotFound()
	{
		Start();
		// gems is not among the shop's ids, so the purchase only logs that it was not found.
		string output = Captured(() => InAppHandler.Instance.PurchaseInApp("gems"));
		Assert.Contains("InAppId gems was not found during the Purchase process!", output);
	}
}
