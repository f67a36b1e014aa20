/*
 * Grants one daily present per launch day from a fixed sequence and shows the panel that lists
 * them. Start compares today's day of year with the last one saved. If the last open was exactly
 * yesterday, it grants the next unclaimed present, records progress in PlayerPrefs and ticks each
 * claimed slot. Update closes the panel when the close button is tapped and reopens any store
 * stacked beneath it.
 */
using UnityEngine;

public class DayliPresentsStoreManager : StoreManager
{
	private const string CURRENT_DAY = "dayli_present_day_";
	private const string DAY_INDEX = "dayli_present_index";
	private const string LAST_DAY = "last_day_opened_";
		
	[SerializeField]
	private ItemPresentData[] allPresents;
	[SerializeField]
	private ItemPresentBinder[] allStorePresents;
	[SerializeField]
	private TextMesh labelGoldCoin;
	[SerializeField]
	private TextMesh labelGoldCoinTop;
	[SerializeField]
	private TextMesh labelDiamond;
	[SerializeField]
	private BoxCollider2D buttonClose;

	[SerializeField]
	private GameObject storeObj;

	public bool needToShow = false;
	
	private void Start ()
	{
		layerMask = layerStore.value;
		
		// On the first run LAST_DAY is unset, so previousDay defaults to yesterday and present 0
		// is granted. A second launch on the same day reads today and grants nothing. After a
		// skipped day nothing is granted either, but today is saved first, so the next day's
		// launch grants again.
		int yesterday = System.DateTime.Today.AddDays(-1).DayOfYear;
		int previousDay = PlayerPrefs.GetInt(LAST_DAY, yesterday);
		int todaysDay = System.DateTime.Today.DayOfYear;

		PlayerPrefs.SetInt(LAST_DAY, todaysDay);
		
		int dayIndex = PlayerPrefs.GetInt(DAY_INDEX, 0);
		int itemCurrentDay = PlayerPrefs.GetInt(CURRENT_DAY + dayIndex, 0);

		// Once every gift is claimed none is left to give, but the slot icons are still refreshed.
		if (dayIndex > allPresents.Length - 1)
		{
			itemCurrentDay = 1;
		}
		
		needToShow = false;

		// Can receive. New Day and is a new day
		if(previousDay == yesterday && (itemCurrentDay == 0)) {
			if(allPresents[dayIndex].action == ItemPresentAction.GiveCoin) {
				CoinSystemManager.Instance.AddPlayerCoins(allPresents[dayIndex].coinType, allPresents[dayIndex].amountCoin, true);
			} else if(allPresents[dayIndex].action == ItemPresentAction.Unlock) {
				// This writes the key that ItemUnlockBinder reads, so unlockCarName must match the
				// target item's GameObject name.
				PlayerPrefs.SetInt(ItemUnlockBinder.ITEM_UNLOCK_PREFIX + allPresents[dayIndex].unlockCarName, ItemUnlockBinder.ITEM_UNLOCKED);
			}

			needToShow = true;
			PlayerPrefs.SetInt(CURRENT_DAY + dayIndex, 1);
			PlayerPrefs.SetInt(DAY_INDEX, (dayIndex += 1));
		}

		// Update all icons
		for(int i = 0; i < allPresents.Length; ++i) {
			if(PlayerPrefs.GetInt(CURRENT_DAY + i) == 1) {
				allStorePresents[i].UpdateItem(allPresents[i].itemSprite, allPresents[i].itemLabel, true);
			}
		}
	}

	private void Update ()
	{
		if(Input.GetMouseButtonDown(0)) {
			RaycastHit2D hitClose = Physics2D.Raycast(cameraStore.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100f, layerMask);
			if(hitClose.collider == buttonClose) {
				BasicAnimation.Instance.Scale(buttonClose.transform, new Vector3(0.85f, 0.85f, 0.85f), 14f, delegate {
					Hide ();
					if(backStack.Count > 0) {
						backStack.Pop().Show ();
					}
				}, true);
			} 
		}
	}
	
	public void Bind ()
	{
		labelDiamond.text = CoinSystemManager.Instance.GetPlayerCoins (PurchaseCoinType.Diamond).ToString ();
		string playerGoldCoins = CoinSystemManager.Instance.GetPlayerCoins (PurchaseCoinType.GoldCoin).ToString ();
		labelGoldCoinTop.text = playerGoldCoins;
		labelGoldCoin.text = playerGoldCoins;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		storeObj.SetActive (true);
		BasicAnimation.Instance.Scale (storeObj.transform, new Vector3 (1f, 1f, 1f), 10f, null, false);
		Bind ();
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
		BasicAnimation.Instance.Scale (storeObj.transform, Vector3.zero, 10f, delegate {
			storeObj.SetActive (false);
		}, false);
	}
	
}
