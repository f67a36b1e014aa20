/// <summary>
/// Currencies, in the order of CoinSystemManager's starting balances.
/// </summary>
public enum PurchaseCoinType
{
	GoldCoin,
	Diamond,
	RealMoney
}
