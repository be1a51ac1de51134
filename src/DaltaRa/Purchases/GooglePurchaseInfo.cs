/*
 * Google holder implementing both product and purchase info, with only an empty constructor in
 * this part.
 */
namespace DaltaRa.Purchases
{
    public partial class GooglePurchaseInfo:IProductInfo, IPurchaseInfo
    {
        public GooglePurchaseInfo()
        {
        }
    }
}
