/*
 * One clickable entry in the lobby's room list that stores and shows a room name. When clicked, it
 * asks the lobby canvas to join the room named by its label text.
 */
using UnityEngine;
using UnityEngine.UI;
public class RoomListing : MonoBehaviour
{
    [SerializeField]
    private Text _roomNameText;

    private Text RoomNameText { get { return _roomNameText; } }
    public string RoomName
    {
        get;
        private set;
    }

    /// <summary>
    /// A public flag that this class itself never reads or writes.
    /// </summary>
    public bool Updated
    {
        get;
        set;
    }


    private void Start()
    {
        // Reads the canvas through MainCanvasManager.Instance, so that manager must have woken
        // before this Start runs.
        GameObject lobbyObject = MainCanvasManager.Instance.LobbyCanvas.gameObject;
        if (lobbyObject == null) return;
        LobbyCanvas lobbyCanvas = lobbyObject.GetComponent<LobbyCanvas>();
        Button b = GetComponent<Button>();
        // The lambda reads the label text at click time, so a rename made later with
        // SetRoomNameText is the name that gets joined.
        b.onClick.AddListener(() => { lobbyCanvas.OnClickJoinRoom(RoomNameText.text); });
    }
    private void OnDestroy()
    {
        Button b = GetComponent<Button>();
        // Removes every listener on the button, including any set up in the editor.
        b.onClick.RemoveAllListeners();
    }
    public void SetRoomNameText(string text)
    {
        RoomName = text;
        RoomNameText.text = RoomName;
    }
}
