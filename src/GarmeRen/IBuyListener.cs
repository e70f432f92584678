using UnityEngine.Purchasing;

namespace GarmeRen
{
    /// <summary>
    /// Receives the products InAppPurchaser has bought.
    /// </summary>
    public interface IBuyListener
    {
        void OnBuyed(ProductType productType, string id);
    }
}
