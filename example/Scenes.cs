// The start's scenes, built in code in build order with just the objects, children and inspector
// references that each scene's scripts look up. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using Notification;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's objects in code. The game's scripts find these objects by name, tag, layer,
/// child index or inspector field, so renaming, reparenting or reordering anything here can break a
/// lookup.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This is the number of character entries. The menu's cards, the Level scene's items and the
	/// Purchase scene's cards each loop from 0 to 5 with it, and the menu's purchasableItems array
	/// is sized by it.
	/// </summary>
	public const int CHARACTERS = 6;

	/// <summary>
	/// Registers a builder under each scene name. The order of the calls is the build order, so
	/// moving a line changes which name is loaded first.
	/// </summary>
	public static void Register()
	{
		// Loader holds only a root object carrying SwitchScene.
		Host.AddScene("Loader", () => Make("Loader", null, typeof(SwitchScene)));
		Host.AddScene("Gameplay", Gameplay);
		Host.AddScene("Level", Level);
		Host.AddScene("Purchase", Purchase);
		Host.AddScene("Stat", StatScene);
		// Language and MoreGames hold only a Back button; the lambda discards the Buttons that
		// Back returns.
		Host.AddScene("Language", () => Back());
		Host.AddScene("MoreGames", () => Back());
	}

	/// <summary>
	/// With a null parent the object stays at the scene root. Otherwise it becomes a child of the
	/// parent's transform.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Makes the object a UI button that calls the handler when pressed.</summary>
	static GameObject OnClick(GameObject go, System.Action handler)
	{
		// Returns the same object so a call can wrap a creation expression, as in
		// OnClick(Label(...).gameObject, handler).
		go.AddComponent<Button>().onClick.AddListener(handler);
		return go;
	}

	/// <summary>The Back button, which returns to the menu.</summary>
	static Buttons Back()
	{
		// Made at the root under the name "Back", which is the name the console's click command
		// must use.
		Buttons buttons = Part<Buttons>("Back", null);
		OnClick(buttons.gameObject, buttons.Back);
		return buttons;
	}

	/// <summary>
	/// Returns its argument so an object can be made and deactivated in one expression. An inactive
	/// object is missed by GameObject.Find and by Show's lists, which all test activeInHierarchy.
	/// </summary>
	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Callers that need the object rather than the Text take .gameObject from the result.
	/// </summary>
	static Text Label(string name, GameObject parent, string text)
	{
		Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The SpriteRenderer's sprite is given the object's own name, so Picture("Hand", x) yields a
	/// sprite named "Hand".
	/// </summary>
	static GameObject Picture(string name, GameObject parent)
	{
		GameObject go = Make(name, parent, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
		return go;
	}

	/// <summary>
	/// Extra component types are added after the Image and before its sprite is set. The Image is
	/// returned, so callers take .gameObject when they need the object.
	/// </summary>
	static Image UIImage(string name, GameObject parent, params Type[] more)
	{
		GameObject go = Make(name, parent, typeof(Image));
		foreach (Type type in more)
			go.AddComponent(type);
		go.GetComponent<Image>().sprite = new Sprite(name);
		return go.GetComponent<Image>();
	}

	/// <summary>
	/// Makes an object holding one component of type T and returns that component, not the object.
	/// </summary>
	static T Part<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	static void Set(object component, string field, object value)
	{
		// Finds the field by name whether it is public or private. A misspelled name makes
		// GetField return null, and SetValue on that null then throws.
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
	}

	/// <summary>A character card: its name is the store id; the item image carries the sprites.</summary>
	static GameObject Card(int i, GameObject parent)
	{
		// The card's name is "char" plus its index; for example i = 3 gives "char3". Pressing the
		// card calls its PlayerInfo.Select.
		GameObject card = Make("char" + i, parent, typeof(PlayerInfo));
		PlayerInfo info = card.GetComponent<PlayerInfo>();
		OnClick(card, info.Select);
		info.selectedSprite = new Sprite("selected");
		info.deslectedSprite = new Sprite("deselected");
		info.bg = UIImage("Bg", card);
		// The item image also carries CharHands and an Animator. The next line replaces its "Item"
		// sprite with one named after the card.
		info.itemImage = UIImage("Item", card, typeof(CharHands), typeof(Animator)).gameObject;
		info.itemImage.GetComponent<Image>().sprite = new Sprite("char" + i);
		CharHands hands = info.itemImage.GetComponent<CharHands>();
		hands.charSmile = new Sprite("char" + i + "Smile");
		hands.charDull = new Sprite("char" + i + "Dull");
		hands.hand1 = new Sprite("char" + i + "Hand1");
		hands.hand2 = new Sprite("char" + i + "Hand2");
		// The price label reads 100, the same amount IStore.Buy takes from "vc" for any non-"."
		// id.
		info.price = Label("Price", card, "100").gameObject;
		info.lockedItemImage = UIImage("Locked", card).gameObject;
		// The first two are always owned: no price, no lock.
		if (i < 2)
		{
			Off(info.price);
			Off(info.lockedItemImage);
		}
		return card;
	}

	/// <summary>
	/// Builds the play scene in order: camera, in-game menu, score manager, game controller with
	/// its field pieces, the two flyers, then the menu and services.
	/// </summary>
	static void Gameplay()
	{
		GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(CameraShake));
		cam.tag = "MainCamera";
		// The white overlay is a child of the camera and starts hidden.
		Off(Picture("WhiteOverlay", cam));

		// The in-game menu starts inactive, and ScoreManager.EnableInGameMenu turns it on. Until
		// then its Pause and ExitTutorial children cannot be found by name.
		GameObject inGameMenu = Off(Make("InGameMenu", null, typeof(Buttons)));
		Buttons inGame = inGameMenu.GetComponent<Buttons>();
		OnClick(Make("PauseButton", inGameMenu), inGame.PauseGame);
		OnClick(Make("ExitTutorial", inGameMenu), inGame.ExitTutorial);
		ScoreManager scores = Part<ScoreManager>("ScoreManager", null);
		scores.inGameMenu = inGameMenu;
		scores.tutorial = Label("TutorialText", scores.gameObject, "");
		scores.tutorial.gameObject.SetActive(false);
		scores.hand = Off(Make("Hand", scores.gameObject));

		GameController game = Part<GameController>("GameController", null);
		// Both score texts sit under the inactive in-game menu. ScoreManager writes new counts
		// into them through GameController.Instance.
		game.score = Label("GameScore", inGameMenu, "0");
		game.rubyScoreText = Label("StarScore", inGameMenu, "0");
		game.gameBorderLeft = Part<Border>("BorderLeft", null);
		game.gameBorderRight = Part<Border>("BorderRight", null);
		// Each gem is a root row at (x, 5, 0) holding a collider child with a "Candy" picture; the
		// left one is at x = -3 and the right at x = 3.
		game.rubyLeft = Gem("RubyLeft", "GemLeft", -3);
		game.rubyRight = Gem("RubyRight", "GemRight", 3);
		game.leftStar = Star("StarLeft", -3);
		game.rightStar = Star("StarRight", 3);
		// Spikes and tutorial colliders start inactive, and only their transforms are stored.
		game.spikeLeft = Off(Spike("SpikeLeft", -3)).transform;
		game.spikeRight = Off(Spike("SpikeRight", 3)).transform;
		game.tutoLeft = Off(Tagged("TutoLeft", "TutoCollide", -3, typeof(BoxCollider2D))).transform;
		game.tutoRight = Off(Tagged("TutoRight", "TutoCollide", 3, typeof(BoxCollider2D))).transform;
		// char1 starts at x = -3 and char2 at x = 3. Flyer returns both inactive.
		game.char1 = Flyer("Char1", -3, cam);
		game.char2 = Flyer("Char2", 3, cam);
		CameraFollow follow = cam.GetComponent<CameraFollow>();
		follow.target1 = game.char1.transform;
		follow.target2 = game.char2.transform;
		// The camera starts on char1; target1 and target2 stay set so it can switch between them.
		follow.SetTarget(follow.target1);
		// Menu reads game.char1, char2 and both spikes, so it must run after they are assigned.
		Menu(game);
		// Last, so the services start after the menu they show the free offer on.
		Services();
	}

	/// <summary>The services object, kept across loads; its copy in a reloaded scene destroys itself.</summary>
	static void Services()
	{
		// One root object holds all eight service components.
		GameObject services = Make("GameServices", null, typeof(GameServices), typeof(AdScheme), typeof(AdService), typeof(SoundManager),
			typeof(Stat), typeof(SocialService), typeof(Notify), typeof(GoogleAnalyticsV3));
		SoundManager sound = services.GetComponent<SoundManager>();
		sound.bgSound1 = Part<AudioSource>("Music", services);
		sound.effects = Part<AudioSource>("Effects", services);
		// Each of the eight clip fields is set by reflection to a clip carrying the field's own
		// name.
		foreach (string clip in new[] { "buttonSound", "bonusPoint", "charUnlock", "charFail", "smashSound", "explodeSound", "keyCollectSound", "scoreSound" })
			Set(sound, clip, new AudioClip(clip));
		services.GetComponent<SocialService>().shareImage = new Texture2D(4, 4);
		Notify notify = services.GetComponent<Notify>();
		// Notify.Awake copies popUp into the static Notify.canvas, and Show treats every
		// descendant of that canvas as popup text.
		notify.popUp = Make("PopUp", services);
		notify.title = Label("Title", notify.popUp, "");
		notify.message = Label("Message", notify.popUp, "");
		// The revival panel and the rate buttons are both children of the popup. OpenPopUp shows
		// the one that matches the popup type.
		notify.revivalPanel = Make("RevivalPanel", notify.popUp, typeof(Revival));
		notify.revivalPanel.GetComponent<Revival>().full = UIImage("Countdown", notify.revivalPanel);
		OnClick(Make("Revive", notify.revivalPanel), notify.Revive);
		notify.rateButtons = Make("RateButtons", notify.popUp);
		OnClick(Make("RateButton", notify.rateButtons), notify.Rate);
		// Close calls the static ClosePopUp. Closing an open revival or error popup loads the game
		// level.
		OnClick(Make("Close", notify.popUp), Notify.ClosePopUp);
		// The popup starts hidden, so its texts are left out of Show until OpenPopUp activates it.
		notify.popUp.SetActive(false);
	}

	/// <summary>
	/// Makes a root object with the given tag at (x, 5, 0).
	/// </summary>
	static GameObject Tagged(string name, string tag, float x, params Type[] components)
	{
		GameObject go = Make(name, null, components);
		go.tag = tag;
		go.transform.localPosition = new Vector3(x, 5, 0);
		return go;
	}

	static GameObject Spike(string name, float x)
	{
		GameObject spike = Tagged(name, "Spike", x, typeof(BoxCollider2D));
		// Spikes are then moved up to y = 8.
		spike.transform.localPosition = new Vector3(x, 8, 0);
		return spike;
	}

	static GameObject Gem(string name, string gemName, float x)
	{
		GameObject row = Make(name, null);
		row.transform.localPosition = new Vector3(x, 5, 0);
		Picture("Candy", Make(gemName, row, typeof(CircleCollider2D)));
		return row;
	}

	/// <summary>
	/// Returns only the transform. StarSprite and StarGlow are made as its children.
	/// </summary>
	static Transform Star(string name, float x)
	{
		GameObject star = Tagged(name, "Star", x, typeof(CircleCollider2D));
		Picture("StarSprite", star);
		Make("StarGlow", star);
		return star.transform;
	}

	/// <summary>charBody's children: 0 smile, 1 dull, 2 main body, 3 the hands holder.</summary>
	static Character Flyer(string name, float x, GameObject cam)
	{
		GameObject go = Make(name, null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Character));
		go.transform.localPosition = new Vector3(x, 2, 0);
		// Freezing the X position and rotation leaves the body free to move only vertically.
		go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
		Character c = go.GetComponent<Character>();
		// The order of the next four children under Body (Smile, Dull, Main, Hands) sets the child
		// indices given above.
		c.charBody = Make("Body", go);
		c.charNormal = Picture("Smile", c.charBody);
		c.charDull = Off(Picture("Dull", c.charBody));
		c.sprite = Picture("Main", c.charBody).GetComponent<SpriteRenderer>();
		GameObject hands = Make("Hands", c.charBody);
		Picture("Hand", Make("Hand1", hands));
		Picture("Hand", Make("Hand2", hands));
		// Explosion, Trail, StarParticle, ParticleDown and ParticleUp all start inactive.
		c.explosion = Off(Make("Explosion", go));
		c.wings = Make("Wings", go);
		c.leftAnim = Part<Animator>("LeftWing", c.wings);
		c.rightAnim = Part<Animator>("RightWing", c.wings);
		c.trail = Off(Make("Trail", go));
		c.starparticle = Off(Make("StarParticle", go));
		c.parentCamera = cam;
		c.particleDown = Off(Make("ParticleDown", go));
		Picture("Flame", c.particleDown);
		c.particleUp = Off(Make("ParticleUp", go));
		// The whole flyer is deactivated last, after all its children and references are set.
		return Off(go).GetComponent<Character>();
	}

	static void Menu(GameController game)
	{
		// The menu root object carries the purchase manager, Manage, Buttons, PauseButtons and
		// BonusCurrency.
		GameObject menu = Make("Menu", null, typeof(PlayerPurchaseManager), typeof(Manage), typeof(Buttons), typeof(PauseButtons), typeof(BonusCurrency));
		Manage manage = menu.GetComponent<Manage>();
		GameObject canvas = Make("MenuCanvas", null);
		manage.statusLayer = Make("StatusLayer", null);
		manage.bar1 = Make("Bar1", canvas);
		manage.bar2 = Make("Bar2", canvas);
		manage.playButton = Make("PlayButton", canvas);
		manage.characterPanel = Make("CharacterPanel", canvas);
		manage.highscoreBadge = Make("HighscoreBadge", canvas);

		// The pause screen, with its own sound buttons.
		GameObject pause = Make("Pause", null, typeof(PauseButtons));
		// _pause is not public, so it is set through reflection.
		Set(manage, "_pause", pause);
		PauseButtons pauseSound = pause.GetComponent<PauseButtons>();
		// Both pause-screen sound labels are buttons that call the same ToggleAudio.
		pauseSound.soundOnButton = OnClick(Label("PauseSoundOn", pause, "SOUND ON").gameObject, pauseSound.ToggleAudio);
		pauseSound.soundOffButton = OnClick(Label("PauseSoundOff", pause, "SOUND OFF").gameObject, pauseSound.ToggleAudio);
		OnClick(Make("Resume", pause), pauseSound.DoResume);
		OnClick(Make("Exit", pause), pauseSound.ExitPressed);
		Label("Paused", pause, "PAUSED");
		Off(pause);

		PauseButtons menuSound = menu.GetComponent<PauseButtons>();
		// The menu's own sound labels get no Button, so they never appear in Show's click list.
		menuSound.soundOnButton = Label("SoundOn", canvas, "SOUND ON").gameObject;
		menuSound.soundOffButton = Label("SoundOff", canvas, "SOUND OFF").gameObject;

		ScoreHandler scores = Part<ScoreHandler>("ScoreHandler", canvas);
		scores.score = Label("MenuScore", canvas, "");
		scores.highScore = Label("BestScore", canvas, "");
		// The best-score badge and the celebration object start hidden.
		scores.bestScoreBadge = Off(Label("BestScoreBadge", canvas, "NEW BEST").gameObject);
		scores.highScoreParty = Off(Make("HighScoreParty", canvas));

		Buttons menuButtons = menu.GetComponent<Buttons>();
		OnClick(Make("Level", canvas), menuButtons.Level);
		OnClick(Make("Settings", canvas), menuButtons.SettingsOptions);
		OnClick(Make("Retry", canvas), menuButtons.Retry);
		BonusCurrency bonus = menu.GetComponent<BonusCurrency>();
		GameObject incentive = Make("Incentive", canvas, typeof(IncentiveService));
		manage.incentiveService = incentive;
		// WatchAd and Free are buttons, while the +25 and +80 labels are plain objects. The +25
		// label is also the IncentiveService's success object.
		bonus.watchAdButton = OnClick(Label("WatchAd", incentive, "WATCH AD FOR COINS").gameObject, menuButtons.WatchAd);
		bonus.successButton = Label("Success", incentive, "+25 COINS").gameObject;
		bonus.successButton80 = Label("Success80", incentive, "+80 COINS").gameObject;
		bonus.freeButton = OnClick(Label("Free", incentive, "FREE COINS").gameObject, menuButtons.FreeOffer);
		incentive.GetComponent<IncentiveService>().success = bonus.successButton;
		bonus.successParticle = Part<ParticleSystem>("SuccessParticle", incentive);
		bonus.successParticle80 = Part<ParticleSystem>("Success80Particle", incentive);
		bonus.fbOption = Make("FBOption", canvas).transform;
		// The like and share labels are buttons under fbOption, and each gets an Image child named
		// "Image".
		bonus.likeButton = OnClick(Label("LikeButton", bonus.fbOption.gameObject, "LIKE").gameObject, menuButtons.Like);
		UIImage("Image", bonus.likeButton);
		bonus.shareButton = OnClick(Label("ShareButton", bonus.fbOption.gameObject, "SHARE").gameObject, menuButtons.ShareOnFB);
		UIImage("Image", bonus.shareButton);
		bonus.settingsOption = Make("SettingsOption", canvas).transform;
		bonus.music = OnClick(Make("MusicOption", bonus.settingsOption.gameObject), menuButtons.ToggleSound);
		bonus.language = OnClick(Make("LanguageOption", bonus.settingsOption.gameObject), menuButtons.Language);
		// The unlock button starts hidden. Its text shows 100, the same price IStore.Buy charges
		// for a character.
		bonus.unlockCharacterButton = OnClick(Off(Label("UnlockCharacter", canvas, "UNLOCK A CHARACTER: 100").gameObject), menuButtons.UnlockRandomCharacter);
		bonus.characterUnlockSuccess = Off(Label("CharacterUnlocked", canvas, "NEW CHARACTER").gameObject);
		bonus.characterImage = UIImage("UnlockedImage", bonus.characterUnlockSuccess);
		bonus.characterUnclockSuccesParticle = Part<ParticleSystem>("UnlockParticle", bonus.characterUnlockSuccess);

		PlayerPurchaseManager players = menu.GetComponent<PlayerPurchaseManager>();
		// The menu's six cards, char0 to char5, go under an inactive holder. Only char0 and char1
		// have their price and lock hidden.
		players.playerCharacterHolder = Off(Make("Characters", null));
		players.purchasableItems = new GameObject[CHARACTERS];
		for (int i = 0; i < CHARACTERS; i++)
			players.purchasableItems[i] = Card(i, players.playerCharacterHolder);

		MenuButtons buttons = Part<MenuButtons>("MenuButtons", null);
		// These private fields point at the menu root's Buttons and PauseButtons, not at the pause
		// screen's.
		Set(buttons, "buttons", menuButtons);
		Set(buttons, "pauseButtons", menuSound);
		buttons.menuCanvas = canvas;
		buttons.char1 = game.char1.gameObject;
		buttons.char2 = game.char2.gameObject;
		buttons.spike1 = game.spikeLeft.gameObject;
		buttons.spike2 = game.spikeRight.gameObject;
		buttons.incentive = incentive;
		buttons.charPanel = manage.characterPanel;
		buttons.title = Make("GameTitle", canvas);
		buttons.backdrop = Make("Backdrop", null);
		buttons.bottom = Make("Bottom", null);
		buttons.menuStick = Make("MenuStick", null);
		// The in-game seesaw: each end springs (its animated copy) when the other end's block is hit.
		Stick ends = Tagged("Stick", "Stick", 0, typeof(Stick)).GetComponent<Stick>();
		ends.leftStick = Make("LeftStick", ends.gameObject);
		ends.rightStick = Make("RightStick", ends.gameObject);
		ends.leftStickAnim = Off(Make("LeftStickAnim", ends.gameObject));
		ends.rightStickAnim = Off(Make("RightStickAnim", ends.gameObject));
		// The animated seesaw is stored hidden. The separate Seesaw object with its BoxCollider2D
		// stays active.
		buttons.ingameStick = Off(ends.gameObject);
		buttons.stick = Make("Seesaw", null, typeof(BoxCollider2D));
		buttons.circle = Off(Make("Circle", null, typeof(CircleCollider2D)));
		buttons.gameBlock = Off(Make("GameBlock", null));
		// Both Block-tagged objects are made at the root at x = -3 and x = 3, then moved under the
		// inactive GameBlock.
		Tagged("BottomBlockLeft", "Block", -3, typeof(BoxCollider2D)).transform.parent = buttons.gameBlock.transform;
		Tagged("BottomBlockRight", "Block", 3, typeof(BoxCollider2D)).transform.parent = buttons.gameBlock.transform;

		// The menu's sprite buttons, tapped by name on the UI layer; Play throws them away.
		buttons.uiObjects = new List<Rigidbody2D>();
		// Fifteen names. Index 0 must stay "Play", because buttons.play is taken from
		// uiObjects[0].
		string[] names = { "Play", "FB", "Tutorial", "Rate", "Plus", "Store", "Share", "Stat", "Achievement", "Leaderboard", "Language", "MusicOn", "FBLike", "FBShare", "FBInvite" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject sprite = Picture(names[i], null);
			sprite.AddComponent<CircleCollider2D>();
			// Layer 5 is the layer Show lists under "tap:".
			sprite.layer = 5;
			// The sprites are spaced 3 units apart along y = -20. For example, Play is at (0, -20)
			// and FBInvite (i = 14) at (42, -20).
			sprite.transform.localPosition = new Vector3(i * 3, -20, 0);
			Rigidbody2D body = sprite.AddComponent<Rigidbody2D>();
			// A gravity scale of 0 keeps these bodies from falling.
			body.gravityScale = 0;
			buttons.uiObjects.Add(body);
		}
		buttons.play = buttons.uiObjects[0].gameObject;
		// The play sprite gets two picture children, PlayIcon and PlayRing.
		Picture("PlayIcon", buttons.play);
		Picture("PlayRing", buttons.play);
	}

	/// <summary>
	/// Builds a Back button and six level items: "Circle", then char1 to char5. Each item carries
	/// an AchievementID whose lockS is a "LOCKED" label named Lock0 to Lock5.
	/// </summary>
	static void Level()
	{
		Back();
		for (int i = 0; i < CHARACTERS; i++)
		{
			GameObject item = Make(i == 0 ? "Circle" : "char" + i, null, typeof(AchievementID));
			item.GetComponent<AchievementID>().lockS = Label("Lock" + i, item, "LOCKED").gameObject;
			// The first level, "Circle", keeps its lock as set: open.
			if (i == 0)
				Off(item.GetComponent<AchievementID>().lockS);
		}
	}

	/// <summary>A side's slot: 1 highlight, 2 preview with two hands, 3 the side's holder of the pick.</summary>
	static GameObject Side(string name, string sideName)
	{
		GameObject side = Make(name, null);
		Make("Frame", side);
		// Children are made in the order Frame (0), Highlight (1), Preview (2) and the named
		// holder (3). Highlight starts hidden.
		Off(Make("Highlight", side));
		Image preview = UIImage("Preview", side);
		UIImage("Hand1", preview.gameObject);
		UIImage("Hand2", preview.gameObject);
		// The pick image, with its Animator, is the holder's only child.
		UIImage("Pick", Make(sideName, side), typeof(Animator));
		return side;
	}

	static void Purchase()
	{
		PurchasePage page = Part<PurchasePage>("PurchasePage", null);
		// The Buttons that Back returns also serves the RemoveAD and Restore buttons.
		Buttons buttons = Back();
		page.selectedItemSprite = new Sprite("selected");
		page.deselectedItemSprite = new Sprite("deselected");
		page.UIStarBalance = Label("StarBalance", null, "0");
		// The balance label gets an Animation and a ShakeAnim.
		page.UIStarBalance.gameObject.AddComponent<Animation>();
		page.UIStarBalance.gameObject.AddComponent<ShakeAnim>();
		page.purchaseItemHolder = Make("Items", null);
		// This is a second set of six cards, char0 to char5, placed under Items; no array keeps
		// them here.
		for (int i = 0; i < CHARACTERS; i++)
			Card(i, page.purchaseItemHolder);
		page.removeADButton = OnClick(Label("RemoveAD", null, "REMOVE ADS").gameObject, buttons.RemoveAD);
		OnClick(Make("Restore", null), buttons.RestorePurchase);
		OnClick(Make("Play", null), page.StartPlay);
		page.charSelect1 = Side("CharSelect1", "CharLeft");
		page.charSelect2 = Side("CharSelect2", "CharRight");
		// Both sides share one handler, and each passes its own side object.
		OnClick(page.charSelect1, () => page.PlayerSelectPressed(page.charSelect1));
		OnClick(page.charSelect2, () => page.PlayerSelectPressed(page.charSelect2));
		// Child 3's child is the CharLeft pick image, and child 2's children are the preview
		// hands. These indices depend on the creation order in Side.
		page.currentSelected = page.charSelect1.transform.GetChild(3).GetChild(0).gameObject;
		page.currentSelectedHand1 = page.charSelect1.transform.GetChild(2).GetChild(0).gameObject;
		page.currentSelectedHand2 = page.charSelect1.transform.GetChild(2).GetChild(1).gameObject;
		page.char1 = UIImage("Char1", null).gameObject;
		// Only Char2 has an Animator.
		page.char2 = UIImage("Char2", null, typeof(Animator)).gameObject;
		page.arrow = Make("Arrow", null);
		OnClick(Label("ArrowLeft", page.arrow, "<").gameObject, page.ScrollLeft);
		OnClick(Label("ArrowRight", page.arrow, ">").gameObject, page.ScrollRight);
		page.ruby = Make("Ruby", null);
		page.selectedChar = Make("SelectedChar", null);
	}

	static void StatScene()
	{
		Back();
		// The five stat labels start empty.
		StatPage page = Part<StatPage>("StatPage", null);
		page.UIBestScore = Label("BestScore", null, "");
		page.UIGamePlayed = Label("GamesPlayed", null, "");
		page.UITotalScore = Label("TotalScore", null, "");
		page.UIAvg = Label("Average", null, "");
		page.UITimeSpent = Label("TimeSpent", null, "");
	}
}
