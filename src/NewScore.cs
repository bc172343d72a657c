using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Only holds the newScore reference set in the inspector. Start does nothing.
/// </summary>
public class NewScore : MonoBehaviour
{
    public GameObject newScore;
    // Use this for initialization
    void Start()
    {

    }

    /*Private Functions*/

    IEnumerator ShowMessage()
    {
        yield return new WaitForSeconds(1.0f);
    }


}
