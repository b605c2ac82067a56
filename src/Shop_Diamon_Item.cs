/*
 * A diamond bundle of the diamond shop: how many diamonds it gives, and the mark of the best offer.
 */
using UnityEngine;

public class Shop_Diamon_Item : ShopItem
{
    public UILabel numGetLabel;

    public GameObject super;

    void Awake()
    {
        icon = transform.Find("icon").GetComponent<UISprite>();
        nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
        btn = transform.Find("btn").GetComponent<UIButton>();
        numPriceLabel = transform.Find("btn/numPriceLabel").GetComponent<UILabel>();
        numGetLabel = transform.Find("numGetLabel").GetComponent<UILabel>();
        super = transform.Find("super").gameObject;
    }
}
