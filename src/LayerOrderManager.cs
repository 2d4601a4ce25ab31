/*
 * Collects every SpriteRenderer on this object and its descendants, depth first, into Sprites once
 * at start.
 */
using System;
using UnityEngine;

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
		if (spriteRenderer)
		{
			tmpSprites.Add(spriteRenderer);
		}
		foreach (Transform child in NewSprite)
		{
			GetSprites(child);
		}
		// The array is rebuilt after each recursive call, so it is complete once the outermost
		// call returns.
		Sprites = (SpriteRenderer[])tmpSprites.ToBuiltin(typeof(SpriteRenderer));
	}
}
