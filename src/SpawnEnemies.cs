using System.Collections.Generic;
using CoverShooter;
using UnityEngine;

/// <summary>
/// Offline, counts the player on the player counter. In the AI modes (0, 1, 3) it also spawns
/// count "Enemy" characters at random navmesh points, each on the minimap and the counter; in
/// mode 3 a dead enemy is replaced, so that mode ends only with the player's death.
/// </summary>
public class SpawnEnemies : MonoBehaviour
{
    public int count = 5;

    /// <summary>
    /// The living enemies, kept by MiniMapScript.Register and UnRegister.
    /// </summary>
    public List<CharacterMotor> enemiesCM = new List<CharacterMotor>();

    private PlayerCounterGui playerCounter;
    private bool spawn;
    private bool endless;

    public void Init(Transform player)
    {
        IngameManager.AiTarget = player;
        if (!PhotonNetwork.offlineMode) return;

        playerCounter = FindObjectOfType<PlayerCounterGui>();
        playerCounter.Add();

        int mode = PlayerPrefs.GetInt("Mode", 1);
        spawn = mode == 0 || mode == 1 || mode == 3;
        endless = mode == 3;
    }

    /// <summary>
    /// Spawning waits for Start, so the minimap and the player counter are awake.
    /// </summary>
    void Start()
    {
        if (!spawn) return;
        for (int i = 0; i < count; i++)
        {
            Spawn();
        }
    }

    void Update()
    {
        if (!endless) return;
        for (int i = enemiesCM.Count - 1; i >= 0; i--)
        {
            if (!enemiesCM[i].IsAlive)
            {
                MiniMapScript.UnRegister(enemiesCM[i].transform);
            }
        }
        while (enemiesCM.Count < count)
        {
            Spawn();
        }
    }

    void Spawn()
    {
        GameObject enemy = PhotonNetwork.Instantiate("Enemy", IngameManager.instance.GetRandomPoint(), Quaternion.identity, 0);
        MiniMapScript.Register(enemy.transform);
        playerCounter.Add();
    }
}
