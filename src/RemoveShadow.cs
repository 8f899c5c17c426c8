/*
 * A component whose Start and Update are empty, so adding it changes nothing.
 */
using UnityEngine;

public class RemoveShadow : MonoBehaviour {


	void Start() {
	}

	void Update() {
	}
}
