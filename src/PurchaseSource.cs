/// <summary>
/// Where a purchase started, with explicit values 0 to 5; Unknown is the default.
/// </summary>
public enum PurchaseSource
{
	Unknown = 0,
	NoCoinsSplash = 1,
	SlotPurchase = 2,
	LobbyPurchase = 3,
	Dozer = 4,
	Fruit = 5
}
