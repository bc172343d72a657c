/*
 * Holds game-wide values as static fields, so they outlive any one scene and survive reloads until
 * code reassigns them. The constant strings name scenes, and flags such as isInTutorial and
 * isInPause are read by GameController.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour {

	/// <summary>
	/// Unlike the other scene names, this is a static field rather than a const, so code can
	/// reassign it.
	/// </summary>
	public static string LVL_MENU 				= "Menu";
	public const string LVL_LEVEL				= "Level";
	public const string LVL_PAUSE				= "Pause";
	public const string LVL_GAME 				= "Gameplay";
	public const string LVL_GAMEOVER 			= "Gameover";
	public const string First_Tutorial			= "FirstTutorial";
	public static int highScore					= 0;
	public static int scoreTop					= 0;
	public static int scoreBottom				= 0;
	public static string Out_Camera_Collider_Tag 	= "Main Camera";
	public static bool hasGameStarted 			= true;
	public static bool isInGamePlay				= false;
	public static bool isInPause				= false;
	public static bool isGameOver				= false;
	public static bool isInTutorial				= false;
	public static bool tutoButtonPressed		= false;
	public static bool backFromTutorial			= false;
	public static int GamePassed				= 0;
	public static int RevivalCounter			= 0;
	public static PlayerInfo lastUnlockedPlayerInfo;
}
