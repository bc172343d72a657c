/*
 * One selectable character on the purchase page, with inspector references for its images and
 * colours. Select runs Buy: an owned character is placed into the Manage sprite slots for the side
 * of PurchasePage's current slot, recorded through PlayerPurchaseManager and highlighted. An
 * unowned one is bought first when the coin balance is at least 100; otherwise the
 * not-enough-money event is raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour {

    public Sprite selectedSprite;
    public Sprite deslectedSprite;
    public Image bg;
    public GameObject playerParticle;
    public GameObject playerDestroyParticle;
    public SpriteRenderer playerMainSprite;
    public GameObject itemImage;
    public GameObject price;
    public GameObject lockedItemImage;
    public Color bgColor;
    public Color levelColor;
    public Color barColor;

    /// <summary>
    /// Raised when a purchase is refused for lack of coins; the delegate takes no arguments.
    /// </summary>
    public delegate void OnNotEnoughMoney();
    public static event OnNotEnoughMoney onNotEnoughMoney;

    public void Select()
    {
        Buy();
    }

    /// <summary>
    /// Resets the background of every entry in PurchasePage.players, this one included, to the
    /// deselected sprite.
    /// </summary>
    public void DeselectAll()
    {
        for (int i = 0; i < PurchasePage.players.Count; i++)
        {
            GameObject temp = PurchasePage.players[i];
            PlayerInfo tempInfo = temp.GetComponent<PlayerInfo>();
            tempInfo.bg.sprite = tempInfo.deslectedSprite;
        }
    }

    /// <summary>
    /// C# lets an event be invoked only inside its own type, so this gives other code a way to
    /// raise it.
    /// </summary>
    public static void NotEnoughMoneyEvent()
    {
        onNotEnoughMoney();
    }

    void Buy()
    {
        if (IStore.IsPurchased(gameObject.name))
        {
            // A current slot whose parent is named "CharLeft" fills the left sprites; any other
            // parent fills the right.
            if(PurchasePage.Instance.currentSelected.transform.parent.name == "CharLeft")
            {
                Manage.currSpriteLeft = itemImage.GetComponent<Image>().sprite;
                Manage.currSpriteLeftSmile = itemImage.GetComponent<CharHands>().charSmile;
                Manage.currSpriteLeftDull = itemImage.GetComponent<CharHands>().charDull;
                Manage.currSpriteLeftHand1 = itemImage.GetComponent<CharHands>().hand1;
                Manage.currSpriteLeftHand2 = itemImage.GetComponent<CharHands>().hand2;
            }
            else
            {
                Manage.currSpriteRight = itemImage.GetComponent<Image>().sprite;
                Manage.currSpriteRightSmile = itemImage.GetComponent<CharHands>().charSmile;
                Manage.currSpriteRightDull = itemImage.GetComponent<CharHands>().charDull;
                Manage.currSpriteRightHand1 = itemImage.GetComponent<CharHands>().hand1;
                Manage.currSpriteRightHand2 = itemImage.GetComponent<CharHands>().hand2;
            }
            PurchasePage.Instance.SetSelectedPlayer(this);
            PlayerPurchaseManager.SelectPlayer(this);
            // Deselecting everything first and then setting this entry's sprite leaves exactly one
            // highlighted; the reverse order would clear this one too.
            DeselectAll();
            bg.sprite = selectedSprite;
        }
        else
        {
            // The 100-coin threshold matches what UnlockCharacter takes and what CheckToShowPlayer
            // checks.
            if (IStore.GetBalance("vc")  >= 100)
            {
                IStore.Buy(gameObject.name);
                PlayerPurchaseManager.SelectPlayer(this);
                if (PurchasePage.Instance.currentSelected.transform.parent.name == "CharLeft")
                {
                    Manage.currSpriteLeft = itemImage.GetComponent<Image>().sprite;
                    Manage.currSpriteLeftSmile = itemImage.GetComponent<CharHands>().charSmile;
                    Manage.currSpriteLeftDull = itemImage.GetComponent<CharHands>().charDull;
                    Manage.currSpriteLeftHand1 = itemImage.GetComponent<CharHands>().hand1;
                    Manage.currSpriteLeftHand2 = itemImage.GetComponent<CharHands>().hand2;
                }
                else
                {
                    Manage.currSpriteRight = itemImage.GetComponent<Image>().sprite;
                    Manage.currSpriteRightSmile = itemImage.GetComponent<CharHands>().charSmile;
                    Manage.currSpriteRightDull = itemImage.GetComponent<CharHands>().charDull;
                    Manage.currSpriteRightHand1 = itemImage.GetComponent<CharHands>().hand1;
                    Manage.currSpriteRightHand2 = itemImage.GetComponent<CharHands>().hand2;
                }
                PurchasePage.SetPlayerStatus(this, true, true);
                SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);
                DeselectAll();
                bg.sprite = selectedSprite;
            }
            else
            {
                // With no subscriber nothing happens, not even the fail sound.
                if (onNotEnoughMoney != null )
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.charFail);
                    onNotEnoughMoney();
                }
            }
        }
    }

    
}
