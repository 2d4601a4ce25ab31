using UnityEngine;

public class cBonus : MonoBehaviour {
	
	public int m_bonusType;
	
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			// The bonus is hidden on first Player contact, so it fires once.
			this.transform.gameObject.SetActive(false);
			GameObject dust = Instantiate(cEffectsList.m_bloodSmashPrefab) as GameObject;
			Vector3 pos = this.transform.position;
			pos.z = -2f;
			dust.transform.position = pos;
		}
	}
}
