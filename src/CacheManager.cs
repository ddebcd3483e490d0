/*
 * Object pool keyed by prefab. On Start, each CachedCollection preinstantiates initCount copies
 * and keeps the free ones in a list. Create takes the first free instance for the matching prefab,
 * or instantiates a new one when the list is empty, and then calls Activate on it. Pooled objects
 * hand themselves back through ReportThatFree. Both static methods depend on Start having set the
 * manager and the collection count, and both do nothing for a prefab with no matching collection.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CachedCollection
{
	[HideInInspector]
	public List<CacheableObject> objects;
	public CacheableObject prefab;
	public int initCount;
	static CacheableObject tempObject;
	
	public void Init()
	{
		objects = new List<CacheableObject>(initCount);
		for(int o = 0 ; o < initCount ; o++)
		{
			tempObject = Object.Instantiate(prefab, Vector3.zero, Random.rotation) as CacheableObject;
			// Each instance remembers its source prefab so that ReportThatFree can find the right
			// collection.
			tempObject.prefab = prefab;
			objects.Add(tempObject);
		}
	}
}

public class CacheManager : MonoBehaviour
{
	public CachedCollection[] collections;
	// static fields
	static int collectionsCount;
	static CacheManager manager;
	static CacheableObject tempObject;
	static CachedCollection collection;
	
	public static void Create(CacheableObject prefab, Vector3 position, Quaternion rotation, Object option = null)
	{
		for(int c = 0 ; c < collectionsCount ; c++)
		{
			collection = manager.collections[c];
			if(prefab == collection.prefab)
			{
				if(collection.objects.Count > 0)
				{
					tempObject = collection.objects[0];
					collection.objects.Remove(tempObject);
				}
				else
				{
					tempObject = Instantiate(collection.prefab, position, rotation) as CacheableObject;
					tempObject.prefab = collection.prefab;
				}
				tempObject.Activate(position, rotation, option);
				return;
			}
		}
	}
	
	public static void ReportThatFree(CacheableObject _object)
	{
		for(int c = 0 ; c < collectionsCount ; c++)
		{
			collection = manager.collections[c];
			if(_object.prefab == collection.prefab)
			{
				collection.objects.Add(_object);
				return;
			}
		}
	}
	
	void Start()
	{
		manager = this;
		collectionsCount = collections.Length;
		for(int c = 0 ; c < collectionsCount ; c++) collections[c].Init();
	}
}
