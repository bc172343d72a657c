/*
 * Pools inactive copies of prefabs in a list the caller owns. Object returns the first inactive
 * entry whose name equals the prefab's, or creates a new inactive one; the caller activates it,
 * and deactivating it returns it to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public static ObjectPool Get;

	void Awake()
	{
		if(Get == null)
		{
			Get = this;
		}
	}

	public static void PreloadObjects(int totalPreloadObjects,GameObject prefab,Transform parent,List<GameObject> list)
	{
		for(int i = 0; i < totalPreloadObjects; i++)
		{
			Create(prefab,parent,list);
		}
	}

	static GameObject Create(GameObject prefab,Transform parent,List<GameObject> list)
	{
		GameObject obj = GameObject.Instantiate(prefab);
		
		// Instantiate appends "(Clone)" to names, so renaming to the prefab name is what lets
		// Object match entries by name.
		obj.name = prefab.name;
		
		obj.transform.parent = parent;
		
		obj.SetActive(false);
		
		list.Add(obj);
		
		return obj;
	}
	
	public GameObject Object(GameObject prefab,Transform parent,List<GameObject> list)
	{
		for (int i = 0; i < list.Count; i++) 
		{
			if(!list[i].activeSelf && prefab.name == list[i].name)
			{
				return list[i];
			}
		}

		return Create(prefab,parent,list);
		
	}

}
