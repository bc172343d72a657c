/*
 * Restores and saves the character chosen for each side and handles random character unlocks.
 * Start registers the instance and, at the end of that frame, writes the default IDs "char0" and
 * "char1" for any missing side before loading each saved ID's sprites into Manage.
 * UnlockRandomCharacter hands a drawn character to BonusCurrency.UnlockCharacter.
 * CheckToShowPlayer reveals BonusCurrency's unlock button when the player can afford a character
 * and one remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Remembers which character sits on each side, under keyPlayerLeft and keyPlayerRight.
/// </summary>
public class PlayerPurchaseManager : MonoBehaviour {
    public const string KEY_PLAYER_LEFT = "keyPlayerLeft";
    public const string KEY_PLAYER_RIGHT = "keyPlayerRight";
    /// <summary>
    /// Assigned in Start rather than Awake, and only while still null.
    /// </summary>
    public static PlayerPurchaseManager Instance;
    public GameObject playerCharacterHolder;
    public GameObject[] purchasableItems;
    /// <summary>
    /// Handed to GameBehaviour.UniqueRandomNumber on every draw and kept between calls.
    /// </summary>
    List<int> randomCharacterUniquelist = new List<int>();

    // Use this for initialization
    void Awake()
    {
    }

	void Start () {
	    if (Instance == null)
        {
            Instance = this;
        }
        StartCoroutine(InitObjects());
    }


    IEnumerator InitObjects()
    {
        // Waiting for the end of the frame lets every object's Start for that frame run before the
        // sprites are set.
        yield return new WaitForEndOfFrame();

        string playerID = PlayerPrefs.GetString(KEY_PLAYER_LEFT);
        if (playerID == string.Empty)
        {
            PlayerPrefs.SetString(KEY_PLAYER_LEFT, "char0");
        }
        // The default is written first, so this lookup always sees a non-empty ID, though that ID
        // may match no item.
        GetLastSelectedPlayer(KEY_PLAYER_LEFT);

        playerID = PlayerPrefs.GetString(KEY_PLAYER_RIGHT);
        if (playerID == string.Empty)
        {
            PlayerPrefs.SetString(KEY_PLAYER_RIGHT, "char1");
        }
        GetLastSelectedPlayer(KEY_PLAYER_RIGHT,false);
    }


    /// <summary>
    /// Finds the first entry in purchasableItems whose name equals the saved ID, copies its image
    /// and CharHands sprites into the chosen side's Manage slots and writes the name back. An empty
    /// or unmatched ID leaves Manage untouched.
    /// </summary>
    public void GetLastSelectedPlayer(string KEY_PLAYER,bool leftSide=true)
    {
        string tempPlayerID = PlayerPrefs.GetString(KEY_PLAYER);
        if (tempPlayerID != string.Empty)
        {
            for (int i = 0; i < purchasableItems.Length; i++)
            {
                GameObject player = purchasableItems[i];

                if (tempPlayerID == player.name)
                {
                    PlayerInfo playerInfo = player.GetComponent<PlayerInfo>();

                    if (leftSide)
                    {
                        Manage.currSpriteLeft = playerInfo.itemImage.GetComponent<Image>().sprite;
                        Manage.currSpriteLeftSmile = playerInfo.itemImage.GetComponent<CharHands>().charSmile;
                        Manage.currSpriteLeftDull = playerInfo.itemImage.GetComponent<CharHands>().charDull;
                        Manage.currSpriteLeftHand1 = playerInfo.itemImage.GetComponent<CharHands>().hand1;
                        Manage.currSpriteLeftHand2 = playerInfo.itemImage.GetComponent<CharHands>().hand2;
                        PlayerPrefs.SetString(KEY_PLAYER_LEFT, playerInfo.gameObject.name);
                    }
                    else
                    {
                        Manage.currSpriteRight = playerInfo.itemImage.GetComponent<Image>().sprite;
                        Manage.currSpriteRightSmile = playerInfo.itemImage.GetComponent<CharHands>().charSmile;
                        Manage.currSpriteRightDull = playerInfo.itemImage.GetComponent<CharHands>().charDull;
                        Manage.currSpriteRightHand1 = playerInfo.itemImage.GetComponent<CharHands>().hand1;
                        Manage.currSpriteRightHand2 = playerInfo.itemImage.GetComponent<CharHands>().hand2;
                        PlayerPrefs.SetString(KEY_PLAYER_RIGHT, playerInfo.gameObject.name);
                    }
                    break;
                }
            }
        }
        
    }

    /// <summary>
    /// Keeps drawing until it finds an unowned character whose index is not 0, so index 0 is never
    /// unlocked at random. It stops when every character past index 0 is owned.
    /// </summary>
    public void UnlockRandomCharacter()
    {
        bool tempSwitch = false;
        while(tempSwitch == false)
        {
            // Checked on every pass, so the loop exits once no character past index 0 is left to
            // unlock.
            if (!IsCharactersAvailable())
            {
                break;
            }
            int randomNumber = GameBehaviour.UniqueRandomNumber(purchasableItems.Length, randomCharacterUniquelist);
            GameObject character = purchasableItems[randomNumber];
            // An owned character or index 0 just leads to another draw.
            if(!IStore.IsPurchased(character.name) )
            {
                if (randomNumber!=0)
                {
                    BonusCurrency.Instance.UnlockCharacter(character);
                    tempSwitch = true;
                    break;
                }
            }
        }
    }


    /// <summary>
    /// The side comes from the parent name of PurchasePage's current slot, with "CharLeft" meaning
    /// left; with no PurchasePage present nothing is saved and the current IDs are only logged.
    /// </summary>
    public static void SelectPlayer(PlayerInfo playerInfo)
    {
        if (PurchasePage.Instance)
        {
            if (PurchasePage.Instance.currentSelected.transform.parent.name == "CharLeft")
            {
                PlayerPrefs.SetString(KEY_PLAYER_LEFT, playerInfo.gameObject.name);
            }
            else
            {
                PlayerPrefs.SetString(KEY_PLAYER_RIGHT, playerInfo.gameObject.name);
            }
        }
        else
        {
            Debug.Log(" select player " + PlayerPrefs.GetString(KEY_PLAYER_LEFT) + " " + PlayerPrefs.GetString(KEY_PLAYER_RIGHT));
        }
    }

    public void CheckToShowPlayer()
    {
        // 100 coins is what UnlockCharacter takes.
        if (IStore.GetBalance("vc") >= 100 && IsCharactersAvailable())
        {
            if (BonusCurrency.Instance)
            {
                // While the success panel is still showing, the button is not brought back.
                if (!BonusCurrency.Instance.characterUnlockSuccess.activeSelf)
                {
                    BonusCurrency.Instance.unlockCharacterButton.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Skips index 0, as random unlocks do.
    /// </summary>
    bool IsCharactersAvailable()
    {
        for (int i = 1; i < purchasableItems.Length; i++)
        {
            GameObject character = purchasableItems[i];
            if (!IStore.IsPurchased(character.name))
            {
               return true;
            }
        }
         // Also false when purchasableItems has one entry or none.
         return false;
    }
}
