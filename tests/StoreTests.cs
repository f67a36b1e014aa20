/*
 * Tests coins, daily gifts, reward tiles and vehicle unlocks from the second menu. Gold reads the
 * gold balance, and Unlocked compares a vehicle's unlock pref with the unlocked value.
 * StartInSecondMenu opens that menu after a fresh install's daily gift, which leaves 550 gold, and
 * TapAndSettle gives each tap 1.5 s for its bounce and effects. NewRun keeps the prefs file, which
 * is how saved changes are told from unsaved ones.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest {
	static float Gold { get { return CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin); } }
	static bool Unlocked(string vehicle) { return PlayerPrefs.GetInt(ItemUnlockBinder.ITEM_UNLOCK_PREFIX + vehicle) == ItemUnlockBinder.ITEM_UNLOCKED; }

	void StartInSecondMenu() {
		StartGame();
		Play.Send("Main_Menu", "OpenSecondMenu", "ButtonPlay");
		Host.Run(1);
	}

	static void TapAndSettle(string name) {
		Play.Tap(name);
		Host.Run(1.5f);
	}

	[Fact]
	public void CoinsStartAt500GoldAndOnlySavedChangesLastBetweenRuns() {
		// Without StartGame no gift has come yet: 500 gold, no diamonds, and 500.5 is more than
		// the balance.
		Assert.Equal(500, Gold);
		Assert.Equal(0, CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.Diamond));
		Assert.True(CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin, 500));
		Assert.False(CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin, 500.5f));

		// The gold change is saved (true) and the diamond change is not. So the next run shows 500
		// − 120 = 380 gold and 0 diamonds.
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin, -120, true);
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.Diamond, 3);
		NewRun();
		Assert.Equal(380, Gold);
		Assert.Equal(0, CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.Diamond));
	}

	[Fact]
	public void DailyGiftComesOncePerDayInOrderAndAnUnlockGiftUnlocksItsVehicle() {
		StartGame();
		Host.Run(1);
		// The first launch gives 50 gold, taking 500 to 550.
		Assert.Equal(550, Gold);
		Assert.NotNull(Find("PresentsPanel"));
		Assert.Equal("550", Find<TextMesh>("GoldCoin").text);
		TapAndSettle("PresentsClose");
		Assert.Null(Find("PresentsPanel"));

		// A second launch on the same day gives no gift.
		NewRun();
		StartGame();
		Host.Run(1);
		Assert.Equal(550, Gold);
		Assert.Null(Find("PresentsPanel"));

		for (int day = 1; day <= 2; day++) {
			// Setting the last opened day to yesterday makes each new run count as a new day. The
			// two later days add 100 gold between them, and the third gift unlocks Character_11,
			// so the first three checks are on.
			PlayerPrefs.SetInt("last_day_opened_", DateTime.Today.AddDays(-1).DayOfYear);
			NewRun();
			StartGame();
			Host.Run(1);
			Assert.NotNull(Find("PresentsPanel"));
		}
		Assert.Equal(650, Gold);
		Assert.True(Unlocked("Character_11"));
		var checks = Find("PresentsPanel").GetComponentsInChildren<ItemPresentBinder>();
		Assert.Equal(new[] { true, true, true, false, false }, Array.ConvertAll(checks, c => c.ItemChecked.activeSelf));
		Assert.Equal("Vehicle", checks[2].ItemLabel.text);
	}

	[Fact]
	public void RewardTilesPayAfterTheirBounceAndOneTimeTilesAreReplacedForGood() {
		StartInSecondMenu();
		// Waits in real time, up to 10 s, for two games to arrive in the list from the local
		// server.
		RunUntil(() => CrossAdsManager.GameDataList.Count == 2, 10);
		TapAndSettle("PlusTop");
		Assert.NotNull(Find("RewardPanel"));

		Vector2 facebook = Play.ScreenPoint("ItemFacebook");
		// The tile shrinks while pressed and acts only after release and its bounce. The page
		// opens, 100 gold is added (550 to 650) and shown on both labels, and the one-time tile is
		// gone.
		Host.SetMouse(facebook.x, facebook.y, true);
		Host.Run(0.1f);
		Assert.False(Said("ExampleStudioPage"));
		Assert.True(Find("ItemFacebook").transform.localScale.x < 1);
		Host.SetMouse(facebook.x, facebook.y, false);
		Host.Run(1.5f);
		Assert.True(Said("OpenURL https://www.facebook.com/ExampleStudioPage"));
		Assert.Equal(650, Gold);
		Assert.Equal("650", Find<TextMesh>("GoldCoin").text);
		Assert.Equal("650", Find<TextMesh>("GoldCoinTop").text);
		Assert.Null(Find("ItemFacebook"));

		TapAndSettle("ItemRateUs");
		Assert.True(Said("E-mail composer"));
		TapAndSettle("ItemMoreGames");
		Assert.True(Said("OpenURL https://play.google.com/store/apps/details?id=com.example."));
		TapAndSettle("ItemTwitter");
		Assert.True(Said("OpenURL https://twitter.com/intent/tweet"));
		TapAndSettle("ItemDorraLinTv");
		Assert.True(Said("OpenURL " + DorraLinManager.dorraLinYouTube));
		TapAndSettle("ItemDailyVideo");
		Assert.True(Said("StartApp: show ad"));
		// The five other tiles add 275 between them, so gold is 650 + 275 = 925.
		Assert.Equal(650 + 100 + 50 + 50 + 50 + 25, Gold);

		NewRun();
		StartInSecondMenu();
		TapAndSettle("PlusTop");
		// In a new run the Facebook and rate tiles stay gone, while the others come back at normal
		// scale.
		Assert.Null(Find("ItemFacebook"));
		Assert.Null(Find("ItemRateUs"));
		Assert.Equal(Vector3.one, Find("ItemMoreGames").transform.localScale);
		Assert.NotNull(Find("ItemDorraLinTv"));
	}

	[Fact]
	public void WithoutInternetRewardTilesSaySoAndPayNothing() {
		StartInSecondMenu();
		TapAndSettle("PlusTop");
		// With the network off, each of the four tiles shows a toast and opens nothing, and gold
		// stays at the gift's 550.
		Host.Reachability = NetworkReachability.NotReachable;
		foreach (var tile in new[] { "ItemFacebook", "ItemRateUs", "ItemTwitter", "ItemDailyVideo" }) TapAndSettle(tile);
		Assert.Equal(4, CountSaid("Toast: No internet connection!"));
		Assert.Equal(550, Gold);
		Assert.False(Said("OpenURL"));
		Assert.NotNull(Find("ItemFacebook"));
	}

	[Fact]
	public void LockedVehicleIsBoughtWithEnoughCoinsElseTheRewardStoreOpensAndGivesBackTheUnlockPanel() {
		StartInSecondMenu();
		Play.Send("SecondMenu", "SelectCharacterButton", "Character_4");
		Host.Run(1);
		Assert.Equal("400", Find<TextMesh>("Price").text);
		Assert.NotNull(Find("BigLock"));
		Assert.Equal("button_unlock", Find<SpriteRenderer>("UnlockButton").sprite.name);
		// With 550 gold the price of 400 is paid. That leaves 150, unlocks the vehicle and hides
		// its locks.
		TapAndSettle("UnlockButton");
		Assert.True(Unlocked("Character_4"));
		Assert.Equal(150, Gold);
		Assert.Null(Find("UnlockPanel"));
		Assert.Null(Find("BigLock"));
		Assert.False(Find("Character_4").transform.Find("Lock").gameObject.activeSelf);

		Play.Send("SecondMenu", "SelectCharacterButton", "Character_5");
		Host.Run(1);
		// At 150 gold the price of 500 can't be paid, so the button fetches coins instead. It
		// opens the reward store, and closing that brings back the unlock panel with its price.
		Assert.Equal("button_get_coins", Find<SpriteRenderer>("UnlockButton").sprite.name);
		TapAndSettle("UnlockButton");
		Assert.False(Unlocked("Character_5"));
		Assert.Null(Find("UnlockPanel"));
		Assert.NotNull(Find("RewardPanel"));
		TapAndSettle("RewardClose");
		Assert.Null(Find("RewardPanel"));
		Assert.Equal("500", Find<TextMesh>("Price").text);

		// The purchase is saved: a new run still has 150 gold and the vehicle unlocked.
		NewRun();
		Assert.Equal(150, Gold);
		Assert.True(Unlocked("Character_4"));
	}

	[Fact]
	public void SelectingAnUnlockedVehicleShowsItAndTheManualWashBuildsIt() {
		StartInSecondMenu();
		Assert.Equal(0, SelectCharacters.SelectedCharacterIndex);
		Play.Send("SecondMenu", "SelectCharacterButton", "Character_2");
		Assert.Equal("Character_2", Find<tk2dSprite>("BigCharacter").spriteName);
		// The selected vehicle's icon grows to 0.35, while the others stay at 0.25.
		Assert.Equal(0.35f, Find("Character_2").transform.GetChild(0).GetComponent<tk2dSprite>().scale.x);
		Assert.Equal(0.25f, Find("Character_0").transform.GetChild(0).GetComponent<tk2dSprite>().scale.x);
		Assert.Equal(2, SelectCharacters.SelectedCharacterIndex);

		// A locked vehicle opens the unlock panel without changing the selection.
		Play.Send("SecondMenu", "SelectCharacterButton", "Character_6");
		Host.Run(1);
		Assert.NotNull(Find("UnlockPanel"));
		Assert.Equal(2, SelectCharacters.SelectedCharacterIndex);

		TapAndSettle("PlusTop");
		// While the reward store is open, pressing a vehicle changes nothing, not even the big
		// picture.
		Play.Send("SecondMenu", "SelectCharacterButton", "Character_3");
		Assert.Equal(2, SelectCharacters.SelectedCharacterIndex);
		Assert.Equal("Character_6", Find<tk2dSprite>("BigCharacter").spriteName);
		TapAndSettle("RewardClose");

		// The manual wash builds the selected Character_2, whose body texture matches the
		// Characters/3b resource.
		Play.Send("Main_Menu", "NavigateNextScene", "ButtonGo");
		var body = (Texture2D)UnityEngine.Object.FindObjectOfType<CharacterManager>().GTCarBase.texture;
		Assert.Equal(((Texture2D)Resources.Load("Characters/3b")).GetPixel(0, 0), body.GetPixel(50, 50));
	}
}
