// Stand-in for the 2D vehicle physics controller: it falls until its wheels meet the ground, then
// drives along it with the Vertical axis and leans with the slope. The Horizontal axis turns it, on
// the ground and in the air: A nose up, D nose down. Upside down, it is dead.
using UnityEngine;

public class CarWheel2D : MonoBehaviour
{
	public float m_radius = 0.5f;

	/// <summary>The ground's height under the wheel, from a ray cast from 2 above it; -infinity if none.</summary>
	public float groundHeight()
	{
		RaycastHit2D hit = Physics2D.Raycast((Vector2)transform.position + Vector2.up * 2f, -Vector2.up, 20f, Physics2D.DefaultRaycastLayers);
		return hit.collider ? hit.point.y : float.NegativeInfinity;
	}

	public bool IsGrounded { get { return isGroundedAt(groundHeight()); } }

	internal bool isGroundedAt(float ground) { return transform.position.y - m_radius - ground <= 0.1f; }
}

public class CarController2D : MonoBehaviour
{
	public bool m_isDead;
	public CarWheel2D BackWheel;
	public CarWheel2D FrontWheel;
	public float m_maxSpeed = 15f;
	public float m_acceleration = 8f;
	public float m_gravity = 9.81f;
	public float m_turnSpeed = 90f;
	float m_lean;

	public bool IsGrounded { get { return BackWheel.IsGrounded || FrontWheel.IsGrounded; } }

	void Start()
	{
		GameObject holder = new GameObject(name + " Root");
		holder.transform.position = transform.position;
		transform.parent = holder.transform;
		foreach (Collider2D c in GetComponentsInChildren<Collider2D>()) c.gameObject.layer = Physics2D.IgnoreRaycastLayer;
		gameObject.layer = Physics2D.IgnoreRaycastLayer;
	}

	void FixedUpdate()
	{
		Rigidbody2D body = rigidbody2D;
		float lean = transform.eulerAngles.z;
		if (lean > 90f && lean < 270f) m_isDead = true;
		if (m_isDead)
		{
			body.velocity = Vector2.zero;
			return;
		}
		float back = BackWheel.groundHeight(), front = FrontWheel.groundHeight();
		float sink = Mathf.Max(back - (BackWheel.transform.position.y - BackWheel.m_radius),
			front - (FrontWheel.transform.position.y - FrontWheel.m_radius));
		if (sink > 0) transform.position += new Vector3(0, sink, 0);
		float turn = -Input.GetAxis("Horizontal") * m_turnSpeed * Time.fixedDeltaTime;
		m_lean += turn;
		if (!BackWheel.isGroundedAt(back) && !FrontWheel.isGroundedAt(front))
		{
			body.velocity += new Vector2(0, -m_gravity * Time.fixedDeltaTime);
			transform.eulerAngles += new Vector3(0, 0, turn);
			return;
		}
		Vector2 dir = new Vector2(1, 0);
		if (!float.IsInfinity(back) && !float.IsInfinity(front))
			dir = new Vector2(FrontWheel.transform.position.x - BackWheel.transform.position.x, front - back).normalized;
		float speed = Vector2.Dot(body.velocity, dir) + (Input.GetAxis("Vertical") * m_acceleration - m_gravity * dir.y) * Time.fixedDeltaTime;
		if (Input.GetAxis("Vertical") == 0) speed *= 1f - 0.5f * Time.fixedDeltaTime;
		body.velocity = dir * Mathf.Clamp(speed, -m_maxSpeed, m_maxSpeed);
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + m_lean);
	}
}
