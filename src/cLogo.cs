/*
 * Shows the logo scene for three seconds, picks the newest unlocked bike from saved progress, and
 * then loads the Menu scene.
 */
using UnityEngine;

public class cLogo : MonoBehaviour {

    private float m_time = 0;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        m_time += Time.deltaTime;
        if (m_time > 3f) {
			// For example, progress 10 gives 3 unlocked bikes (levels 3 and 7 add two), so index
			// 2. The result is clamped to 0–8.
			cBikeGlobal.m_curBikeIndex = cBikeGlobal.numBikesUnlocked(cBikeGlobal.loadProgress()) - 1;
			if (cBikeGlobal.m_curBikeIndex < 0) {
				cBikeGlobal.m_curBikeIndex = 0;	
			} else if (cBikeGlobal.m_curBikeIndex > 8) {
				cBikeGlobal.m_curBikeIndex = 8;	
			}
            Application.LoadLevel("Menu");
        }
	}
}
