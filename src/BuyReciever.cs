using UnityEngine;
using UnityEngine.Purchasing;

public class BuyReciever : MonoBehaviour, GarmeRen.IBuyListener {

    public void OnBuyed(ProductType productType, string id)
    {
        if (productType != ProductType.Consumable)
        {
            return;
        }

        // starProductCost is indexed like InAppPurchaser's consumable product ids.
        int productIdx = System.Array.IndexOf(GarmeRen.InAppPurchaser.Instance.consumableProductsID, id);
        Singleton<PlayerPrefsManager>.Instance.AddStar(GlobalValue.constData.starProductCost[productIdx]);
        Singleton<GameSceneManager>.Instance.GetCurrSceneStarArea().ChangeStarWithShootAnimation(Singleton<PlayerPrefsManager>.Instance.GetStar(), transform.localPosition);
    }
}
