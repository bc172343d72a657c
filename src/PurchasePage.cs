/*
 * Runs the character selection screen: a horizontally scrolled holder of character items, each
 * marked owned or locked from the store, plus the saved left and right picks. Start grants the
 * first two characters and clears the shared players list. Two frames later CheckPlayers refills
 * the list and copies the saved picks' sprites into Manage's static fields and the two preview
 * slots. PlayerSelectPressed chooses which slot is being edited, and SetSelectedPlayer and
 * SetPlayerStatus then write sprites into that slot through Instance. Update shows the "vc"
 * balance and drives the arrow-controlled scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PurchasePage : MonoBehaviour 
{
	/// <summary>
	/// Set only by the first Awake; the static SetPlayerStatus reaches the preview slots through
	/// it.
	/// </summary>
	public static PurchasePage Instance;
	public Sprite selectedItemSprite;
	public Sprite deselectedItemSprite;
	public Text UIStarBalance;
	public GameObject purchaseItemHolder;
	public GameObject removeADButton;
	public GameObject selectedChar;
	public GameObject charSelect1;
	public GameObject charSelect2;
	public GameObject currentSelected;
	public GameObject currentSelectedHand1;
	public GameObject currentSelectedHand2;
	public GameObject char1;
	public GameObject char2;
	public GameObject arrow;
	public GameObject ruby;
	/// <summary>
	/// Static, so it outlives this screen. Start clears it before CheckPlayers adds every child
	/// again; without that, each visit would append the children a second time.
	/// </summary>
	public static List<GameObject> players = new List<GameObject>();
	bool playPressed;
	bool scrollRightPressed, scrollLeftPressed;
	float scrollSpeed;
	public int totalItem = 13;
	private void Awake() 
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}

    private void Start()
    {
		AdService.CheckToRemoveAd();

		players.Clear();
		// One unit each of char0 and char1 makes the first two items count as owned on every
		// visit.
		IStore.Give("char0",1);
		IStore.Give("char1",1);
		StartCoroutine(InitStuffs());
	}
	IEnumerator InitStuffs()
	{
		// CheckPlayers runs after two end-of-frame waits, not directly in Start.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		CheckPlayers();
		char2.GetComponent<Animator>().SetBool("Stop",true);
	}

	public void PlayerSelectPressed(GameObject go)
	{
		// Child 1 of each slot is its highlight; only the pressed slot's highlight stays on.
		charSelect1.transform.GetChild(1).gameObject.SetActive(false);
		charSelect2.transform.GetChild(1).gameObject.SetActive(false);

		go.transform.GetChild(1).gameObject.SetActive(true);
		// The previous selection turns grey, stops its Active animation and returns to scale 1
		// before currentSelected is repointed.
		currentSelected.GetComponent<Image>().color = new Color32(150,150,150,255);
		currentSelected.GetComponent<Animator>().SetBool("Active",false);
		currentSelected.transform.localScale = new Vector3(1,1,1);
		
		// The new target is child 0 of child 3, while the hands come from child 2's children;
		// later sprite writes go to these references.
		currentSelected =  go.transform.GetChild(3).GetChild(0).gameObject;
		currentSelected.GetComponent<Animator>().SetBool("Stop",false);
		currentSelected.transform.localScale = new Vector3(1.3f,1.3f,1);
		currentSelected.GetComponent<Animator>().SetBool("Active",true);
		currentSelected.GetComponent<Image>().color = new Color32(255,255,255,255);

		currentSelectedHand1 =  go.transform.GetChild(2).GetChild(0).gameObject;
		currentSelectedHand2 =  go.transform.GetChild(2).GetChild(1).gameObject;
	}

	void CheckPlayers()
	{
		for(int i = 0; i < purchaseItemHolder.transform.childCount; i++)
		{
			GameObject child = purchaseItemHolder.transform.GetChild(i).gameObject;
			child.transform.localScale = PV.VECTOR_1;
			players.Add(child);
			// Items at index 0 and 1 are never locked or unlocked here. Passing false for
			// changeSelected leaves the preview slots untouched during layout.
			if(i > 1)
			SetPlayerStatus(child.GetComponent<PlayerInfo>(), IStore.IsPurchased(child.name) ? true : false,false);
					
			// A match with the saved left name marks the item selected and copies its sprite, face
			// variants and hands into Manage and the left preview. An unmatched saved name leaves
			// the previews as they are.
			if(child.name == PlayerPrefs.GetString(PlayerPurchaseManager.KEY_PLAYER_LEFT))
			{
				child.GetComponent<PlayerInfo>().bg.sprite = child.GetComponent<PlayerInfo>().selectedSprite;
				
				Manage.currSpriteLeft = child.GetComponent<PlayerInfo>().itemImage.GetComponent<Image>().sprite;
				Manage.currSpriteLeftDull = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charDull;
				Manage.currSpriteLeftSmile = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charSmile;
				Manage.currSpriteLeftHand1 = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand1;
				Manage.currSpriteLeftHand2 = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand2;
				charSelect1.transform.GetChild(2).GetComponent<Image>().sprite = Manage.currSpriteLeft;
				charSelect1.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Manage.currSpriteLeftHand1;
				charSelect1.transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = Manage.currSpriteLeftHand2;
				char1.GetComponent<Image>().sprite = Manage.currSpriteLeft;
			}
			// The same copy for the saved right pick, into the right-side Manage fields,
			// charSelect2 and char2.
			if(child.name == PlayerPrefs.GetString(PlayerPurchaseManager.KEY_PLAYER_RIGHT))
			{
				child.GetComponent<PlayerInfo>().bg.sprite = child.GetComponent<PlayerInfo>().selectedSprite;
				Manage.currSpriteRight = child.GetComponent<PlayerInfo>().itemImage.GetComponent<Image>().sprite;
				Manage.currSpriteRightDull = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charDull;
				Manage.currSpriteRightSmile = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charSmile;
				Manage.currSpriteRightHand1 = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand1;
				Manage.currSpriteRightHand2 = child.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand2;
				charSelect2.transform.GetChild(2).GetComponent<Image>().sprite = Manage.currSpriteRight;
				charSelect2.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Manage.currSpriteRightHand1;
				charSelect2.transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite = Manage.currSpriteRightHand2;
				char2.GetComponent<Image>().sprite = Manage.currSpriteRight;
			}

		}
	}
	
	void Update()
	{
		UIStarBalance.text = IStore.GetBalance("vc").ToString();
		// The left arrow (child 0) shows while holder x < 710; at 710 or beyond, leftward
		// scrolling also stops. The right arrow is hidden and right scrolling stops once x < -700.
		if(purchaseItemHolder.transform.localPosition.x < 710)
		{
			arrow.transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			scrollLeftPressed = false;
			arrow.transform.GetChild(0).gameObject.SetActive(false);
		}
		if(purchaseItemHolder.transform.localPosition.x < -700)
		{
			scrollRightPressed = false;
			arrow.transform.GetChild(1).gameObject.SetActive(false);
		}
		else
		{
			arrow.transform.GetChild(1).gameObject.SetActive(true);
		}
		
		if(scrollRightPressed)
		{
			// Speed grows by 3 per frame and is clamped after the move: moves go 3, 6, … 30, then
			// 33 every frame after (30 + 3 is moved, then reset to 30). Movement is per frame, not
			// scaled by deltaTime.
			scrollSpeed += 3;
			Vector3 pos = purchaseItemHolder.transform.localPosition;
			purchaseItemHolder.transform.localPosition = new Vector3(pos.x - scrollSpeed,pos.y,pos.z);
			if(scrollSpeed>30)
				scrollSpeed = 30;
		}
		if(scrollLeftPressed)
		{
			scrollSpeed += 3;
			Vector3 pos = purchaseItemHolder.transform.localPosition;
			purchaseItemHolder.transform.localPosition = new Vector3(pos.x + scrollSpeed,pos.y,pos.z);
			if(scrollSpeed>30)
				scrollSpeed = 30;
		}
	}

	public void SetSelectedPlayer(PlayerInfo playerInfo)
	{
		// Copies the item's sprite and hands into the current preview slot; the image ends white.
		Instance.currentSelected.GetComponent<Image>().color = new Color32(100,100,100,255);
		Instance.currentSelected.GetComponent<Image>().sprite =  playerInfo.itemImage.GetComponent<Image>().sprite;
		Instance.currentSelected.GetComponent<Image>().color = new Color32(255,255,255,255);
		Instance.currentSelectedHand1.GetComponent<Image>().sprite = playerInfo.itemImage.GetComponent<CharHands>().hand1;
		Instance.currentSelectedHand2.GetComponent<Image>().sprite = playerInfo.itemImage.GetComponent<CharHands>().hand2;
	}

	public static void SetPlayerStatus(PlayerInfo playerInfo, bool isPurchased, bool changeSelected = true)
	{
		if(isPurchased)
		{
			playerInfo.itemImage.SetActive(true);
			playerInfo.itemImage.GetComponent<Image>().color = new Color(1,1,1);
			// Each call on an owned item shifts it by 0.0001 in x, so repeated calls add up.
			playerInfo.itemImage.transform.localPosition = new Vector3(playerInfo.itemImage.transform.localPosition.x + 0.0001f,playerInfo.itemImage.transform.localPosition.y,playerInfo.itemImage.transform.localPosition.z);
			playerInfo.price.SetActive(false);
			playerInfo.lockedItemImage.SetActive(false);
			// Only with changeSelected does the preview take this item's sprites, which needs
			// Instance and its current slot references to be set.
			if(changeSelected)
			{
				Instance.currentSelected.GetComponent<Image>().color = new Color32(100,100,100,255);
				Instance.currentSelected.GetComponent<Image>().sprite =  playerInfo.itemImage.GetComponent<Image>().sprite;
				Instance.currentSelected.GetComponent<Image>().color = new Color32(255,255,255,255);
				Instance.currentSelectedHand1.GetComponent<Image>().sprite = playerInfo.itemImage.GetComponent<CharHands>().hand1;
				Instance.currentSelectedHand2.GetComponent<Image>().sprite = playerInfo.itemImage.GetComponent<CharHands>().hand2;
			}
		}
		else
		{
			playerInfo.itemImage.SetActive(true);
			// Locked items stay visible but dark and half transparent, with price and lock shown.
			playerInfo.itemImage.GetComponent<Image>().color = new Color(0.1f,0.1f,0.1f,0.5f);
			playerInfo.price.SetActive(true);
			playerInfo.lockedItemImage.SetActive(true);
		}
	}

	public void StartPlay()
	{
		// The playPressed guard makes repeated taps load the level only once per screen instance.
		if(playPressed)
		{
			return;
		}
		playPressed = true;
		GlobalData.isInTutorial = false;
		GlobalData.isInGamePlay = false;
		Manage.gameStarted = false;
		GlobalData.backFromTutorial = true;
		Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
	}

	public void ScrollRight()
	{
		scrollLeftPressed = false;
		scrollSpeed = 0;
		// Toggles, so pressing the same arrow again stops the scroll; clearing the other flag and
		// the speed makes each scroll start again from 3.
		scrollRightPressed = !scrollRightPressed;
	}

	public void ScrollLeft()
	{
		scrollRightPressed = false;
		scrollSpeed = 0;
		scrollLeftPressed = !scrollLeftPressed;
	}
}
