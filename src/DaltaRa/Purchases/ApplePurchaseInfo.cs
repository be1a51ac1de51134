/*
 * Apple holder implementing both product and purchase info; this part adds only an empty
 * constructor.
 */
namespace DaltaRa.Purchases
{
    public partial class ApplePurchaseInfo : IProductInfo, IPurchaseInfo
    {
        public ApplePurchaseInfo()
        {
        }
    }
}
