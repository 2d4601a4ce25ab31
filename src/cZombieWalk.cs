/*
 * Walks a character back and forth horizontally. Start sets every animation state to half speed
 * and picks a random starting direction. Update moves the character at m_speed units per second,
 * mirrors its scale to face its direction, and reverses it every 5 seconds.
 */
using UnityEngine;

public class cZombieWalk : MonoBehaviour
{
	float m_time;
	Vector3 m_scaleOriginal;

	int m_dir = -1;
	public float m_speed = 2.0f;

	// Use this for initialization
	void Start ()
	{	
		Animation anim = this.transform.gameObject.GetComponentInChildren<Animation>();
		foreach(AnimationState state in anim)
		{
			state.speed = 0.5f;
		}
		m_dir = 1;
		if(Random.Range(1, 100) < 50)
		{
			m_dir = -1;
		}
		m_scaleOriginal = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A speed of 0 freezes movement, facing and the reverse timer.
		if(m_speed == 0.0f) return;
			
		Vector3 scale = m_scaleOriginal;
		scale.x = scale.x * m_dir;
		transform.localScale = scale;
	
		Vector3 pos = transform.position;
		pos.x += m_dir * m_speed  * Time.deltaTime;
		transform.position = pos;
		
		m_time += Time.deltaTime;
		if(m_time > 5.0f)
		{
			m_time = 0.0f;
			m_dir = -m_dir;
		}
	}
}
