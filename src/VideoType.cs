/// <summary>
/// Two named kinds of video, numbered 0 and 1 in order.
/// </summary>
public enum VideoType {
	REVIVAL_OFFER,
	BONUS_INCENTIVIZE
}
