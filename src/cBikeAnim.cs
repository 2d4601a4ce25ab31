/*
 * Plays the bike's lean animation from 21 preloaded frames. Frame 10 is the upright pose. Holding
 * a key steps the frame one way or the other every 0.03 seconds, and letting go eases it back
 * toward 10.
 */
using UnityEngine;

public class cBikeAnim : MonoBehaviour {
	
	private Sprite[] m_sprites;
	
	private SpriteRenderer m_sr;

	private float m_timeToChangeFrame = 0f;
	
	/// <summary>
	/// Index 10 is the middle of the 21 frames. Leaning with A or left moves the index up toward
	/// 20, and D or right moves it down toward 0.
	/// </summary>
	private int m_curFrame = 10;
	
	void Start () {
		// The bike index is zero-based, but the resource folders are numbered from 1, so 1 is
		// added.
		int bikeIndex = cBikeGlobal.m_curBikeIndex + 1;
		
		m_sprites = new Sprite[21];
		for (int i = 0; i < m_sprites.Length; i++) {
			// The frame number is padded to two digits: bike 1, frame 5 gives "Bikes/b1/b1_0005",
			// and frame 12 gives "Bikes/b1/b1_0012".
			string fileName = "Bikes/b" + bikeIndex + "/b" + bikeIndex + "_00";
			if (i < 10) {
				fileName = fileName + "0" + i;
			} else {
				fileName = fileName + "" + i;
			}
			
			Texture2D texture = Resources.Load(fileName) as Texture2D;
			
			m_sprites[i] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
		
		m_sr = GetComponent<SpriteRenderer>();
		m_sr.sprite = m_sprites[m_curFrame];
	}
	
	// Update is called once per frame
	void Update () {
	
			
		m_timeToChangeFrame -= Time.deltaTime;
		if (m_timeToChangeFrame <= 0) {
			if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
				m_curFrame += 1;
				if (m_curFrame > (m_sprites.Length-1)) {
					m_curFrame = m_sprites.Length-1;
				}
			} else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
				m_curFrame -= 1;
				if (m_curFrame < 0) {
					m_curFrame = 0;
				}
			} else if (m_curFrame < 10) {
				m_curFrame += 1;
			} else if (m_curFrame > 10) {
				m_curFrame -= 1;	
			}
			
			m_sr.sprite = m_sprites[m_curFrame];
			
			m_timeToChangeFrame = 0.03f;
		}
		
	}
}
