/*
 * Turns the object by a fixed Euler step on each physics step. The quaternion is built once in
 * Start, so changing Rotate at runtime has no effect.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	[SerializeField]
	private Vector3 Rotate;
	private Quaternion rotate;

	void Start() {


		rotate = Quaternion.Euler(Rotate);
	}

	private void FixedUpdate() {
		transform.rotation *= rotate;
	}
}
