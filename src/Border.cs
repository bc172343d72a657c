using UnityEngine;

/// <summary>
/// Marks a side border of the play field.
/// </summary>
public class Border : MonoBehaviour {
}
