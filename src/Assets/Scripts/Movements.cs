/*
 * Moves a 2D character in a world mirrored across y = 0, where it can run, jump and flip to the
 * other side of the surface. Update latches key presses and mirrors the reflection object.
 * FixedUpdate consumes those presses, probes ground and walls with raycasts, shapes the horizontal
 * speed, then writes both velocity components to the rigidbody. A flip inverts the global 2D
 * gravity, so gravity's sign and m_underTheSurface must always change together.
 */
using UnityEngine;

public class Movements : MonoBehaviour {

	public float m_horizontalSpeed = 5f;
	public float m_horizontalAcceleration = 10f;
	public float m_horizontalDeceleration = 20f;
	public float m_inAirDecelerationFactor = 0.25f;
	public float m_verticalSpeed = 5f;
	public LayerMask m_groundLayers;
	public Transform m_reflection;

	private BoxCollider2D m_collider;
	private bool m_jumpInput;
	private bool m_flipInput;
	private bool m_leftInput;
	private bool m_rightInput;
	private bool m_grounded;
	private bool m_underTheSurface;
	private float m_currentHorizontalSpeed;
	
	void Start()
	{
		m_collider = collider2D as BoxCollider2D;
		// Gravity is global and survives a scene reload, so it is forced downward to match
		// m_underTheSurface starting false.
		Physics2D.gravity = new Vector2(Physics2D.gravity.x, -Mathf.Abs(Physics2D.gravity.y));
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A press stays latched until FixedUpdate clears it, because GetKeyDown is true for only
		// one frame and physics steps may skip frames.
		if(!m_jumpInput)
		{
			m_jumpInput = Input.GetKeyDown(KeyCode.UpArrow);
		}
		if(!m_flipInput)
		{
			m_flipInput = Input.GetKeyDown(KeyCode.Space);
		}
	
		m_leftInput = Input.GetKey(KeyCode.LeftArrow);
		m_rightInput = Input.GetKey(KeyCode.RightArrow);

		// The reflection is visible only above the surface; at exactly y = 0 it keeps its current
		// state.
		if(transform.position.y < 0 && m_reflection.renderer.enabled)
		{
			m_reflection.renderer.enabled = false;
		}
		else if(transform.position.y > 0 && m_reflection.renderer.enabled == false)
		{
			m_reflection.renderer.enabled = true;
		}
		m_reflection.transform.position = new Vector3(transform.position.x, -transform.position.y, transform.position.z);
	}

	void FixedUpdate()
	{
		m_grounded = false;
		// Two rays start near the left and right edges and point toward the floor side, which is
		// up when under the surface, reaching just past half the height.
		if(Physics2D.Raycast(transform.position + new Vector3(m_collider.size.x * 0.49f, 0f), (m_underTheSurface ? 1 : -1) * Vector2.up, m_collider.size.y * 0.6f, m_groundLayers) ||
			Physics2D.Raycast(transform.position - new Vector3(m_collider.size.x * 0.49f, 0f), (m_underTheSurface ? 1 : -1) * Vector2.up, m_collider.size.y * 0.6f, m_groundLayers))
		{
			m_grounded = true;
		}

		
		if(m_leftInput)
		{
			// Rays from the top and bottom edges detect a wall on the pressed side, which stops
			// horizontal motion.
			if(Physics2D.Raycast(transform.position + new Vector3(0f, m_collider.size.y * 0.5f), -Vector2.right, m_collider.size.x * 0.55f, m_groundLayers) ||
				Physics2D.Raycast(transform.position - new Vector3(0f, m_collider.size.y * 0.5f), -Vector2.right, m_collider.size.x * 0.55f, m_groundLayers))
			{
				m_currentHorizontalSpeed = 0f;
			}
			else
			{
				float decelerationFactor = 1f;
				if(m_currentHorizontalSpeed > 0f)
				{
					// Reversing direction accelerates three times faster, e.g. with acceleration
					// 10 and a 0.02 s step, the speed changes by 0.6 instead of 0.2.
					decelerationFactor = 3f;
				}
				m_currentHorizontalSpeed -= m_horizontalAcceleration * decelerationFactor * Time.deltaTime;
			}
		}
		else if(m_rightInput)
		{
			if(Physics2D.Raycast(transform.position + new Vector3(0f, m_collider.size.y * 0.5f), Vector2.right, m_collider.size.x * 0.55f, m_groundLayers) ||
				Physics2D.Raycast(transform.position - new Vector3(0f, m_collider.size.y * 0.5f), Vector2.right, m_collider.size.x * 0.55f, m_groundLayers))
			{
				m_currentHorizontalSpeed = 0f;
			}
			else
			{
				float decelerationFactor = 1f;
				if(m_currentHorizontalSpeed < 0f)
				{
					decelerationFactor = 3f;
				}
				m_currentHorizontalSpeed += m_horizontalAcceleration * decelerationFactor * Time.deltaTime;
			}
		}
		else
		{
			float inAirFactor = 1f;
			if(!m_grounded)
			{
				inAirFactor = m_inAirDecelerationFactor;
			}

			float previousSpeed = m_currentHorizontalSpeed;
			if(m_currentHorizontalSpeed > 0f)
			{
				m_currentHorizontalSpeed -= m_horizontalDeceleration * inAirFactor * Time.deltaTime;
			}
			else if(m_currentHorizontalSpeed < 0f)
			{
				m_currentHorizontalSpeed += m_horizontalDeceleration * inAirFactor * Time.deltaTime;
			}

			// If deceleration overshoots past zero, the sign flips, so the speed is set to a stop
			// instead.
			if(Mathf.Sign(previousSpeed) != Mathf.Sign(m_currentHorizontalSpeed))
			{
				m_currentHorizontalSpeed = 0f;
			}
		}
		if(m_currentHorizontalSpeed > m_horizontalSpeed)
		{
			m_currentHorizontalSpeed = m_horizontalSpeed;
		}
		else if(m_currentHorizontalSpeed < -m_horizontalSpeed)
		{
			m_currentHorizontalSpeed = -m_horizontalSpeed;
		}

		
		float currentVerticalSpeed = rigidbody2D.velocity.y;
		// A jump is consumed even when airborne, so presses in the air are dropped rather than
		// buffered.
		if(m_jumpInput)
		{
			m_jumpInput = false;
			if(m_grounded)
			{
				currentVerticalSpeed = m_underTheSurface ? -m_verticalSpeed : m_verticalSpeed;
			}
		}

		if(m_flipInput)
		{
			m_flipInput = false;
			
			// A box slightly smaller than the collider, placed at the mirrored position, must
			// overlap nothing for the flip to happen.
			Vector2 min = new Vector2(transform.position.x, - transform.position.y) - m_collider.size * 0.45f;
			Vector2 max = new Vector2(transform.position.x, - transform.position.y) + m_collider.size * 0.45f;
			
			if(!Physics2D.OverlapArea(min, max))
			{
				m_underTheSurface = !m_underTheSurface;

				// Mirroring velocity, gravity and position together keeps motion continuous on the
				// other side.
				currentVerticalSpeed = -currentVerticalSpeed;
				Physics2D.gravity = new Vector2(Physics2D.gravity.x, -Physics2D.gravity.y);
				transform.position = new Vector3(transform.position.x, -transform.position.y, transform.position.z);
			}
		}
		
		rigidbody2D.velocity = new Vector2(m_currentHorizontalSpeed, currentVerticalSpeed);
	}
}
