/*
 * Holds prefabs with relative weights and picks one at random in proportion to its weight. init
 * must run before getRandomObject because it fills the normalized probabilities.
 */
using UnityEngine;

[System.Serializable]
public class cPhysicObject {
	public GameObject m_prefab;
	public float m_weight = 1f;
}

[System.Serializable]
public class cPhysicObjectPack {
	public cPhysicObject[] 	m_objs;
	private float[]			m_probs;
	public float 			m_minDist = 2f;
	public float			m_maxDist = 5f;

	public void init() {
		m_probs = new float[m_objs.Length];
		float weightSum = 0;
		foreach (var prefab in m_objs) {
			weightSum += prefab.m_weight;
		}
		for (int i=0; i<m_probs.Length; i++) {
			// Example: weights 1, 1 and 2 give probabilities 0.25, 0.25 and 0.5.
			m_probs[i] = m_objs[i].m_weight / weightSum;
		}
	}

	public cPhysicObject getRandomObject() {
		float p = Random.Range (0f,1f);
		float s = 0;
		float e = 0;
		cPhysicObject ret = m_objs [0];
		// Walks the cumulative intervals [s, e). A float Random.Range can return 1, and a p of 1
		// lands in no interval, so the first object is kept.
		for (int i=0; i<m_probs.Length; i++) {
			e = s+m_probs[i];
			if (p >= s && p < e) {
				ret = m_objs[i];
				break;
			}
			s += m_probs[i];
		}
		return ret;
	}
}
