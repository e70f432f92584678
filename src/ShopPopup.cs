using System.Collections;
using System.Collections.Generic;
using GarmeRen;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Star products, one row per consumable product, and the rewarded-ad button.
/// </summary>
public class ShopPopup : PopupBase
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text adText;
    [SerializeField]
    private ShopProductItem productItemPrefab;
    [SerializeField]
    private Transform productItemParent;

    private List<ShopProductItem> productItemList;

    public ShopPopup()
    {
        BackKeyState = true;
    }

    public override void PreInit()
    {
        base.PreInit();
        CountryManager.SetTextValue("shopTitle", titleText);
        CountryManager.SetTextValue("watchAd", adText);

        productItemList = new List<ShopProductItem>();
        for (int i = 0; i < InAppPurchaser.Instance.consumableProductsID.Length; i++)
        {
            ShopProductItem item = Instantiate(productItemPrefab, productItemParent);
            item.InitShopProductItem(i, GlobalValue.constData.starProductCost[i]);
            productItemList.Add(item);
        }
    }

    /// <summary>
    /// Prices are read again on every showing, since the store may answer after PreInit.
    /// </summary>
    public override IEnumerator ShowPopup(float animationTime)
    {
        for (int i = 0; i < productItemList.Count; i++)
        {
            productItemList[i].SetPrice(InAppPurchaser.Instance.GetPriceByIdx(ProductType.Consumable, i));
        }
        return base.ShowPopup(animationTime);
    }

    public void OnPressedAdButton()
    {
        AdManager.Instance.ShowRewardedVideo();
    }
}
