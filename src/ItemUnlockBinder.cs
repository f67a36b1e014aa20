/*
 * A purchasable item whose locked state is stored in PlayerPrefs under ITEM_UNLOCK_PREFIX plus the
 * GameObject name. Start hides the lock graphic if the item is saved as unlocked. Setting
 * IsUnlocked to true hides the graphic and saves the state.
 */
using UnityEngine;

public class ItemUnlockBinder : ItemBaseBinder
{
	// UnlockStore
	[SerializeField]
	protected GameObject lockGraphic;
	[SerializeField]
	protected PurchaseCoinType coinType;
	[SerializeField]
	protected float price;
	[SerializeField]
	protected bool isUnlocked;
	
	public const string ITEM_UNLOCK_PREFIX = "item_un_";
	public const int ITEM_LOCKED = 0;
	public const int ITEM_UNLOCKED = 1;
	
	public GameObject LockGraphic { 
		get { return lockGraphic;	} 
		set { lockGraphic = value;	}
	}
	
	public PurchaseCoinType CoinType {
		get { return coinType;	}
		set { coinType = value;	}
	}
	
	public float Price {
		get { return price;	}
		set { price = value;	}
	}
	
	public bool IsUnlocked { 
		get {
			// Re-read from PlayerPrefs on every get, so a false value set through the setter is
			// replaced by the saved state on the next read.
			isUnlocked = (PlayerPrefs.GetInt(ITEM_UNLOCK_PREFIX + name, ITEM_LOCKED) == ITEM_LOCKED) ? false : true;
			return isUnlocked;
		} 
		set {
			isUnlocked = value;
			if(isUnlocked == true) {
				SetToUnlockState();
			}
		}
	}
	
	private void Start ()
	{
		isUnlocked = (PlayerPrefs.GetInt(ITEM_UNLOCK_PREFIX + name, ITEM_LOCKED) == ITEM_LOCKED) ? false : true;
		
		if(isUnlocked == true) {
			lockGraphic.SetActive(false);
		}
	}
	
	private void SetToUnlockState ()
	{
		lockGraphic.SetActive(false);
		PlayerPrefs.SetInt(ITEM_UNLOCK_PREFIX + name, ITEM_UNLOCKED);
	}
	
}
