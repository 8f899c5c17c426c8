/*
 * Gives the lobby scene a static access point to its lobby and current-room canvases. On the first
 * run it seeds saved inventory slots with the starting weapons. It also returns to the "Menu"
 * scene and calls AdScript.DestroyBanner once it starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainCanvasManager : MonoBehaviour
{
    public static MainCanvasManager Instance;



    [SerializeField]
    private LobbyCanvas _lobbyCanvas;

    [SerializeField]
    private CurrentRoomCanvas _currentRoomCanvas;

    public LobbyCanvas LobbyCanvas { get { return _lobbyCanvas; } }
    public CurrentRoomCanvas CurrentRoomCanvas { get { return _currentRoomCanvas; } }

    public void Back()
    {
        SceneManager.LoadScene("Menu");
    }

    private void Awake()
    {
        // Overwritten by each instance that wakes, so the last one loaded wins; RoomListing reads
        // it in its own Start.
        Instance = this;
        // A saved "inventory0" marks the inventory as seeded, so later launches keep the player's
        // saved slots.
        if (!PlayerPrefs.HasKey("inventory0"))
        {
            for (int i=0; i< MenuScript.FirstStartWeapons.Length; i++)
            {
                // Slot i gets the key "inventory"+i, so the starting weapons fill keys inventory0
                // onward in array order.
                PlayerPrefs.SetInt("inventory" + i, MenuScript.FirstStartWeapons[i]);
            }
        }
    }

    void Start()
    {
        AdScript.DestroyBanner();
    }
}
