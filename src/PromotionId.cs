/// <summary>
/// Identifies a promotion, with NONE as the zero default value.
/// </summary>
public enum PromotionId
{
	NONE,
	SAMSUNG_PROMO
}
