using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The online player, kept across scenes: names the player "yourID|yourname" from the name field's
/// prefs, connects, and when the match scene loads the master adds every player to
/// PlayerManagement.
/// </summary>
public class PlayerNetwork : MonoBehaviour
{
    public static PlayerNetwork Instance;

    private PhotonView PhotonView;

    private void Awake()
    {
        // The lobby scene is built again on each visit; the first PlayerNetwork stays.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        PhotonView = GetComponent<PhotonView>();
        PhotonNetwork.automaticallySyncScene = true;
        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Each visit to the lobby names the player and connects, as the menu disconnects.
    /// </summary>
    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!Instance) return;
        if (scene.name == "Lobby" && !PhotonNetwork.connected)
        {
            PhotonNetwork.playerName = PlayerPrefs.GetString("yourID") + "|" + PlayerPrefs.GetString("yourname");
            PhotonNetwork.ConnectUsingSettings("1.0");
        }
        if (scene.name.StartsWith("Ingame") && !PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient && PlayerManagement.Instance)
        {
            foreach (PhotonPlayer player in PhotonNetwork.playerList)
            {
                PlayerManagement.Instance.AddPlayerStats(player);
            }
        }
    }

    /// <summary>
    /// Sends the new health to that player, whose character dies at 0.
    /// </summary>
    public void NewHealth(PhotonPlayer photonPlayer, int health)
    {
        PhotonView.RPC("RPC_NewHealth", photonPlayer, health);
    }

    [PunRPC]
    private void RPC_NewHealth(int health)
    {
        if (health <= 0 && CharacterMotor.myPlayer)
        {
            CharacterHealth characterHealth = CharacterMotor.myPlayer.GetComponent<CharacterHealth>();
            characterHealth.Deal(characterHealth.Health, false, -1);
        }
    }
}
