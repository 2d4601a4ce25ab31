/*
 * Handles pickups. When the Player touches one, it hides itself, adds one to the reward counter
 * for its type, and spawns the blood effect at its spot.
 */
using UnityEngine;

public class cBonus : MonoBehaviour {
	
	/// <summary>
	/// Types 0, 1 and 2 each map to a counter. Any other value hides the bonus and plays the
	/// effect, but counts nothing.
	/// </summary>
	public int m_bonusType;
	
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			this.transform.gameObject.SetActive(false);
			// count it by type, in the order of cGame.generateBonuses
			if (m_bonusType == 0) {
				cGlobal.m_levelRewards.resourcesCollected++;
			} else if (m_bonusType == 1) {
				cGlobal.m_levelRewards.humanResued++;
			} else if (m_bonusType == 2) {
				cGlobal.m_levelRewards.zombieKilled++;
			}
			// This relies on cEffectsList.Start having already loaded the prefab. The effect is
			// pushed to z = -2.
			GameObject dust = Instantiate(cEffectsList.m_bloodSmashPrefab) as GameObject;
			Vector3 pos = this.transform.position;
			pos.z = -2f;
			dust.transform.position = pos;
		}
	}
}
