/*
 * Draws a pivot icon at this object's position in the Scene view.
 */
using System;
using UnityEngine;

[Serializable]
public class PivotGizmo : MonoBehaviour
{
	public virtual void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Pivot.png", true);
	}
}
