using UnityEngine;

/// <summary>
/// Marks the race as over the first time a Player-tagged collider enters. Later entries are ignored
/// because m_isActive stays false.
/// </summary>
public class cFinishTrigger : MonoBehaviour {
	
	private bool m_isActive = true;
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player") {
			if (m_isActive) {
				Debug.Log("FINISH!!!");
				m_isActive = false;

                cBikeGlobal.m_isRaceOver = true;
			}
		}
	}

}
