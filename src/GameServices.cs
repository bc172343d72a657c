/*
 * Keeps the first GameServices alive across scene loads and destroys any later duplicate
 * GameObject.
 */
using UnityEngine;

public class GameServices : MonoBehaviour
{
    private static GameServices Instance;

	void Awake () 
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(transform.gameObject);
        }
        else 
		{
            Destroy(transform.gameObject);
            
        }
	}
}
