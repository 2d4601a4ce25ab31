/*
 * Switches the dust particle systems on each wheel on or off every frame. A wheel's dust emits
 * only while the up key is held, the body's speed lies inside that wheel's own band, and the
 * CarController2D reports that wheel grounded. Start puts all emitters on the configured sorting
 * layer and begins them at zero emission.
 */
using UnityEngine;

public class cBikeDustCtrl : MonoBehaviour {
	
	public string m_particleLayerName;
	
	/// <summary>
	/// Back and front wheels each have their own inclusive speed band. A speed exactly equal to the
	/// minimum or the maximum still emits.
	/// </summary>
	public ParticleSystem[] m_psBackWheel;
	public float m_minSpeedBW;
	public float m_maxSpeedBW;
	
	public ParticleSystem[] m_psFrontWheel;
	public float m_minSpeedFW;
	public float m_maxSpeedFW;
	
	private CarController2D m_carController;
		
	// Use this for initialization
	void Start () {
		m_carController = GetComponent<CarController2D>();
		
		for (int i = 0; i < m_psBackWheel.Length; i++) {
			m_psBackWheel[i].renderer.sortingLayerName = m_particleLayerName;
			m_psBackWheel[i].emissionRate = 0f;
		}
		
		for (int i = 0; i < m_psFrontWheel.Length; i++) {
			m_psFrontWheel[i].renderer.sortingLayerName = m_particleLayerName;
			m_psFrontWheel[i].emissionRate = 0f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// The speed is the magnitude of this object's 2D rigidbody velocity, so motion in any
		// direction counts.
		float curSpeed = rigidbody2D.velocity.magnitude;
		// All three conditions must hold in the same frame. If any one fails, the else branch
		// resets the rate to 0, so dust never lingers after a condition drops.
		if (isUpButton() && curSpeed >= m_minSpeedBW && curSpeed <= m_maxSpeedBW && m_carController.BackWheel.IsGrounded) {
			for (int i = 0; i < m_psBackWheel.Length; i++) {
				m_psBackWheel[i].emissionRate = 10f;	
			}
		} else {
			for (int i = 0; i < m_psBackWheel.Length; i++) {
				m_psBackWheel[i].emissionRate = 0f;	
			}
		}
		
		if (isUpButton() && curSpeed >= m_minSpeedFW && curSpeed <= m_maxSpeedFW && m_carController.FrontWheel.IsGrounded) {
			for (int i = 0; i < m_psFrontWheel.Length; i++) {
				m_psFrontWheel[i].emissionRate = 10f;	
			}
		} else {
			for (int i = 0; i < m_psFrontWheel.Length; i++) {
				m_psFrontWheel[i].emissionRate = 0f;	
			}
		}
	}
	
	private bool isUpButton() {
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
			return true;	
		}
		return false;
	}
}
