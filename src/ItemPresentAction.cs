/// <summary>
/// What a daily gift does: pay coins or unlock an item by name.
/// </summary>
public enum ItemPresentAction
{
	GiveCoin,
	Unlock
}
