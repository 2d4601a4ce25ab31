/*
 * Loads the shared effect prefabs from Resources into static fields in Start, for other scripts
 * such as cBonus to instantiate.
 */
using UnityEngine;

public class cEffectsList : MonoBehaviour {
	
	public static GameObject m_bloodSmashPrefab;
	public static GameObject m_carExplosionPrefab;
	
	// Use this for initialization
	void Start () {
		m_bloodSmashPrefab = Resources.Load("Misc/FX_BloodSmash") as GameObject;
		m_carExplosionPrefab = Resources.Load("Misc/FX_Explode") as GameObject;
	}
}
