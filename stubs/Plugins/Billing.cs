// Stand-in for the store's billing service used by the game's IStore. It answers unpaid: a purchase
// succeeds only when a test's own code has set Paid; Restore hands back what was bought while paid.
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
	/// <summary>False: the store answers unpaid. Only a test's own code may set it true.</summary>
	public static bool Paid;

	static readonly List<string> bought = new List<string>();

	/// <summary>True (and the id remembered) only when Paid.</summary>
	public static bool Purchase(string id)
	{
		Debug.Log("Billing: purchase " + id + (Paid ? " paid" : " not paid"));
		if (!Paid) return false;
		if (!bought.Contains(id)) bought.Add(id);
		return true;
	}

	/// <summary>A copy of the ids bought while Paid.</summary>
	public static List<string> Restore() { return new List<string>(bought); }

	/// <summary>Unpaid, nothing bought.</summary>
	public static void Reset() { Paid = false; bought.Clear(); }
}
