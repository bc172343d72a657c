/// <summary>
/// The English texts; each field name is a key for Localize.
/// </summary>
public class Messages {

	/// <summary>
	/// Renaming a field changes its key, both for GetTextValue lookups and for what GetMemberName
	/// returns.
	/// </summary>
	public static string score = "Score";
	public static string best_score = "Best score";
	public static string resume = "Resume";
	public static string resume_game = "Watch a video to go on with this game?";
	public static string oops = "Oops";
	/// <summary>
	/// The first text is for a stopped revival video; the next is for a stopped bonus video.
	/// </summary>
	public static string video_stopped_by_user = "The video was stopped, so the game cannot go on.";
	public static string video_stopped_by_user_in_incentive_bonus = "The video was stopped, so no bonus this time.";
	public static string shared_title = "Play with me";
	public static string download_this_amazing_game = "Download this amazing game!";
	public static string tap_and_hold_to_slow_down = "Tap and hold to slow down";
	public static string tap_and_hold_to_fall_faster = "Tap and hold to fall faster";
	/// <summary>
	/// Title and message of RateApp's rate popup.
	/// </summary>
	public static string rate_us = "Rate us";
	public static string rate_message = "Enjoying the game? Please rate it.";
}
