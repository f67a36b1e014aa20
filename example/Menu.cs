using UnityEngine;

namespace Example {
	/// <summary>The main menu: music buttons, the first menu's share and rate buttons, the second menu's vehicles, the cross-promotion popup.</summary>
	public static partial class Levels {
		public const int Vehicles = 12;

		static MainMenuManager BuildMainMenu() {
			var menu = Obj("Main_Menu");
			var music = Add<AudioSource>(menu, a => { a.clip = new AudioClip { name = "menu_music" }; a.loop = true; });
			Button("VolumeOn", menu, 2.4f, 3.8f);
			Button("VolumeOff", menu, 2.4f, 3.8f);

			var first = Obj("FirstMenu", menu);
			var play = Button("ButtonPlay", first, 0, -1.5f);
			Box(play, 1);
			Add<AnimateScale>(play);
			var mascot = Button("Mascot", first, 0, 1.5f);
			Add<tk2dSprite>(Obj("LayerEye", mascot, 0, 0.3f), s => s.SetSprite(8));
			Add<AnimateEyes>(mascot, e => { e.isSprite = true; e.wakeUpTime = 2; e.closingTime = 0.2f; e.closedTime = 0.2f; e.touchClosedTime = 1; });
			string[] share = { "ButtonTwitte", "ButtonRate", "ButtonMail", "ButtonFacebookPost", "ButtonDorraLinWebsite" };
			for (int i = 0; i < share.Length; i++) Button(share[i], first, -2 + i, -4);

			var second = Obj("SecondMenu", menu);
			Add<tk2dSprite>(Obj("BigCharacter", second, 0, 2));
			for (int i = 0; i < Vehicles; i++) {
				var vehicle = Button("Character_" + i, second, -1.8f + 1.2f * (i % 4), -0.5f - i / 4);
				Add<tk2dSprite>(Obj("Icon", vehicle), s => { s.SetSprite("icon_" + i); s.scale = new Vector3(0.25f, 0.25f, 0.25f); });
				if (i < 4) continue;
				var lockGraphic = Obj("Lock", vehicle);
				Add<ItemUnlockBinder>(vehicle, b => { b.StoreManagerRef = unlockStore; b.LockGraphic = lockGraphic; b.Price = 100 * i; });
			}
			Add<SelectCharacters>(second);
			Button("ButtonGo", second, 0, -4);

			var popup = Inactive(Obj("CrossPromotion", null, 0, 0, -2));
			GameObject ad = null;
			foreach (var part in new[] { "mask1", "Ad", "closeAd" }) {
				var g = Obj(part, popup, part == "closeAd" ? 1.6f : 0, part == "closeAd" ? 1.6f : 0);
				Add<Renderer>(g).enabled = false;
				Box(g, part == "mask1" ? 6 : part == "Ad" ? 3 : 0.5f).enabled = false;
				if (part == "Ad") ad = g;
			}

			return Add<MainMenuManager>(menu, m => {
				m.MusicAudioSource = music;
				m.topCoinBox = topCoinBox;
				m.firstMenu = first;
				m.secondMenu = second;
				m.StartAppPrefab = Prefab(Obj("StartAppPrefab"));
				Add<ManageStartApp>(m.StartAppPrefab);
				var crossAds = Prefab(Obj("CrossAds"));
				Add<CrossAdsManager>(crossAds);
				Set(m, "CrossAds", crossAds);
				Set(m, "popUpGameObject", ad);
			});
		}
	}
}
