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
		int num = 0;
		for (int i = 0; i < Objects.length; i++)
		{
			GameObject gameObject = ((Component)(Objects[i] as Transform)).gameObject;
			int num2 = UnityEngine.Random.Range(0, Objects.length);
			gameObject.SetActive(false);
			if (num < Count && num2 <= i)
			{
				gameObject.SetActive(true);
				num++;
			}
		}
	}
}
