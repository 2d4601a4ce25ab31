/*
 * Picks decorations at random in proportion to their weights. init must run before
 * getRandomDecoration, because it builds the probability table that the picking loop walks.
 */
using UnityEngine;

[System.Serializable]
public class cDecorationsPack {
	
	public cDecoration[] m_decor;
	
	private float[] m_decorProbs = null;
	
	public float m_decorMin = 0.7f;
	public float m_decorMax = 1f;
	
	public int m_zOrder = 5;
	
	public Vector3 m_PosDelta = Vector3.zero;
	
	/// <summary>
	/// Normalizes the weights so they sum to 1. For example, weights 1 and 3 become 0.25 and 0.75.
	/// </summary>
	public void init() {
		m_decorProbs = new float[m_decor.Length];
		
		float totalTmp = 0f;
		foreach (var decor in m_decor) {
			totalTmp += decor.m_weight;
		}
		
		for (int i = 0; i < m_decorProbs.Length; i++) {
			m_decorProbs[i] = m_decor[i].m_weight / totalTmp;
		}
	}
	
	/// <summary>
	/// Walks cumulative intervals [start, start + p). With 0.25 and 0.75, a roll of 0.3 lands in
	/// the second interval. A roll of exactly 1.0, which the float Random.Range can return, matches
	/// no interval and keeps the m_decor[0] default.
	/// </summary>
	public cDecoration getRandomDecoration() {
		float rnd = UnityEngine.Random.Range(0f, 1f);
		float tmpProb = 0f;
		float nextProb = 0f;
		
		cDecoration resDecor = m_decor[0];
		
		for (int i = 0; i < m_decorProbs.Length; i++) {
			
			nextProb = tmpProb + m_decorProbs[i];
			
			if (rnd >= tmpProb && rnd < nextProb) {
				resDecor = m_decor[i];
				break;
			}
			
			tmpProb += m_decorProbs[i];
		}
		
		return resDecor;
		
	}
}
