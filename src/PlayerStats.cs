/*
 * Pairs a Photon player with a mutable health value held by PlayerManagement.
 */
using UnityEngine;

public class PlayerStats
{
    public readonly PhotonPlayer PhotonPlayer;
    public int Health;

    public PlayerStats(PhotonPlayer photonPlayer, int health)
    {
        this.PhotonPlayer = photonPlayer;
        Health = health;
    }
}
