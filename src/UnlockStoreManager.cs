/*
 * Shows the unlock box for one ItemUnlockBinder and handles its purchase. Show(item) stores the
 * item and picks the button sprite by whether the player can afford it. A tap either unlocks the
 * item and deducts its price, or stacks this store and opens the reward store to earn coins.
 * Closing the reward store pops this one and calls Show(), which reopens the same item.
 */
using UnityEngine;

public class UnlockStoreManager : StoreManager
{
	[SerializeField]
	private DayliRewardStoreManager dayliRewardStoreRef;
	[SerializeField]
	private GameObject bigLockGraphic;
	
	[SerializeField]
	private GameObject unlockBoxObj;
	[SerializeField]
	private TextMesh labelPriceUnlockBox;
	
	[SerializeField]
	private Collider2D buttonUnlock;
	[SerializeField]
	private Sprite spriteButtonUnlock;
	[SerializeField]
	private Sprite spriteButtonGetCoins;
	
	private ItemUnlockBinder itemToBuy;
	
	private bool isShowing = false;
	public bool IsShowing {
		get {
			return isShowing;
		}
	}
	
	public ItemUnlockBinder ItemToBuy {
		get { return itemToBuy; }
	}
	
	private void Start ()
	{
		layerMask = layerStore.value;
		bigLockGraphic.SetActive (false);
	}
	
	private void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			
			RaycastHit2D hit = Physics2D.Raycast (cameraStore.ScreenToWorldPoint (Input.mousePosition), Vector2.zero, 100f, layerMask);
			if (hit.collider == buttonUnlock) {
				BasicAnimation.Instance.Scale (buttonUnlock.transform, new Vector3 (0.85f, 0.85f, 0.85f), 14f, delegate {
					// The balance is checked again when the button is pressed, because the sprite
					// was chosen earlier in Show.
					if (CoinSystemManager.Instance.HasCoinToBuy (itemToBuy.CoinType, itemToBuy.Price)) {	// Has coins to buy
						Hide ();
						
						bigLockGraphic.SetActive (false);
						itemToBuy.IsUnlocked = true;
						// A negative amount deducts the price and saves at once. The reward
						// store's coin labels are then refreshed.
						CoinSystemManager.Instance.AddPlayerCoins (itemToBuy.CoinType, -itemToBuy.Price, true);
						dayliRewardStoreRef.Bind ();
						
					} else {	// Needs coins. Transform this store into Dayli Reward Store
						// Hide clears isShowing first, so the reward store's Show does not stack
						// this store a second time.
						Hide ();
						backStack.Push (this);
						dayliRewardStoreRef.Show ();
					}
				}, true);
			}
		}
	}
	
	public override void Show ()
	{
		isShowing = true;

		// Reuses the item from the last Show(item) call, which is how the store reopens after
		// being popped from backStack.
		Show (itemToBuy);
	}
	
	public override void Show (ItemUnlockBinder item)
	{
		itemToBuy = item;
		
		isShowing = true;

		base.Show (item);
		
		labelPriceUnlockBox.text = item.Price.ToString ();
		if (!item.IsUnlocked) {
			bigLockGraphic.SetActive (true);
			
			if (CoinSystemManager.Instance.HasCoinToBuy(item.CoinType, item.Price)) {
				buttonUnlock.GetComponent<SpriteRenderer> ().sprite = spriteButtonUnlock;
			} else {
				buttonUnlock.GetComponent<SpriteRenderer> ().sprite = spriteButtonGetCoins;
			}
		} else {
			bigLockGraphic.SetActive (false);
		}
		
		unlockBoxObj.SetActive (true);
		BasicAnimation.Instance.Scale (unlockBoxObj.transform, new Vector3 (1f, 1f, 1f), 10f, null, false);
	}
	
	public override void Hide ()
	{
		isShowing = false;
		
		BasicAnimation.Instance.Scale (unlockBoxObj.transform, Vector3.zero, 15f, delegate {
			unlockBoxObj.SetActive (false);
		}, false);
	}
	
	public override void HideLockGraphic ()
	{
		bigLockGraphic.SetActive (false);
	}
}
