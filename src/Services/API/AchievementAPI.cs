/*
 * Forwards an achievement ID and progress value to a native function that DllImport("__Internal")
 * binds inside the app binary.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Services.API
{ 
	public class AchievementAPI : MonoBehaviour
	{
		[DllImport("__Internal")]
		private static extern void _UnlockAchievement (string achievementID, float progress);

		public static void UnlockAchievement (string achievementID, float progress)
		{
			_UnlockAchievement (achievementID, progress);
		}
    }
}
