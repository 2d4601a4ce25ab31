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
			foreach (Transform child in transform)
			{
				if ((bool)child.GetComponent(typeof(SpriteRenderer)))
				{
					DRenderer = (SpriteRenderer)child.GetComponent(typeof(SpriteRenderer));
				}
			}
		}
		if ((bool)MRenderer)
		{
			MRenderer.enabled = true;
		}
		if ((bool)DRenderer)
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
		if ((bool)MRenderer)
		{
			MRenderer.enabled = false;
		}
		if ((bool)DRenderer)
		{
			DRenderer.enabled = true;
		}
		if ((bool)Effect)
		{
			Vector3 position = transform.position;
			position.z = -1f;
			GameObject obj = Instantiate(Effect, position, Quaternion.identity) as GameObject;
		}
		if (bDestroy)
		{
			global::UnityEngine.Object.Destroy(gameObject);
		}
		enabled = false;
	}
}
