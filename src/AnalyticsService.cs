/*
 * Holds the screen names sent to Google Analytics and a helper that logs one screen view.
 */
using UnityEngine;

public class AnalyticsService : MonoBehaviour
{
	public const string GAME_NAME 			= "Seesaw";
	public const string MORE_GAME_SCENE 	= "Seesaw - More Games";
	public const string MENU_SCENE 			= "Seesaw - Menu";
	public const string GAME_OVER_SCENE 	= "Seesaw - Game Over";
	public const string GAME_PLAY_SCENE	    = "Seesaw - Game Play";
	public const string PAUSE_SCENE	    	= "Seesaw - Pause";
	public const string LANGUAGE_SCENE		= "Seesaw - Language";
	public const string STAT_SCENE			= "Seesaw - Stat";
	public const string REVIVIAL_SCENE		= "Seesaw - Revival Game Play";
			
	/// <summary>
	/// When GoogleAnalyticsV3.instance is missing or destroyed, the call is skipped, so reports
	/// made before analytics exists are dropped rather than failing.
	/// </summary>
	public static void Report(string sceneName) 
	{
		if(GoogleAnalyticsV3.instance){
			GoogleAnalyticsV3.instance.LogScreen (sceneName);
		}
	}
}
