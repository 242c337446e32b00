/*
 * Carries the purchased product id from a purchase manager to its subscribers.
 */
using System;

public class PurchasedProductEventArgs : EventArgs
{
	public PurchasedProductEventArgs(string productId)
	{
		this.ProductId = productId;
	}

	public string ProductId { get; private set; }
}
