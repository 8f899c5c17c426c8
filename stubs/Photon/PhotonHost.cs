// Stand-in for Photon PUN classic: the host's and tests' hand on the in-process server (other players and rooms).
using UnityEngine;

public static class PhotonHost
{
    public static PhotonPlayer AddRemotePlayer(string nickName)
    {
        var p = new PhotonPlayer(PhotonNetwork.nextPlayerId++, nickName);
        PhotonNetwork.room.players.Add(p);
        PhotonNetwork.SendMonoMessage("OnPhotonPlayerConnected", p);
        return p;
    }

    public static void RemoveRemotePlayer(PhotonPlayer remote)
    {
        PhotonNetwork.room.players.Remove(remote);
        foreach (var v in Object.FindObjectsOfType<PhotonView>())
            if (v.viewID / 1000 == remote.ID)
                Object.Destroy(v.gameObject);
        PhotonNetwork.SendMonoMessage("OnPhotonPlayerDisconnected", remote);
    }

    // The room's remote master loads a level; with automaticallySyncScene on, this client follows.
    public static void MasterLoadsLevel(int level)
    {
        if (PhotonNetwork.room != null && PhotonNetwork.automaticallySyncScene)
            UnityEngine.SceneManagement.SceneManager.LoadScene(level);
    }

    public static Room AddLobbyRoom(string name, int playerCount)
    {
        var r = new Room(name);
        for (int i = 0; i < playerCount; i++)
        {
            int id = PhotonNetwork.nextPlayerId++;
            r.players.Add(new PhotonPlayer(id, "Player" + id));
        }
        PhotonNetwork.rooms.Add(r);
        if (PhotonNetwork.insideLobby)
            PhotonNetwork.SendMonoMessage("OnReceivedRoomListUpdate");
        return r;
    }

    public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        return PhotonNetwork.Spawn(owner, prefabName, position, rotation, data);
    }
}
