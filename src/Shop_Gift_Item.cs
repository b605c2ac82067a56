/*
 * A gift pack row of the diamond shop, with the countdown of the limited offer.
 */
using UnityEngine;

public class Shop_Gift_Item : ShopItem
{
    public UILabel timerLabel;

    void Awake()
    {
        icon = transform.Find("icon").GetComponent<UISprite>();
        nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
        btn = transform.Find("btn").GetComponent<UIButton>();
        numPriceLabel = transform.Find("btn/numPriceLabel").GetComponent<UILabel>();
        objMoneyIcon = transform.Find("btn/objMoneyIcon").gameObject;
        group_bargain = transform.Find("group_bargain").gameObject;
        timerLabel = transform.Find("timerLabel").GetComponent<UILabel>();
    }
}
