using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby: creates the room named in the room-name field's prefs, lists the rooms with one
/// RoomListing each, joins one, and shows the room's panel once in a room.
/// </summary>
public class LobbyCanvas : MonoBehaviour
{
    [SerializeField]
    private GameObject _roomListingPrefab;

    [SerializeField]
    private Transform _content;

    private List<RoomListing> _roomListings = new List<RoomListing>();

    public void OnClickCreateRoom()
    {
        PhotonNetwork.CreateRoom(PlayerPrefs.GetString("RoomName"));
    }

    public void OnClickJoinRoom(string roomName)
    {
        PhotonNetwork.JoinRoom(roomName);
    }

    public void OnJoinedRoom()
    {
        Transform roomCanvas = MainCanvasManager.Instance.CurrentRoomCanvas.transform;
        roomCanvas.gameObject.SetActive(true);
        roomCanvas.SetAsLastSibling();
    }

    /// <summary>
    /// Listings are kept for rooms still listed, added for new rooms and removed for rooms gone.
    /// </summary>
    public void OnReceivedRoomListUpdate()
    {
        foreach (RoomListing listing in _roomListings)
        {
            listing.Updated = false;
        }

        foreach (RoomInfo room in PhotonNetwork.GetRoomList())
        {
            RoomListing listing = _roomListings.Find(x => x.RoomName == room.Name);
            if (listing == null)
            {
                GameObject go = Instantiate(_roomListingPrefab, _content);
                go.name = room.Name;
                listing = go.GetComponent<RoomListing>();
                listing.SetRoomNameText(room.Name);
                _roomListings.Add(listing);
            }
            listing.Updated = true;
        }

        foreach (RoomListing listing in _roomListings.FindAll(x => !x.Updated))
        {
            _roomListings.Remove(listing);
            Destroy(listing.gameObject);
        }
    }
}
