using PRIBEVAN;

namespace Lantaro.MyChild.UI
{
    /// <summary>
    /// A shop button that offers one of the shop inventory's listed items (see ShopTester).
    /// </summary>
    public class PurchaseButton : AbstractButton
    {
    }
}
