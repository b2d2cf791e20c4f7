/*
 * Fills one shop row from Purchaser by its Index when it starts, and every frame turns the
 * purchased marker on for a product that is no longer purchaseable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuShopListItem : UIWindowListItem
{
    public Text textItemName;
    public Text textItemCost;
    public Text textItemDiscount;
	public GameObject discountContainer;
    public Image itemIcon;
    public Image purchasedIndicator;

    // Use this for initialization
    void Start()
    {
        // m is looked up in MenuShop.shopItemsList at Index, which PrepareList fills so that entry
        // i is this row. An on-sale product shows its discount with a percent sign, so 20 becomes
        // "20%".
        MenuShopListItem m = MenuShop.shopItemsList[Index];
        m.textItemName.text = Purchaser.GetName(Index);
        m.textItemCost.text = Purchaser.GetPrice(Index);
        m.itemIcon.sprite = Resources.Load<Sprite>("shop_icons/" + Purchaser.GetIconName(Index));
        if (Purchaser.GetIsOnSale(Index))
        {
            m.textItemDiscount.text = Purchaser.GetDiscount(Index) + "%";
            discountContainer.SetActive(true);
        }
        else
        {
            discountContainer.SetActive(false);
        }
        if (m.GetStatus())
        {
            m.Highlight();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!Purchaser.GetIsPurchaseable(Index))
        {
            purchasedIndicator.enabled = true;
        }
        else
        {
            purchasedIndicator.enabled = false;
        }
        base.Update();
    }

    void OnDestroy()
    {

    }
}
