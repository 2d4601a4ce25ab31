using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Randomiser : MonoBehaviour
{
	public UnityScript.Lang.Array Objects = new UnityScript.Lang.Array();

	public int Count = 3;

	public virtual void Start()
	{
		Objects = new UnityScript.Lang.Array();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			Objects.Add(child);
			UnityRuntimeServices.Update(enumerator, child);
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

	public virtual void Main()
	{
	}
}
