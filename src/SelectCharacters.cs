/*
 * Lets the player pick a character: Start selects Character_0, and each press previews that
 * character and enlarges its icon, then either stores its number in a shared static field or opens
 * the store if it is locked.
 */
using UnityEngine;
using System;

public class SelectCharacters : MonoBehaviour
{
	private tk2dUIItem firstItem;
	private tk2dUIItem lastItem;
	/// <summary>
	/// Static so other scripts can read the choice; it stays -1 until an unlocked character is
	/// picked.
	/// </summary>
	static public int SelectedCharacterIndex = -1;
	private int selectedCharacterIndex;
	private DayliRewardStoreManager dayliRewardRef;

	void Start()
	{
		dayliRewardRef = FindObjectOfType<DayliRewardStoreManager>();
		firstItem = GameObject.Find("Character_0").GetComponent<tk2dUIItem>();
		SelectCharacterButton(firstItem);
	}

	void SelectCharacterButton(tk2dUIItem sender)
	{
		// Presses are ignored entirely while the daily reward view is showing.
		if(dayliRewardRef.IsShowing)
		{
			return;
		}

		ItemUnlockBinder itemUnlockBinderRef = sender.GetComponent<ItemUnlockBinder>();
		GameObject.Find("BigCharacter").GetComponent<tk2dSprite>().SetSprite(sender.name);

		if(lastItem != null)
		{
			lastItem.transform.GetChild(0).GetComponent<tk2dSprite>().scale = new Vector3(0.25f, 0.25f, 0.25f);
		}

		sender.transform.GetChild(0).GetComponent<tk2dSprite>().scale = new Vector3(0.35f, 0.35f, 0.35f);
		lastItem = sender;

		// Locked items still get the preview and the enlarged icon, but the stored index keeps its
		// old value.
		if(itemUnlockBinderRef == null || itemUnlockBinderRef.IsUnlocked)

		{
			// Removes every non-digit, so "Character_12" yields 12; a name with no digits makes
			// int.Parse throw.
			System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^\\d]");
			SelectCharacterIndex(int.Parse(rgx.Replace(sender.name, string.Empty)));
		
			if(itemUnlockBinderRef != null)
			{
				itemUnlockBinderRef.StoreManagerRef.HideLockGraphic();
				itemUnlockBinderRef.StoreManagerRef.Hide();
			}
		}
		else
		{
			itemUnlockBinderRef.StoreManagerRef.Show(itemUnlockBinderRef);
		}

	}

	void SelectCharacterIndex(int index)
	{
		SelectedCharacterIndex = index;
	}

}
