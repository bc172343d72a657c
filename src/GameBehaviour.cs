/*
 * Scene and random helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameBehaviour
{
	/// <summary>
	/// Transform enumeration yields only direct children, so grandchildren with the tag are not
	/// returned.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTagInChild(GameObject parentGameObject, string tag)
	{
		return parentGameObject.transform.Cast<Transform> ()
		.Where(c => c.gameObject.tag == tag)
		.Select(c => c.gameObject)
		.ToArray();
	}

  /// <summary>
  /// Needs at least one value in 0..maxNum-1 that is not in list; otherwise the loop keeps drawing.
  /// </summary>
  public static int UniqueRandomNumber (int maxNum, List<int> list) {
    var value = Random.Range (0, maxNum);
    while (list.Contains (value)) {
      value = Random.Range (0, maxNum);
    }
    list.Add (value);
    return value;
  }

  /// <summary>
  /// Results are 2*r+offset, so maxNum 3 and offset 1 give values from 1, 3 and 5.
  /// </summary>
  public static int UniqueRandomNumber (int maxNum,int offset, List<int> list) {
    var value = Random.Range (0, maxNum);
    value = value * 2 + offset;
    while (list.Contains (value)) {
      value = Random.Range (0, maxNum);
      value = value * 2 + offset;

    }
    list.Add (value);
    return value;
  }


	/// <summary>
	/// Builds a 2D rotation about -Z from atan2(x, y) of the direction to target.
	/// </summary>
	public static Quaternion LookAt(Vector3 current,Vector3 target)
	{
		return Quaternion.AngleAxis (Mathf.Atan2 ((target - current).x,(target - current).y) * Mathf.Rad2Deg, -Vector3.forward);
	}
}
