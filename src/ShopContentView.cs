/*
 * One section of the diamond shop (GiftView: gift packs, DiamonView: diamond bundles): the hidden
 * template row its rows are copied from, the grid they lie in and the background sized to them.
 */
using UnityEngine;

public class ShopContentView : MonoBehaviour
{
    public ShopItem shopItem;

    public UIGrid grid;

    public UISprite bg;

    void Awake()
    {
        grid = transform.Find("Grid").GetComponent<UIGrid>();
        bg = transform.Find("bg").GetComponent<UISprite>();
        Transform template = transform.Find("Item");
        shopItem = name == "GiftView" ? template.GetComponent<Shop_Gift_Item>() : (ShopItem)template.GetComponent<Shop_Diamon_Item>();
    }
}
