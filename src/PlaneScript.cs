/*
 * Moves a plane along its forward axis from a shared start time, so every client computes the same
 * position from PhotonNetwork.ServerTimestamp. On the first frame after IngameManager sets
 * StartTime, it rotates the root by the shared RandomNum and records the start position.
 */
using UnityEngine;

public class PlaneScript : MonoBehaviour {

	public float speed = 3;
	private PhotonView photonView;
	private Vector3 StartPos;
	private bool started;

	private void Start() {
		photonView = GetComponent<PhotonView>();
	}

	void Update() {
        if (IngameManager.instance.StartTime != 0) {
            if (!started) {
                started = true;
                transform.root.rotation = Quaternion.Euler(0, IngameManager.instance.RandomNum, 0);
                if (PhotonNetwork.offlineMode) {
                    transform.localPosition += new Vector3(0, 0, 100);
                }
                StartPos = transform.position;
            }
            // Elapsed milliseconds / 1000 gives seconds, and / 0.04 scales them, so speed 3 for
            // one second moves the plane 75 units.
            transform.position = StartPos + transform.forward * speed * (PhotonNetwork.ServerTimestamp - IngameManager.instance.StartTime) / 1000 / 0.04f;
            if (!IngameManager.myPlayer) {
                // A client that has no player yet jumps automatically once the plane passes local
                // z 217.
                if (transform.localPosition.z > 217) {
                    IngameManager.instance.JumpBtnPress();
                }
            }
        }
	}
}
