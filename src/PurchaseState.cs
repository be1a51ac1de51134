/// <summary>
/// An enum that describes if the app has been successfully purchased or not.
/// </summary>
public enum PurchaseState{
	/// <summary>
	/// This is the zero value, so a default PurchaseState reads as not yet checked.
	/// </summary>
	NOT_CHECKED_PURCHASE_STATUS,
	PURCHASED_PAID,
	NOT_PURCHASED_PAID,
}
