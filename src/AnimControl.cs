/*
 * Cycles through the animation states, holding each for a random time between its delays, and
 * cross-fades to the chosen clip every frame. A state with a move target is handled by Move, which
 * turns and walks toward the target and switches to the default clip on arrival.
 */
using System;
using UnityEngine;

[Serializable]
public class Anim
{
	public string Name;

	public float MoveSpeed;

	public Transform MoveTarget;

	public float AngSpeed;

	public float MinDelay = 3f;

	public float MaxDelay = 7f;
}

[Serializable]
public class AnimControl : MonoBehaviour
{
	public string DefAnim = "Idle";

	public Anim[] AnimStates;

	public int CurAnimIndex;

	public Animation AnimScript;

	public string CurAnim;

	public float CurDelay;

	public virtual void Start()
	{
		AnimScript.Play(DefAnim);
	}

	public virtual void Update()
	{
		if (CurDelay <= 0)
		{
			// The index wraps past the last state, so with three states it runs 1, 2, 0, 1. When
			// CurDelay starts at 0, the first switch happens on the first frame.
			CurAnimIndex++;
			if (CurAnimIndex == AnimStates.Length)
			{
				CurAnimIndex = 0;
			}
			CurDelay = UnityEngine.Random.Range(AnimStates[CurAnimIndex].MinDelay, AnimStates[CurAnimIndex].MaxDelay);
		}
		CurDelay -= Time.deltaTime;
		if (AnimStates[CurAnimIndex].MoveTarget)
		{
			Move();
		}
		else
		{
			CurAnim = AnimStates[CurAnimIndex].Name;
		}
		AnimScript.CrossFade(CurAnim);
	}

	public virtual void Move()
	{
		Quaternion to = Quaternion.LookRotation(AnimStates[CurAnimIndex].MoveTarget.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, to, Time.deltaTime * AnimStates[CurAnimIndex].AngSpeed);
		float distance = Vector3.Distance(AnimStates[CurAnimIndex].MoveTarget.position, transform.position);
		// Within 0.1 units the target counts as reached and the default clip plays instead.
		if (distance > 0.1f)
		{
			transform.position = Vector3.MoveTowards(transform.position, AnimStates[CurAnimIndex].MoveTarget.position, Time.deltaTime * AnimStates[CurAnimIndex].MoveSpeed);
			if (CurAnim != AnimStates[CurAnimIndex].Name)
			{
				CurAnim = AnimStates[CurAnimIndex].Name;
			}
		}
		else
		{
			CurAnim = DefAnim;
		}
	}
}
