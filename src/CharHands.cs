using UnityEngine;

/// <summary>
/// The face and hand sprites that go with a character's image.
/// </summary>
public class CharHands : MonoBehaviour {

	public Sprite charSmile, charDull, hand1, hand2;
}
