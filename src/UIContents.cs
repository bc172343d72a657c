/*
 * Exposes one button Image on a GameObject so other code can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIContents : MonoBehaviour {

	public Image buttonImage;

}
