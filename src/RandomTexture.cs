/*
 * Picks one texture at random at start and sets it as the main texture of every
 * SkinnedMeshRenderer on this object and its descendants, so all parts share the same choice.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomTexture : MonoBehaviour
{
	public Texture2D[] textures;

	public UnityScript.Lang.Array tmpRenrerers = new UnityScript.Lang.Array();

	public virtual void Start()
	{
		if (textures.Length > 0)
		{
			GetRenders(transform);
			int textureIndex = UnityEngine.Random.Range(0, textures.Length);
			for (int i = 0; i < tmpRenrerers.length; i++)
			{
				SkinnedMeshRenderer skinnedMeshRenderer = tmpRenrerers[i] as SkinnedMeshRenderer;
				// Reading material gives each renderer its own material instance, so other objects
				// that use the same asset keep their texture.
				skinnedMeshRenderer.material.SetTexture("_MainTex", textures[textureIndex]);
			}
		}
	}

	public virtual void GetRenders(Transform Target)
	{
		SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)Target.GetComponent(typeof(SkinnedMeshRenderer));
		if (skinnedMeshRenderer)
		{
			tmpRenrerers.Add(skinnedMeshRenderer);
		}
		foreach (Transform target in Target)
		{
			GetRenders(target);
		}
	}
}
