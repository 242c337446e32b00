/// <summary>
/// The first time the player runs out of coins: free coins instead of the shop. It is shown and
/// answered as the out-of-coins popup is; its buy button leads elsewhere.
/// </summary>
public class BuyCoinsPopupFirstTime : OutOfCoinsPopup
{
}
