/*
 * Drives the menu scene through a test host: each test either starts the game or builds a small
 * popup scene by hand, then sends button messages or key presses and advances simulated time with
 * Host.Run. It then checks the scene objects, the shared CrossAdsManager.GameDataList and the
 * host's logged lines through Said. Game lists come from a local server on ServerPort, except in
 * one test that points at port 1 so the request fails.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	/// <summary>
	/// Both names are checked only as suffixes of the shown texture's name, so any path before them
	/// still passes.
	/// </summary>
	const string PetSalon = "pet_salon.png", TruckWash = "truck_wash.png";

	/// <summary>
	/// Reads the texture on the Ad object's material, so call it only while Ad still exists in the
	/// scene.
	/// </summary>
	static Texture PopupPicture() { return Find("Ad").renderer.material.mainTexture; }

	[Fact]
	public void MusicButtonsPlayOrStopTheMusicAndTheChoiceLastsWhenTheMenuLoadsAgain() {
		StartGame();
		Assert.True(Find<AudioSource>("Main_Menu").isPlaying);
		Assert.NotNull(Find("VolumeOff"));
		Assert.Null(Find("VolumeOn"));

		Play.Send("Main_Menu", "TurnOffMusic", "VolumeOff");
		Assert.False(Find<AudioSource>("Main_Menu").isPlaying);
		Assert.NotNull(Find("VolumeOn"));
		Assert.Null(Find("VolumeOff"));

		// Reloading level 0 and running 2.3 seconds checks that the muted choice survives a
		// freshly loaded menu.
		Application.LoadLevel(0);
		Host.Run(2.3f);
		Assert.False(Find<AudioSource>("Main_Menu").isPlaying);
		Assert.NotNull(Find("VolumeOn"));
		Play.Send("Main_Menu", "TurnOnMusic", "VolumeOn");
		Assert.True(Find<AudioSource>("Main_Menu").isPlaying);
		Assert.NotNull(Find("VolumeOff"));
	}

	[Fact]
	public void CrossPromotionShowsALiveGameTwoSecondsLaterAndTheSecondMenuTheNext() {
		StartGame();
		// Waits up to 10 for the Handle line; the popup must still be absent until 2.1 more
		// seconds pass, matching the two-second delay in the test name.
		RunUntil(() => Said("Handle"), 10);
		Assert.Null(Find("Ad"));
		Host.Run(2.1f);
		Assert.True(Find("Ad").renderer.enabled && Find("closeAd").renderer.enabled && Find("mask1").collider.enabled);
		Assert.EndsWith(PetSalon, PopupPicture().name);
		Assert.Equal(new Color(60 / 255f, 160 / 255f, 220 / 255f), ((Texture2D)PopupPicture()).GetPixel(3, 3));
		Assert.Equal(new[] { "Truck Wash", "Pet Salon" }, CrossAdsManager.GameDataList.Select(g => g.Name));

		Play.Send("Main_Menu", "callAd", "Ad");
		Assert.True(Said("OpenURL https://play.google.com/store/apps/details?id=com.example.petsalon"));
		Assert.False(Find("Ad").renderer.enabled);

		// Opening the second menu shows the other game, Truck Wash, after another 2.1 seconds, so
		// each menu takes the next entry of the list.
		Play.Send("Main_Menu", "OpenSecondMenu", "ButtonPlay");
		Assert.Null(Find("FirstMenu"));
		Assert.NotNull(Find("SecondMenu"));
		Assert.NotNull(Find("TopCoinBox"));
		Host.Run(2.1f);
		Assert.Null(Find("PresentsPanel"));
		Assert.EndsWith(TruckWash, PopupPicture().name);
		Assert.True(Find("Ad").renderer.enabled);
		// closeAd removes the Ad object entirely, whereas callAd above only disabled its renderer.
		Play.Send("Main_Menu", "closeAd", "closeAd");
		Assert.Null(Find("Ad"));
	}

	/// <summary>The module's own example scene: its address is a setting; on the Amazon store the link is rewritten.</summary>
	static ExampleManager ModuleExample(string url, string gameName) {
		// Only the Ad child is handed to the manager as popUpGameObject; closeAd and mask1 exist
		// so lookups by those names succeed.
		var popup = new GameObject("Popup");
		foreach (var part in new[] { "Ad", "closeAd", "mask1" }) {
			var g = new GameObject(part);
			g.transform.parent = popup.transform;
			g.AddComponent<Renderer>();
			g.AddComponent<Collider>();
		}
		popup.SetActive(false);
		var example = new GameObject("Example").AddComponent<ExampleManager>();
		// The manager's fields are set before any simulated time is advanced.
		Levels.Set(example, "url", url);
		Levels.Set(example, "currentGameName", gameName);
		Levels.Set(example, "isAmazonStore", true);
		Levels.Set(example, "popUpGameObject", popup.transform.Find("Ad").gameObject);
		return example;
	}

	[Fact]
	public void CrossPromotionKeepsLiveGamesButThisOneAndRewritesAmazonLinks() {
		// With this game named Truck Wash, only Pet Salon remains in the list, and its store link
		// takes the amazon.com form because isAmazonStore is true.
		ModuleExample("http://127.0.0.1:" + ServerPort + "/games.json", "Truck Wash");
		RunUntil(() => Find("Ad") != null, 10);
		Host.Run(2.1f);
		Assert.Equal("Pet Salon", CrossAdsManager.GameDataList.Single().Name);
		Assert.EndsWith(PetSalon, PopupPicture().name);
		Play.Send("Example", "callAd");
		Assert.True(Said("OpenURL http://www.amazon.com/gp/mas/dl/android/com.example.petsalon"));
	}

	[Fact]
	public void WhenTheServerDoesNotAnswerNoPopupShowsAndTheManagerCanAskAgain() {
		// Port 1 on the loopback address gets no answer; the test waits up to 20 for the failure
		// line.
		ModuleExample("http://127.0.0.1:1/games.json", "Game Name");
		RunUntil(() => Said("Load Failed"), 20);
		Host.Run(3);
		Assert.True(Said("Warning: Load Failed"));
		Assert.Null(Find("Ad"));
		Assert.Empty(CrossAdsManager.GameDataList);

		// Calling InitJson again with a working address fills the list with both games, so the
		// failed attempt leaves the manager able to load.
		CrossAdsManager.InitJson("http://127.0.0.1:" + ServerPort + "/games.json", "Game Name", false);
		RunUntil(() => CrossAdsManager.GameDataList.Count == 2, 10);
		Assert.Equal(2, CrossAdsManager.GameDataList.Count);
	}

	[Fact]
	public void ShareAndRateButtonsOpenTheAddressesTheManagerSets() {
		StartGame();
		Play.Send("Main_Menu", "Twitte", "ButtonTwitte");
		Play.Send("Main_Menu", "Rate", "ButtonRate");
		Play.Send("Main_Menu", "Mail", "ButtonMail");
		Play.Send("Main_Menu", "FacebookPost", "ButtonFacebookPost");
		Play.Send("Main_Menu", "DorraLinWebsite", "ButtonDorraLinWebsite");
		string game = DorraLinManager.sGameURL;
		Assert.StartsWith("https://play.google.com/", game);
		Assert.True(Said("OpenURL https://twitter.com/intent/tweet?url=" + game + "&text=" + WWW.EscapeURL("WOW! My " + DorraLinManager.sGameName + ".Check ") + "&hashtags=PlayStore,BMXWash,app"));
		Assert.True(Said("OpenURL " + game));
		Assert.True(Said("E-mail composer: to yourname@example.com, subject " + DorraLinManager.sGameName + ": I thought you would like this"));
		Assert.True(Said("OpenURL https://www.facebook.com/DorraLinCom"));
		Assert.True(Said("OpenURL " + DorraLinManager.dorraLinYouTube));
	}

	[Fact]
	public void AdsStartAllServicesAndFallBackFromProviderToProvider() {
		StartGame();
		var started = new[] { "InMobi: initialize", "StartApp: init", "AdColony: configure", "Vungle: init" };
		Assert.All(started, line => Assert.True(Said(line)));
		// Log positions prove the order: the InMobi banner request, then its failure event, then
		// the StartApp banner.
		int inMobi = Host.Output.FindIndex(l => l.StartsWith("InMobi: banner")), failed = Host.Output.FindIndex(l => l.Contains("onBannerRequestFailedEvent"));
		Assert.True(inMobi >= 0 && failed > inMobi && Host.Output.FindIndex(l => l.StartsWith("StartApp: banner")) > failed);

		Host.Output.Clear();
		Object.FindObjectOfType<ManageStartApp>().ManagedShowInterstitial();
		// An interstitial tries AdColony, then Vungle, and shows StartApp only after both fail.
		Assert.Equal(new[] { "AdColony Failed", "Vungle Failed", "StartApp: show ad" }, Host.Output.Where(l => l.Contains("Failed") || l.Contains("show")));

		Play.Send("DorraLinManager", "ExitGame");
		Assert.True(Said("StartApp: show exit ad"));
		// Pausing logs the home event; clearing the log before unpausing makes sure the load line
		// comes from resuming.
		Host.Pause(true);
		Assert.True(Said("StartApp: home"));
		Host.Output.Clear();
		Host.Pause(false);
		Assert.True(Said("StartApp: load ad"));
	}

	[Fact]
	public void BackButtonTwiceAsksToQuitAndYesQuits() {
		StartGame();
		// Two presses half a second apart do not open the dialog; two presses with no time between
		// them do.
		Play.Do("key Escape");
		Host.Run(0.5f);
		Play.Do("key Escape");
		Host.Run(0.5f);
		Assert.False(Said("Dialog"));

		Play.Do("key Escape");
		Play.Do("key Escape");
		Assert.True(Said("Dialog: Quit: Are you sure you want to quit? [Yes/No]"));
		Play.Do("answer no");
		Assert.False(Host.QuitRequested);
		Play.Do("key Escape");
		Play.Do("key Escape");
		Play.Do("answer yes");
		Assert.True(Host.QuitRequested);
	}
}
