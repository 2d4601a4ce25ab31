/*
 * Moves the transform by moveDir units per second in each physics step, leaving z unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class CharMovement : MonoBehaviour
{
	public Vector2 moveDir;

	public Rigidbody2D Body;

	public virtual void Start()
	{
	}

	public virtual void FixedUpdate()
	{
		transform.position = transform.position + new Vector3(moveDir.x, moveDir.y, 0f) * Time.fixedDeltaTime;
	}
}
