/*
 * On Start, adds an AudioSource and plays one clip picked at random from m_sounds.
 */
using UnityEngine;

public class cPlaySound : MonoBehaviour
{
	public AudioClip[] m_sounds;

	// Use this for initialization
	void Start()
	{
		// Integer Range leaves out the upper bound, so index runs from 0 to Length minus 1.
		int index = Random.Range(0, m_sounds.Length);
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = m_sounds[index];
		source.Play();
	}
}
