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
		if ((bool)Target)
		{
			if (x)
			{
				float num = Target.position.x;
				Vector3 position = transform.position;
				position.x = num;
				transform.position = position;
			}
			if (y)
			{
				float num2 = Target.position.y;
				Vector3 position2 = transform.position;
				position2.y = num2;
				transform.position = position2;
			}
		}
	}
}
