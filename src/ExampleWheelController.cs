/*
 * Spins a rigidbody about its local X axis when the up or down arrow is held, read through
 * CF2Input. It passes the spin to a material float for a motion-vector shader, and Start raises
 * the angular speed cap to 100 so the wheel can spin fast.
 */
using ControlFreak2;
using UnityEngine;

public class ExampleWheelController : MonoBehaviour { 
	
	public float acceleration;
	public Renderer motionVectorRenderer;

	private static class Uniforms {
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	private Rigidbody m_Rigidbody;


	void Start() {
		m_Rigidbody = GetComponent<Rigidbody>();
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	void Update() {

		if (CF2Input.GetKey (KeyCode.UpArrow)) {
			m_Rigidbody.AddRelativeTorque (new Vector3 (-1f * acceleration, 0, 0), ForceMode.Acceleration);
		} else if (CF2Input.GetKey (KeyCode.DownArrow)) {
			m_Rigidbody.AddRelativeTorque (new Vector3 (1f * acceleration, 0, 0), ForceMode.Acceleration);
		}

		// for motion vectors pass
		float motion = -m_Rigidbody.angularVelocity.x / 100f;

		if (motionVectorRenderer)
			motionVectorRenderer.material.SetFloat (Uniforms._MotionAmount, Mathf.Clamp(motion, -0.25f, 0.25f));

	}

}
