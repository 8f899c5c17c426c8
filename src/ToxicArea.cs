/*
 * A trigger zone that takes 10 health from any networked object entering it.
 */
using UnityEngine;

public class ToxicArea : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // Only the master client applies damage, so each entry is counted once and not once per
        // client.
        if (!PhotonNetwork.isMasterClient) return;
        PhotonView player = other.GetComponent<PhotonView>();

        if (player != null)
        {
            // Damage goes to the view's owner, and owners never registered through AddPlayerStats
            // are ignored.
            PlayerManagement.Instance.ModifyHealth(player.owner, -10);
        }
    }
}
