/*
 * Each frame copies the target's x position, its y position or both onto this object, as the two
 * flags select, and leaves the other coordinates unchanged. Nothing happens without a target.
 */
using System;
using UnityEngine;

[Serializable]
public class BackPlaneToCamera : MonoBehaviour
{
	public Transform Target;

	public bool x;

	public bool y = true;

	public virtual void Update()
	{
		if (Target)
		{
			if (x)
			{
				Vector3 position = transform.position;
				position.x = Target.position.x;
				transform.position = position;
			}
			if (y)
			{
				Vector3 position = transform.position;
				position.y = Target.position.y;
				transform.position = position;
			}
		}
	}
}
