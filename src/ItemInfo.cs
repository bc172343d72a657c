/*
 * Holds inspector references for a shop item's sprites, background and price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfo : MonoBehaviour {

    public GameObject mainSprite;
    public Image bg;
    public GameObject itemImage;
    public GameObject price;
    public GameObject lockedItemImage;
}
