/*
 * Each channel is divided by 255f, so 255 maps to 1.
 */
using UnityEngine;

/// <summary>
/// Colours from 0..255 channels.
/// </summary>
public static class Colors {

	/// <summary>
	/// Keeps RGB; for example, alpha 128 gives about 0.502.
	/// </summary>
	public static Color Alpha(Color color, int alpha) {
		return new Color(color.r, color.g, color.b, alpha / 255f);
	}

	public static Color RGB(int r, int g, int b, int a) {
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}
}
