/*
 * Holds the inspector-assigned parts of one shop row.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public UISprite icon;

    public UILabel nameLabel;

    public UILabel numPriceLabel;

    public UIButton btn;

    public GameObject group_bargain;

    public GameObject objMoneyIcon;
}
