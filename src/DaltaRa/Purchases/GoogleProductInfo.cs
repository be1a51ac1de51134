/*
 * Google product holder; this part adds only an empty constructor.
 */
namespace DaltaRa.Purchases
{
    public partial class GoogleProductInfo : IProductInfo
    {
        public GoogleProductInfo()
        {
        }
    }
}
