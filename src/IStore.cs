using UnityEngine;

/// <summary>
/// Item balances kept in PlayerPrefs. Ids starting with "." are real-money items bought through
/// Billing; any other id is a character bought for 100 "vc".
/// </summary>
public static class IStore {

	const string KEY_PREFIX = "store_";
	const int CHARACTER_PRICE = 100;

	public static int GetBalance(string id) {
		return PlayerPrefs.GetInt(KEY_PREFIX + id);
	}

	public static void Give(string id, int amount) {
		PlayerPrefs.SetInt(KEY_PREFIX + id, GetBalance(id) + amount);
	}

	public static void Take(string id, int amount) {
		PlayerPrefs.SetInt(KEY_PREFIX + id, GetBalance(id) - amount);
	}

	public static bool IsPurchased(string id) {
		return GetBalance(id) > 0;
	}

	public static bool Buy(string id) {
		if (id.StartsWith(".")) {
			if (!Billing.Purchase(id)) {
				return false;
			}
			Give(id, 1);
			AdScheme.CheckToRemoveAd();
			return true;
		}
		if (GetBalance("vc") < CHARACTER_PRICE) {
			return false;
		}
		Take("vc", CHARACTER_PRICE);
		Give(id, 1);
		return true;
	}

	public static void Restore() {
		foreach (string id in Billing.Restore()) {
			if (!IsPurchased(id)) {
				Give(id, 1);
			}
		}
		AdScheme.CheckToRemoveAd();
	}
}
