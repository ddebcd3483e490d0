/*
 * Raises difficulty as the player scores. Each time the score exceeds 150 points per current
 * level, one random object from each of the four lists is enabled and removed from its list, until
 * level reaches 16. ActivateUnits and DeactivateUnits toggle everything still left in the lists.
 */
using System.Collections.Generic;
using UnityEngine;
public class DifficultyManager : MonoBehaviour
{
	public static DifficultyManager manager;
	[HideInInspector]
	public int level = 1;
	public List<GameObject> dynamicUnitsA;
	public List<GameObject> staticUnitsA;
	public List<GameObject> dynamicUnitsD;
	public List<GameObject> staticUnitsD;
	static int index;
	
	void Start()
	{
		manager = this;
	}

	void Update()
	{
		if(level != 16 && GameManager.playerScore > level * 150f)
		{
			ActivateRandom(dynamicUnitsA);
			ActivateRandom(staticUnitsA);
			ActivateRandom(dynamicUnitsD);
			ActivateRandom(staticUnitsD);
			level++;
		}
	}
	
	void ActivateRandom(List<GameObject> objects)
	{
		// The range 0.001 to Count - 0.001 keeps the floored index within 0 to Count-1; with Count
		// 4, the index is 0 to 3.
		index = Mathf.FloorToInt(Random.Range(0.001f, objects.Count - 0.001f));
		objects[index].SetActive(true);
		objects.RemoveAt(index);
	}
	
	void SetActive(List<GameObject> objects, bool active)
	{
		for(int o = 0 ; o < objects.Count ; o++)
			objects[o].SetActive(active);
	}
	
	public void ActivateUnits()
	{
		SetActive(dynamicUnitsA, true);
		SetActive(staticUnitsA, true);
		SetActive(dynamicUnitsD, true);
		SetActive(staticUnitsD, true);
	}

	public void DeactivateUnits()
	{
		SetActive(dynamicUnitsA, false);
		SetActive(staticUnitsA, false);
		SetActive(dynamicUnitsD, false);
		SetActive(staticUnitsD, false);
	}
}
