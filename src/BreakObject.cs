/*
 * Swaps an intact sprite for a broken one when a Player-tagged object collides, optionally
 * spawning an effect and removing the object. Start finds the renderers when they are unset and
 * shows only the intact one; Destroy does the swap once.
 */
using System;
using UnityEngine;

[Serializable]
public class BreakObject : MonoBehaviour
{
	public bool bDestroy;

	public SpriteRenderer MRenderer;

	public SpriteRenderer DRenderer;

	public GameObject Effect;

	private bool Destroyed;

	public virtual void Start()
	{
		Destroyed = false;
		if (!MRenderer)
		{
			MRenderer = (SpriteRenderer)transform.GetComponent(typeof(SpriteRenderer));
		}
		if (!DRenderer)
		{
			// If several children have sprite renderers, the last one found is used.
			foreach (Transform child in transform)
			{
				SpriteRenderer childRenderer = (SpriteRenderer)child.GetComponent(typeof(SpriteRenderer));
				if (childRenderer)
				{
					DRenderer = childRenderer;
				}
			}
		}
		if (MRenderer)
		{
			MRenderer.enabled = true;
		}
		if (DRenderer)
		{
			DRenderer.enabled = false;
		}
	}

	public virtual void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player" && !Destroyed)
		{
			Destroy();
		}
	}

	public virtual void Destroy()
	{
		Destroyed = true;
		if (MRenderer)
		{
			MRenderer.enabled = false;
		}
		if (DRenderer)
		{
			DRenderer.enabled = true;
		}
		if (Effect)
		{
			Vector3 position = transform.position;
			position.z = -1f;
			Instantiate(Effect, position, Quaternion.identity);
		}
		if (bDestroy)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		enabled = false;
	}
}
