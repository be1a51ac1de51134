/*
 * Chooses whether a promotion is presented as a panel or as a dialog.
 */
namespace Promotions
{
	public enum PromotionUI
	{
		Panel,
		Dialog
	}
}
