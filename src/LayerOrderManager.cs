using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LayerOrderManager : MonoBehaviour
{
	public SpriteRenderer[] Sprites;

	public UnityScript.Lang.Array tmpSprites = new UnityScript.Lang.Array();

	public virtual void Start()
	{
		GetSprites(transform);
	}

	public virtual void GetSprites(Transform NewSprite)
	{
		SpriteRenderer spriteRenderer = (SpriteRenderer)NewSprite.GetComponent(typeof(SpriteRenderer));
		if ((bool)spriteRenderer)
		{
			tmpSprites.Add(spriteRenderer);
		}
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(NewSprite);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			GetSprites(child);
			UnityRuntimeServices.Update(enumerator, child);
		}
		Sprites = (SpriteRenderer[])tmpSprites.ToBuiltin(typeof(SpriteRenderer));
	}

	public virtual void Main()
	{
	}
}
