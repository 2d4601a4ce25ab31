/*
 * Resets this object's world rotation to identity every frame, which cancels any rotation
 * inherited from a parent.
 */
using System;
using UnityEngine;

[Serializable]
public class FreezeCameraRotation : MonoBehaviour
{
	public virtual void Update()
	{
		transform.rotation = Quaternion.identity;
	}
}
