/*
 * Keeps the player's balance in each of three currencies in memory and stores it through
 * PlayerPrefs. Initialize loads every balance and falls back to the serialized starting amounts.
 * Reads and changes then go through the dictionary. Nothing is written until SavePlayerInfo runs,
 * either directly or through AddPlayerCoins with automaticSave.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinSystemManager : MonoBehaviour
{

	private const string PREFIX_SAVE_PLAYER_COINS = "coin_sys_player_coins_";

	/// <summary>
	/// Initialize reads this in enum order: 0 for GoldCoin, 1 for Diamond, 2 for RealMoney. A value
	/// set in the Inspector replaces these defaults.
	/// </summary>
	[SerializeField]
	private float[] InitialAmountCoinForEachType = new float[] {
		500, // GoldCoin
		0, // Diamond
		0  // RealMoney
	};

	private Dictionary<PurchaseCoinType, float> playerCoins;
	
	private static CoinSystemManager instance = null;
	public static CoinSystemManager Instance {
		get {
			if(instance == null) {
				instance = new GameObject("-CoinSystemManager").AddComponent<CoinSystemManager>();
				instance.Initialize();
			}
			
			return instance;
		}
	}
	
	private void Awake ()
	{
		if(instance == null) {
			instance = this;
			Initialize();
		}
	}

	private void Initialize ()
	{
		playerCoins = new Dictionary<PurchaseCoinType, float>();

		// Each key is the prefix plus the enum name, for example coin_sys_player_coins_GoldCoin.
		playerCoins.Add (PurchaseCoinType.GoldCoin, PlayerPrefs.GetFloat(PREFIX_SAVE_PLAYER_COINS + PurchaseCoinType.GoldCoin, InitialAmountCoinForEachType[0]));
		playerCoins.Add (PurchaseCoinType.Diamond, PlayerPrefs.GetFloat(PREFIX_SAVE_PLAYER_COINS + PurchaseCoinType.Diamond, InitialAmountCoinForEachType[1]));
		playerCoins.Add (PurchaseCoinType.RealMoney, PlayerPrefs.GetFloat(PREFIX_SAVE_PLAYER_COINS + PurchaseCoinType.RealMoney, InitialAmountCoinForEachType[2]));
	}

	public bool HasCoinToBuy (PurchaseCoinType coinType, float price)
	{
		return (GetPlayerCoins(coinType) >= price);
	}
	
	public float GetPlayerCoins (PurchaseCoinType coinType)
	{
		return playerCoins[coinType];
	}

	/// <summary>
	/// Spending passes a negative amount. No lower bound is checked here, so callers test
	/// HasCoinToBuy first.
	/// </summary>
	public void AddPlayerCoins (PurchaseCoinType coinType, float amount, bool automaticSave = false)
	{
		playerCoins[coinType] += amount;

		if (automaticSave == true) {
			this.SavePlayerInfo();
		}
	}

	public void SavePlayerInfo ()
	{
		foreach (PurchaseCoinType coinName in playerCoins.Keys) {
			PlayerPrefs.SetFloat(PREFIX_SAVE_PLAYER_COINS + coinName, playerCoins[coinName]);
		}
	}

}
