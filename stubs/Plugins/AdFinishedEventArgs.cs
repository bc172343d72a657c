// Stand-in for the video ad network's result type, handed to the ad-finished handler: whether the
// viewer watched the video to its end.
using System;

public class AdFinishedEventArgs : EventArgs
{
	public bool IsCompletedView { get; set; }
}
