/*
 * Smooths the engine loop's volume and pitch toward throttle or idle targets each time
 * playEngineSound is called. It also plays one random gas clip at the start of each throttle
 * press. The m_isGas flag latches between calls, so a clip plays only when Vertical goes from not
 * positive to positive.
 */
using UnityEngine;

public class cBikeEngineSoundCtrl : MonoBehaviour {
	
	public AudioClip[] m_gasSounds;
	public AudioSource m_gasSource;
	public AudioSource m_engineSource;
	
	public float m_egineVolume = 1;
	public float m_idleVolume = 0.5f;
	public float m_enginePitch = 1.5f;
	public float m_pitchUp = 10f;
	public float m_pitchDown = 10f;
	
	public bool m_isGas = true;
	
	/// <summary>
	/// stop forces the idle targets regardless of input. Each call moves a fraction Time.deltaTime
	/// × rate of the remaining gap. For example, with m_pitchUp 10 and a deltaTime of 0.02, pitch
	/// goes from 1 toward 1.5 and lands at 1.1.
	/// </summary>
	public void playEngineSound(bool stop) {
		if (stop) {
			m_engineSource.volume = Mathf.Lerp(m_engineSource.volume, m_idleVolume, Time.deltaTime * m_pitchDown);
			m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 1f, Time.deltaTime * m_pitchDown);
			
			return;	
		}
		
		if (Input.GetAxis("Vertical") > 0) {
			if (m_isGas) {
				m_isGas = false;
				
				// The integer Random.Range excludes its upper bound, so the index stays within the
				// array. An empty m_gasSounds would leave no valid index.
				int gasRnd = Random.Range(0, m_gasSounds.Length);
				m_gasSource.clip = m_gasSounds[gasRnd];
				m_gasSource.Play();
			}
			m_engineSource.volume = Mathf.Lerp(m_engineSource.volume, m_egineVolume, Time.deltaTime * m_pitchUp);
			m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, m_enginePitch, Time.deltaTime * m_pitchUp);
			
		}
		
		// Releasing the throttle re-arms m_isGas, so the next press plays a fresh gas clip.
		if (Input.GetAxis("Vertical") <= 0) {
			m_isGas = true;
			m_engineSource.volume = Mathf.Lerp(m_engineSource.volume, m_idleVolume, Time.deltaTime * m_pitchDown);
			m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 1f, Time.deltaTime * m_pitchDown);
		}
	}
}
