// The cup scene: CupGameHandler with its panels, labels and the cup prefab, the Play button, the shared
// menu, AdsHandler, and InAppHandler with buy, restore and price buttons in the shop popup.
using System.Linq;
using Reign;
using SelleTor.Ads;
using SelleTor.InApps;
using UnityEngine;

public static class CupScene
{
	public static CupGameHandler Build()
	{
		Transform root = SceneKit.Begin("Cup");
		var game = SceneKit.Make("Game", root).AddComponent<CupGameHandler>();
		game.MenuPanel = Panel("MenuPanel", root);
		game.InterfacePanel = Panel("InterfacePanel", root);
		game.GamePanel = Panel("GamePanel", root);
		game.FadePanel = Panel("FadePanel", root);
		Transform ui = game.InterfacePanel.transform, hud = game.GamePanel.transform;
		game.RankLabel = SceneKit.Add<UILabel>("Rank", ui, 0, 9);
		game.HighestScoreLabel = SceneKit.Add<UILabel>("HighestScore", ui, 0, 8);
		game.CurrentScoreLabel = SceneKit.Add<UILabel>("Score", hud, 0, 9);
		game.Ranks = new[] { new GameRanks { RankName = "Beginner", PointRequirement = 0 }, new GameRanks { RankName = "Juggler", PointRequirement = 3 }, new GameRanks { RankName = "Cup Master", PointRequirement = 10 } };
		// Short delays so a level lasts a few seconds: 3 cups and 1 ball up to 8 cups and 3 balls. Each swap
		// takes TweenSpeed seconds at every level (UpdateCurrentDifficulty grows it as if it were a speed).
		game.MinDifficulty = new CupGameDifficulty { CupsInPlay = 3, BallsInPlay = 1, Interactions = 3, DelayBetweenInteractions = 0.2f, TweenSpeed = 0.3f, DelayToHideBalls = 1 };
		game.MaxDifficulty = new CupGameDifficulty { CupsInPlay = 8, BallsInPlay = 3, Interactions = 10, DelayBetweenInteractions = 0.05f, TweenSpeed = 0.3f, DelayToHideBalls = 0.5f };
		game.DifficultyIncrease = new CupGameDifficultyIncrease { CupsInPlay = 1, BallsInPlay = 0.5f, Interactions = 1, DelayBetweenInteractions = 0.05f, TweenSpeed = 0, DelayToHideBalls = 0.1f };
		game.CupHolderGrid = SceneKit.Add<UIGrid>("CupHolderGrid", hud);
		game.PlayButtonGO = SceneKit.Button("Play", game.MenuPanel.transform, game, "PlayButton", 0, -2).gameObject;

		Transform prefabs = SceneKit.Make("Prefabs", root).transform;
		prefabs.gameObject.SetActive(false);
		var cup = SceneKit.Add<CupMinions>("Cup", prefabs);
		cup.gameObject.AddComponent<BoxCollider>();
		cup.Ball = SceneKit.Add<UITexture>("Ball", cup.transform, 0, -80).gameObject;
		cup.Balls = Enumerable.Range(0, 3).Select(i => SceneKit.Add<UITexture>("Ball" + i, cup.Ball.transform).gameObject).ToArray();
		cup.BallColor = new Color(1, 0.8f, 0.2f);
		cup.CupClosed = SceneKit.Add<UITexture>("CupClosed", cup.transform).gameObject;
		cup.CupClosed.GetComponent<UITexture>().color = new Color(0.6f, 0.3f, 0.1f);
		cup.CupOpen = SceneKit.Make("CupOpen", cup.transform, 0, 150);
		game.CupPrefab = cup.gameObject;

		MenuScene.Build(root, game.MenuPanel, new[] { game.MenuPanel, game.InterfacePanel });

		var ads = SceneKit.Add<AdsHandler>("Ads", root);
		ads.TestingMode = true;
		ads.MatchesBeforeFullscreenAd = 2;
		var inApps = SceneKit.Add<InAppHandler>("InApps", root);
		inApps.InAppIds = new[]
		{
			new InAppProfile { Id = "coins_100", Price = 0.99m, CurrencySign = "$", Type = InAppPurchaseTypes.Consumable },
			new InAppProfile { Id = "remove_ads", Price = 1.99m, CurrencySign = "$", Type = InAppPurchaseTypes.NonConsumable }
		};
		// The shop's gold grid, shown when the Shop button opens the popup.
		Transform shop = root.GetComponentsInChildren<ToggleGrid>(true)[0].goldGrid.transform;
		foreach (InAppProfile product in inApps.InAppIds)
		{
			string id = product.Id;
			SceneKit.Add<BoxCollider>("Buy_" + id, shop).gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => inApps.PurchaseInApp(id)));
		}
		SceneKit.Button("Restore", shop, inApps, "RestorePurchases");
		SceneKit.Button("Prices", shop, inApps, "GetPriceInfo");
		SceneKit.Activate(root);
		return game;
	}

	static GameObject Panel(string name, Transform root)
	{
		return SceneKit.Add<UIPanel>(name, root).gameObject;
	}
}
