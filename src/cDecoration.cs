/*
 * Describes one decoration prefab with a rotation range, a scale range, and a weight for random
 * picks.
 */
using UnityEngine;
using System;

[System.Serializable]
public class cDecoration {
	public GameObject m_prefab;
	public float m_angMin;
	public float m_angMax;
	public float m_weight = 1f;
	public float m_scaleMin = 1f;
	public float m_scaleMax = 1f;
	
	/// <summary>
	/// Equal bounds skip the random call and return m_angMin. Otherwise the result is a float in
	/// the inclusive range.
	/// </summary>
	public float getRandomAngle() {
		float ang = m_angMin;
		if (m_angMin != m_angMax) {
			ang = UnityEngine.Random.Range(m_angMin, m_angMax);
		}
		
		return ang;
	}
	
	public float getRandomScale() {
		float scale = m_scaleMin;
		if (m_scaleMin != m_scaleMax) {
			scale = UnityEngine.Random.Range(m_scaleMin, m_scaleMax);
		}
		
		return scale;
	}
}
