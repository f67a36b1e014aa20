/*
 * Drives the reward store, where taps on tasks earn gold coins: opening links, sending mail,
 * posting, or viewing an interstitial. Each ItemRewardBinder tile calls one of the public Reward
 * methods by name. Each method needs a network connection; it grants the tile's reward, saves it
 * and rebinds the labels. One-time tiles shrink away and are replaced by another tile, and that
 * choice is stored so Bind restores it on the next load. Show stacks an open unlock store so that
 * closing this one reopens it.
 */
using UnityEngine;

public class DayliRewardStoreManager : StoreManager
{
	public const string STORE_PREFIX_PREFS = "dayli_store_";
	/// <summary>
	/// Stored per tile under STORE_PREFIX_PREFS plus the GameObject name, and a missing key reads
	/// as active.
	/// </summary>
	private const int ITEM_ACTIVE = 0;
	private const int ITEM_DEACTIVED = 1;

	[SerializeField]
	private TextMesh labelGoldCoin;
	[SerializeField]
	private TextMesh labelGoldCoinTop;
	[SerializeField]
	private TextMesh labelDiamond;
	[SerializeField]
	private BoxCollider2D buttonClose;
	[SerializeField]
	private BoxCollider2D buttonPlusTop;
	
	[SerializeField]
	private GameObject storeObj;

	[SerializeField]
	private GameObject itemFacebook;
	[SerializeField]
	private GameObject itemMoreGames;
	[SerializeField]
	private GameObject itemRateUs;
	[SerializeField]
	private GameObject itemDorraLinTv;

	private ManageStartApp manageStartAppRef;
	private UnlockStoreManager unlockStoreRef;
	private bool isShowing = false;
	public bool IsShowing {
		get {
			return isShowing;
		}
	}

	private void Start ()
	{
		layerMask = layerStore.value;

		unlockStoreRef = FindObjectOfType (typeof(UnlockStoreManager)) as UnlockStoreManager;
		Bind ();
	}

	private void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D hitClose = Physics2D.Raycast (cameraStore.ScreenToWorldPoint (Input.mousePosition), Vector2.zero, 100f, layerMask);
			if (hitClose.collider == buttonClose) {
				// The close button shrinks to 80% of its current scale and back, then the store
				// hides and the previously stacked store is shown again.
				BasicAnimation.Instance.Scale (buttonClose.transform, buttonClose.transform.localScale * 0.8f, 14f, delegate {
					Hide ();
					if (backStack.Count > 0) {
						backStack.Pop ().Show ();
					}
				}, true);
			} else if (hitClose.collider == buttonPlusTop) {
				// buttonPlusTop opens this store, which also rebinds the labels.
				this.Show ();
			}
		}
	}

	public void Bind ()
	{
		string playerGoldCoins = CoinSystemManager.Instance.GetPlayerCoins (PurchaseCoinType.GoldCoin).ToString ();
		labelGoldCoinTop.text = playerGoldCoins;
		labelGoldCoin.text = playerGoldCoins;
		labelDiamond.text = CoinSystemManager.Instance.GetPlayerCoins (PurchaseCoinType.Diamond).ToString ();

		// Update all Items
		if (PlayerPrefs.GetInt (STORE_PREFIX_PREFS + itemFacebook.name, ITEM_ACTIVE) == ITEM_DEACTIVED) {
			itemFacebook.SetActive (false);
			itemMoreGames.SetActive (true);
			itemMoreGames.transform.localScale = new Vector3 (1f, 1f, 1f);
		}

		// A completed rate task is permanently replaced by the DorraLinTv tile.
		if (PlayerPrefs.GetInt (STORE_PREFIX_PREFS + itemRateUs.name, ITEM_ACTIVE) == ITEM_DEACTIVED) {
			itemRateUs.SetActive (false);
			itemDorraLinTv.SetActive (true);
			itemDorraLinTv.transform.localScale = new Vector3 (1f, 1f, 1f);
		}
	}

	public override void Show ()
	{
		isShowing = true;

		// If the unlock box is open, it is stacked and hidden so that closing this store returns
		// to the same purchase.
		if(unlockStoreRef.IsShowing == true) {
			backStack.Push (unlockStoreRef);
			unlockStoreRef.Hide ();
		}

		base.Show ();
		Bind ();

		storeObj.SetActive (true);
		BasicAnimation.Instance.Scale (storeObj.transform, new Vector3 (1f, 1f, 1f), 6f, null, false);
	}
	
	public override void Hide ()
	{
		isShowing = false;

		BasicAnimation.Instance.Scale (storeObj.transform, new Vector3 (0f, 0f, 0f), 6f, delegate {
			storeObj.SetActive (false);
		}, false);
	}

	#region RewardMethods	
	public void RewardFacebookItem (ItemRewardBinder sender)
	{
		// Coins are granted as soon as the page is opened; nothing confirms that the task was
		// done.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Application.OpenURL ("https://www.facebook.com/ExampleStudioPage");

			RewardPlayerGoldCoin (sender);

			// Transform item to MoreGames
			if (sender.IsOneTimeAction == true) {
				// The tile is marked deactivated only after its shrink finishes. The replacement
				// then grows from its current scale to 1.
				BasicAnimation.Instance.Scale (sender.transform, Vector3.zero, 6f, delegate {
					sender.gameObject.SetActive (false);
					sender.Remove ();
					PlayerPrefs.SetInt (STORE_PREFIX_PREFS + sender.name, ITEM_DEACTIVED);
					itemMoreGames.SetActive (true);
					BasicAnimation.Instance.Scale (itemMoreGames.transform, new Vector3 (1f, 1f, 1f), 6f, null, false);
				}, false);
			}
		} else {
			EtceteraAndroid.showToast ("No internet connection!", true);
		}
	}

	public void RewardMoreGames (ItemRewardBinder sender)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// The int overload of Random.Range excludes the upper bound, so any index from 0 to
			// Count - 1 can be picked.
			Application.OpenURL(CrossAdsManager.GameDataList[Random.Range(0, CrossAdsManager.GameDataList.Count)].Link);

			RewardPlayerGoldCoin (sender);
		} else {
			EtceteraAndroid.showToast ("No internet connection!", true);
		}
	}
	
	public void RewardTwitterItem (ItemRewardBinder sender)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			MainMenuManager.Instance.Twitte ();

			RewardPlayerGoldCoin (sender);
		} else {
			EtceteraAndroid.showToast ("No internet connection!", true);
		}
	}
	
	public void RewardRateUsItem (ItemRewardBinder sender)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			MainMenuManager.Instance.Mail ();

			RewardPlayerGoldCoin (sender);

			// Transform item to DorraLinTV
			if (sender.IsOneTimeAction == true) {
				// This works the same way as the one-time branch above, with the other tile as the
				// replacement.
				BasicAnimation.Instance.Scale (sender.transform, Vector3.zero, 6f, delegate {
					sender.gameObject.SetActive (false);
					sender.Remove ();
					PlayerPrefs.SetInt (STORE_PREFIX_PREFS + sender.name, ITEM_DEACTIVED);
					itemDorraLinTv.SetActive (true);
					BasicAnimation.Instance.Scale (itemDorraLinTv.transform, new Vector3 (1f, 1f, 1f), 6f, null, false);
				}, false);
			}
		} else {
			EtceteraAndroid.showToast ("No internet connection!", true);
		}
	}
	
	public void RewardDorraLinTv (ItemRewardBinder sender)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Application.OpenURL (DorraLinManager.dorraLinYouTube);
			RewardPlayerGoldCoin (sender);
		} else {
			EtceteraAndroid.showToast ("No internet connection!", true);
		}
	}
	
	public void RewardDayliItem (ItemRewardBinder sender)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// Looked up on the first tap and cached for later ones.
			if(manageStartAppRef == null) {
				manageStartAppRef = FindObjectOfType<ManageStartApp> ();
			}

			manageStartAppRef.ManagedShowInterstitial ();

			RewardPlayerGoldCoin (sender);
		} else {
			EtceteraAndroid.showToast ("No internet connection!", true);
		}
	}
	
	/// <summary>
	/// Shared by every reward method: it adds sender.Reward gold, saves at once and refreshes the
	/// labels.
	/// </summary>
	private void RewardPlayerGoldCoin (ItemRewardBinder sender)
	{
		CoinSystemManager.Instance.AddPlayerCoins (PurchaseCoinType.GoldCoin, sender.Reward, true);
		Bind ();
	}
	#endregion
}
