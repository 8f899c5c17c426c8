// Stand-in for Photon PUN classic: PhotonNetwork against a plain server inside this process.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    internal static readonly List<Room> rooms = new List<Room>();
    internal static int nextPlayerId;
    static int lastViewId, disconnectedAt;
    static bool offline, online;

    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; }
    internal static bool insideLobby;

    static PhotonNetwork()
    {
        Reset();
        Host.Resetting += Reset;
        Host.Updating += Dispatch;
    }

    static void Reset()
    {
        rooms.Clear();
        room = null;
        player = new PhotonPlayer(1, "");
        nextPlayerId = 2;
        lastViewId = 0;
        disconnectedAt = -1;
        offline = online = insideLobby = automaticallySyncScene = false;
    }

    // PUN's message queue: OnDisconnectedFromPhoton arrives on a later frame, after a pending scene load.
    static void Dispatch()
    {
        if (disconnectedAt < 0 || Time.frameCount <= disconnectedAt || Engine.pending >= 0)
            return;
        disconnectedAt = -1;
        SendMonoMessage("OnDisconnectedFromPhoton");
    }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (offline && !value)
                room = null;
            offline = value;
        }
    }

    public static bool automaticallySyncScene { get; set; }
    public static bool connected { get { return offline || online; } }
    public static bool isMasterClient { get { return offline || room != null && room.players[0] == player; } }
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
    public static int ServerTimestamp { get { return (int)(Time.time * 1000) + 1; } }

    public static PhotonPlayer[] playerList
    {
        get { return room == null ? new[] { player } : room.players.ToArray(); }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected)
            return false;
        online = true;
        // Connecting, joining the lobby and their callbacks all happen inside this call. PUN
        // connects asynchronously and raises them on later frames.
        SendMonoMessage("OnConnectedToMaster");
        JoinLobby();
        return true;
    }

    public static void Disconnect()
    {
        if (!connected)
            return;
        if (room != null)
            rooms.Remove(room);
        room = null;
        offline = online = insideLobby = false;
        disconnectedAt = Engine.Frame;
    }

    static void JoinLobby()
    {
        insideLobby = true;
        SendMonoMessage("OnJoinedLobby");
        SendMonoMessage("OnReceivedRoomListUpdate");
    }

    public static RoomInfo[] GetRoomList()
    {
        return rooms.FindAll(r => r.IsVisible).ToArray();
    }

    public static bool CreateRoom(string roomName)
    {
        // A taken room name just returns false, with no callback. PUN reports it later through
        // OnPhotonCreateRoomFailed.
        if (!connected || room != null || !offline && rooms.Exists(r => r.Name == roomName))
            return false;
        var r2 = new Room(roomName);
        if (!offline)
            rooms.Add(r2);
        Enter(r2);
        SendMonoMessage("OnCreatedRoom");
        SendMonoMessage("OnJoinedRoom");
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        var r = rooms.Find(x => x.Name == roomName);
        if (!online || room != null || r == null || !r.IsOpen)
            return false;
        Enter(r);
        SendMonoMessage("OnJoinedRoom");
        return true;
    }

    static void Enter(Room r)
    {
        r.players.Add(player);
        room = r;
        insideLobby = false;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null)
            return false;
        // Drops the room even if other players are still in it. A Photon room lasts while it has
        // players.
        rooms.Remove(room);
        room = null;
        SendMonoMessage("OnLeftRoom");
        return true;
    }

    public static void LoadLevel(int levelNumber)
    {
        SceneManager.LoadScene(levelNumber);
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        // Works outside a room too. PUN logs an error and returns null unless it is in a room or
        // in offline mode.
        return Spawn(player, prefabName, position, rotation, data);
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
            return null;
        }
        var views = prefab.GetComponentsInChildren<PhotonView>(true);
        foreach (var v in views)
        {
            lastViewId = lastViewId % 999 + 1;
            Assign(v, owner.ID * 1000 + lastViewId, owner.ID, data);
        }
        var go = (GameObject)Object.Instantiate(prefab, position, rotation);
        foreach (var v in views)
            Assign(v, 0, 0, null);
        return go;
    }

    static void Assign(PhotonView v, int viewID, int ownerId, object[] data)
    {
        v.viewID = viewID;
        v.ownerId = ownerId;
        v.instantiationData = data;
    }

    public static void Destroy(PhotonView targetView)
    {
        // There is no ownership check. PUN refuses unless the view is this client's or this client
        // is master client.
        Object.Destroy(targetView.gameObject);
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        return id == player.ID ? player : room == null ? null : room.players.Find(p => p.ID == id);
    }

    internal static List<MethodInfo> Methods(Type type, string name)
    {
        var list = new List<MethodInfo>();
        for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (m.Name == name && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                    list.Add(m);
        return list;
    }

    internal static void SendMonoMessage(string methodName, params object[] args)
    {
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
        {
            foreach (var m in Methods(b.GetType(), methodName))
            {
                int n = m.GetParameters().Length;
                if (b && (n == 0 || n == args.Length))
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : args, null);
            }
        }
    }
}
