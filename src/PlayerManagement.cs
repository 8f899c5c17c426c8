/*
 * Keeps one health record per networked player on a shared instance. ToxicArea adds damage to a
 * record, and the new total goes out through PlayerNetwork.NewHealth. A player must be registered
 * with AddPlayerStats first, or health changes for them are ignored.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerManagement : MonoBehaviour
{
    public static PlayerManagement Instance;
    private PhotonView PhotonView;
    private List<PlayerStats> PlayerStats = new List<PlayerStats>();


    private void Awake()
    {
        Instance = this;
        PhotonView = GetComponent<PhotonView>();
    }

    public void AddPlayerStats(PhotonPlayer photonPlayer)
    {
        // Registering the same player again does nothing, so the first record and its health are
        // kept.
        int index = PlayerStats.FindIndex(x => x.PhotonPlayer == photonPlayer);
        if (index == -1)
        {
            // New players start at 30 health.
            PlayerStats.Add(new PlayerStats(photonPlayer, 30));
        }
    }

    public void ModifyHealth(PhotonPlayer photonPlayer, int value)
    {
        int index = PlayerStats.FindIndex(x => x.PhotonPlayer == photonPlayer);
        if (index != -1)
        {
            // PlayerStats is a class, so this is the stored record itself, and the += below
            // updates the list entry.
            PlayerStats playerStats = PlayerStats[index];
            // No clamping is done: 30 plus three -10 hits gives 0, and a fourth hit gives -10.
            playerStats.Health += value;
            PlayerNetwork.Instance.NewHealth(photonPlayer, playerStats.Health);
        }
    }
}
