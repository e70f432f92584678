using GarmeRen;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// One star product row of the shop.
/// </summary>
public class ShopProductItem : MonoBehaviour
{
    [SerializeField]
    private Text starText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Button buyButton;

    private int productIdx;

    public void InitShopProductItem(int productIdx, int starCnt)
    {
        this.productIdx = productIdx;
        starText.text = starCnt.ToString();
        buyButton.onClick.AddListener(OnPressedBuyButton);
    }

    public void SetPrice(string price)
    {
        priceText.text = price;
    }

    private void OnPressedBuyButton()
    {
        InAppPurchaser.Instance.BuyItem(productIdx, ProductType.Consumable);
    }
}
