/*
 * Eases this object each physics step toward the target's x position.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform m_target;
	public float m_smoothTime = 0.25f;

	private Vector3 m_currentVelocity = Vector3.zero;

	void FixedUpdate ()
	{
		// The y coordinate is pinned to zero and z stays unchanged.
		Vector3 targetPos = new Vector3(m_target.position.x, 0f, transform.position.z);
		transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref m_currentVelocity, m_smoothTime);
	}
}
