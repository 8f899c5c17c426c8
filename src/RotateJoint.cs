/*
 * Adds the Rotate Euler offset to the rotation every LateUpdate, which runs after animation, so
 * the spin rate depends on frame rate.
 */
using UnityEngine;

public class RotateJoint : MonoBehaviour {
    [SerializeField]
    Vector3 Rotate;

    void Start() {


    }

    void LateUpdate() {
        transform.rotation *= Quaternion.Euler(Rotate);
    }
}
