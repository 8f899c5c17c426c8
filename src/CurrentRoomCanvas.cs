using UnityEngine;

/// <summary>
/// The room's panel (with the game time field): its master starts the match for the room.
/// </summary>
public class CurrentRoomCanvas : MonoBehaviour
{
    public void OnClickStartSync()
    {
        if (!PhotonNetwork.isMasterClient) return;
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.room.IsVisible = false;
        PhotonNetwork.LoadLevel(3);
    }
}
