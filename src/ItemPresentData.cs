/*
 * Inspector-set description of one daily present. coinType and amountCoin are used for GiveCoin,
 * and unlockCarName for Unlock.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemPresentData
{
	public Sprite itemSprite;
	public string itemLabel;
	public ItemPresentAction action;
	
	public PurchaseCoinType coinType;
	public float amountCoin;
	public string unlockCarName = string.Empty;
	
}
