/*
 * Raises a global death flag while any collider is inside this trigger and clears it on exit.
 */
using UnityEngine;

public class cDeathTrigger : MonoBehaviour {
	
	void OnTriggerEnter2D (Collider2D other) {
		cBikeGlobal.m_isDeathTriggerOn = true;
	}
	
	void OnTriggerExit2D( Collider2D other ) {
		cBikeGlobal.m_isDeathTriggerOn = false;
	}
}
