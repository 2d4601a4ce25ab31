/*
 * At start, deactivates all of this object's children and re-enables at most Count of them, chosen
 * at random.
 */
using System;
using UnityEngine;

[Serializable]
public class Randomiser : MonoBehaviour
{
	public UnityScript.Lang.Array Objects = new UnityScript.Lang.Array();

	public int Count = 3;

	public virtual void Start()
	{
		Objects = new UnityScript.Lang.Array();
		foreach (Transform child in transform)
		{
			Objects.Add(child);
		}
		int activeCount = 0;
		for (int i = 0; i < Objects.length; i++)
		{
			GameObject childObject = (Objects[i] as Transform).gameObject;
			int roll = UnityEngine.Random.Range(0, Objects.length);
			childObject.SetActive(false);
			// Child i is kept with chance (i+1)/n, so later children are likelier. With four
			// children the first has a 1 in 4 chance, and the last is certain unless Count is
			// already reached.
			if (activeCount < Count && roll <= i)
			{
				childObject.SetActive(true);
				activeCount++;
			}
		}
	}
}
