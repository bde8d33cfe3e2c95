/*
 * Pushes the Rigidbody forward along its own axis only while its speed is below maxVelocity.
 * Impulse mode adds one instant velocity change of value per key press in Update, and Acceleration
 * mode applies value as acceleration on every FixedUpdate while the key is held.
 */
using UnityEngine;

public class VehicleNitro : MonoBehaviour
{
	public enum Mode
	{
		Acceleration,
		Impulse
	}

	public Mode mode;
	public float value = 10.0f;
	public float maxVelocity = 50.0f;
	public KeyCode key = KeyCode.N;
	Rigidbody m_rigidbody;

	void OnEnable()
	{
		m_rigidbody = GetComponent<Rigidbody>();
	}

	void Update()
	{
		if (mode == Mode.Impulse)
		{
			if (Input.GetKeyDown(key))
			{
				if (m_rigidbody.velocity.magnitude < maxVelocity)
				{
					m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.VelocityChange);					
				}
			}
		}
	}

	void FixedUpdate()
	{
		if (mode == Mode.Acceleration)
		{
			if (Input.GetKey(key))
			{
				if (m_rigidbody.velocity.magnitude < maxVelocity)
				{
					m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Acceleration);										
				}
			}			
		}
	}
}
