using UnityEngine;

public class AchievementID : MonoBehaviour
{
    public string id;

    public string levelKey;

    public string prevLevelName;

    public int cost;

    public string costS;

    public GameObject lockS;

    private void Start ()
    {
        CheckForLevelUnlock ();
    }

    /// <summary>
    /// "Circle" keeps its lock as set. Otherwise lockS shows while the balance named after this
    /// object is zero.
    /// </summary>
    public void CheckForLevelUnlock ()
    {
        if(gameObject.name == "Circle") {
            return;
        }

        if (IStore.GetBalance (gameObject.name) == 0)
        {
            lockS.SetActive(true);
        }
        else
        {
            lockS.SetActive(false);
        }
    }
}
