/*
 * Leaves the current Photon room and loads scene index 0 through Photon.
 */
using UnityEngine;

public class LeaveCurrentMatch : MonoBehaviour
{
    public void OnClick_LeaveMatch()
    {
        PhotonNetwork.LeaveRoom(true);
        PhotonNetwork.LoadLevel(0);
    }
}
