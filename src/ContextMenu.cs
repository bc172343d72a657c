/*
 * Holds scene references for the menu and animates them with coroutines. Hiding slides the common
 * menu to PV.VECTOR_M1000 over 1.5 seconds and, outside the tutorial, slides the score to
 * PV.VECTOR_0 over the same time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextMenu : MonoBehaviour
{
	
	public static ContextMenu Instance;

	public GameObject commonParent;
	public GameObject mainButtonsParent;

	public GameObject score;

	public Image UISound;

	void Awake ()
	{
		// Keeps the first instance; later ones leave Instance unchanged.
		if (Instance == null) {
			Instance = this;
		}
		
	}

	public void HideCommonMenu() {
		StartCoroutine (Action.Move(commonParent, PV.VECTOR_M1000, 1.5f));

		if(!GlobalData.isInTutorial)
			ShowGamePlayUI ();
	}

	public void ShowGamePlayUI() {
		StartCoroutine (Action.Move(score, PV.VECTOR_0, 1.5f));
	}

	public void ShowReviveOption() {
		BonusCurrency.Instance.ShowIncentiveIcons ();
	}

}
