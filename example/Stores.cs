using UnityEngine;

namespace Example {
	/// <summary>The main menu's stores (daily gifts, rewards, unlocks) and the top coin box, drawn by the store camera.</summary>
	public static partial class Levels {
		static GameObject topCoinBox;
		static UnlockStoreManager unlockStore;
		static DayliRewardStoreManager rewardStore;

		static void BuildStores() {
			topCoinBox = Obj("TopCoinBox", null, 0, 4.5f);
			var goldTop = Label("GoldCoinTop", topCoinBox, 0, 0);
			var plusTop = StoreButton("PlusTop", topCoinBox, 1.2f, 0, 0.6f, 0.6f);

			var presents = Obj("DayliPresentsStore");
			var presentsPanel = Inactive(Obj("PresentsPanel", presents, 0, 0, -1));
			presentsPanel.transform.localScale = Vector3.zero;
			var slots = new ItemPresentBinder[5];
			for (int i = 0; i < slots.Length; i++) {
				var slot = Obj("Present_" + i, presentsPanel, -2 + i, 0.5f);
				slots[i] = Add<ItemPresentBinder>(slot, s => {
					s.ItemSprite = Add<SpriteRenderer>(Obj("Picture", slot));
					Set(s, "itemLabel", Label("Label", slot, 0, -0.6f));
					Set(s, "itemChecked", Inactive(Obj("Check", slot, 0.3f, 0.3f)));
				});
			}
			Add<DayliPresentsStoreManager>(presents, m => {
				StoreFields(m);
				Set(m, "allPresents", new[] {
					Gift("50", 50), Gift("100", 100), new ItemPresentData { itemLabel = "Vehicle", action = ItemPresentAction.Unlock, unlockCarName = "Character_11", itemSprite = new Sprite { name = "gift_vehicle" } },
					Gift("150", 150), Gift("250", 250)
				});
				Set(m, "allStorePresents", slots);
				Set(m, "labelGoldCoin", Label("GoldCoin", presentsPanel, -1, 2));
				Set(m, "labelGoldCoinTop", goldTop);
				Set(m, "labelDiamond", Label("Diamond", presentsPanel, 1, 2));
				Set(m, "buttonClose", StoreButton("PresentsClose", presentsPanel, 2.2f, 2.6f, 0.6f, 0.6f));
				Set(m, "storeObj", presentsPanel);
			});

			var reward = Obj("DayliRewardStore");
			var rewardPanel = Inactive(Obj("RewardPanel", reward));
			rewardPanel.transform.localScale = Vector3.zero;
			rewardStore = Add<DayliRewardStoreManager>(reward);
			var facebook = RewardTile("ItemFacebook", rewardPanel, -1.3f, 1.5f, "RewardFacebookItem", 100, true);
			var moreGames = RewardTile("ItemMoreGames", rewardPanel, -1.3f, 1.5f, "RewardMoreGames", 50, false);
			var rateUs = RewardTile("ItemRateUs", rewardPanel, 1.3f, 1.5f, "RewardRateUsItem", 100, true);
			var dorraLinTv = RewardTile("ItemDorraLinTv", rewardPanel, 1.3f, 1.5f, "RewardDorraLinTv", 50, false);
			RewardTile("ItemTwitter", rewardPanel, -1.3f, 0, "RewardTwitterItem", 50, false);
			RewardTile("ItemDailyVideo", rewardPanel, 1.3f, 0, "RewardDayliItem", 25, false);
			foreach (var replacement in new[] { moreGames, dorraLinTv }) {
				replacement.SetActive(false);
				replacement.transform.localScale = Vector3.zero;
			}
			StoreFields(rewardStore);
			Set(rewardStore, "labelGoldCoin", Label("GoldCoin", rewardPanel, -1, 2.6f));
			Set(rewardStore, "labelGoldCoinTop", goldTop);
			Set(rewardStore, "labelDiamond", Label("Diamond", rewardPanel, 1, 2.6f));
			Set(rewardStore, "buttonClose", StoreButton("RewardClose", rewardPanel, 2.2f, 3.2f, 0.6f, 0.6f));
			Set(rewardStore, "buttonPlusTop", plusTop);
			Set(rewardStore, "storeObj", rewardPanel);
			Set(rewardStore, "itemFacebook", facebook);
			Set(rewardStore, "itemMoreGames", moreGames);
			Set(rewardStore, "itemRateUs", rateUs);
			Set(rewardStore, "itemDorraLinTv", dorraLinTv);

			var unlock = Obj("UnlockStore");
			var unlockPanel = Inactive(Obj("UnlockPanel", unlock, 0, -2.5f));
			unlockPanel.transform.localScale = Vector3.zero;
			var unlockButton = StoreButton("UnlockButton", unlockPanel, 0, -0.6f);
			Add<SpriteRenderer>(unlockButton.gameObject);
			unlockStore = Add<UnlockStoreManager>(unlock, m => {
				StoreFields(m);
				Set(m, "dayliRewardStoreRef", rewardStore);
				Set(m, "bigLockGraphic", Obj("BigLock", unlock, 0, 2));
				Set(m, "unlockBoxObj", unlockPanel);
				Set(m, "labelPriceUnlockBox", Label("Price", unlockPanel, 0, 0.4f));
				Set(m, "buttonUnlock", unlockButton);
				Set(m, "spriteButtonUnlock", new Sprite { name = "button_unlock" });
				Set(m, "spriteButtonGetCoins", new Sprite { name = "button_get_coins" });
			});
		}

		static ItemPresentData Gift(string label, float coins) {
			return new ItemPresentData { itemLabel = label, action = ItemPresentAction.GiveCoin, coinType = PurchaseCoinType.GoldCoin, amountCoin = coins, itemSprite = new Sprite { name = "gift_coins" } };
		}

		static void StoreFields(StoreManager store) {
			Set(store, "cameraStore", storeCamera);
			Set(store, "layerStore", (LayerMask)(1 << StoreLayer));
		}

		/// <summary>A reward tile: a store button that calls the named reward method of the reward store.</summary>
		static GameObject RewardTile(string name, GameObject panel, float x, float y, string method, float reward, bool oneTime) {
			var button = StoreButton(name, panel, x, y, 1.2f, 1);
			Add<ItemRewardBinder>(button.gameObject, b => {
				b.StoreManagerRef = rewardStore;
				b.AllActionsName = new[] { method };
				Set(b, "cameraItem", storeCamera);
				Set(b, "LayerItem", (LayerMask)(1 << StoreLayer));
				Set(b, "isOneTimeAction", oneTime);
				Set(b, "buttonAction", button);
				Set(b, "reward", reward);
			});
			return button.gameObject;
		}
	}
}
