// Stand-in for Ferr2D's path terrain: it keeps the path's points and lays an edge collider along
// them, so that raycasts and contacts meet the ground. No mesh is built.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2D_Path
{
	public List<Vector2> pathVerts = new List<Vector2>();
	public List<Vector2> GetVertsRaw() { return new List<Vector2>(pathVerts); }
}

public class Ferr2DT_PathTerrain : MonoBehaviour
{
	public bool smoothPath;
	public Color vertexColor = Color.white;
	Ferr2D_Path m_path = new Ferr2D_Path();

	public Ferr2D_Path Path { get { return m_path; } }

	public void ClearPoints() { m_path.pathVerts.Clear(); }

	/// <summary>Inserts the point at the index, or appends it at -1.</summary>
	public void AddPoint(Vector2 point, int index)
	{
		if (index < 0) m_path.pathVerts.Add(point);
		else m_path.pathVerts.Insert(index, point);
	}

	/// <summary>Inserts the point into the path's segment nearest to it.</summary>
	public void AddAutoPoint(Vector2 point)
	{
		List<Vector2> verts = m_path.pathVerts;
		int best = verts.Count;
		float bestDist = float.MaxValue;
		for (int i = 0; i + 1 < verts.Count; i++)
		{
			Vector2 a = verts[i], ab = verts[i + 1] - a;
			float len = Vector2.Dot(ab, ab);
			float t = len == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(point - a, ab) / len);
			float dist = (a + ab * t - point).magnitude;
			if (dist < bestDist) { bestDist = dist; best = i + 1; }
		}
		verts.Insert(best, point);
	}

	public void RecreatePath(bool aFullRebuild) { }

	public void RecreateCollider()
	{
		EdgeCollider2D edge = GetComponent<EdgeCollider2D>() ?? gameObject.AddComponent<EdgeCollider2D>();
		edge.points = m_path.pathVerts.ToArray();
	}
}
