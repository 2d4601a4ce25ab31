/*
 * Pairs a level number with a decorative prefab for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class cEyeCandy {
	public int m_level;
	public GameObject m_prefab;
}
