using UnityEngine;

public class cGameMusic : MonoBehaviour {
	
	public AudioClip[] m_clips;
	
	public AudioSource m_source;
	
	// Use this for initialization
	void Start () {
		
		// The level number modulo 3 picks the clip, so m_clips needs at least three entries.
		m_source.clip = m_clips[cBikeGlobal.m_currentLevel % 3];
		m_source.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
