// Stand-in for Photon PUN classic: rooms, players, RPC attribute and targets, Photon's Hashtable.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; TryGetValue(key, out v); return v; }
            set { base[key] = value; }
        }
    }
}

public enum PhotonTargets { All, AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>
/// Carries no data, unlike PUN's, which holds the sender, the timestamp and the photonView.
/// </summary>
public struct PhotonMessageInfo
{
}

public class PhotonPlayer
{
    public readonly int ID;
    public string NickName;

    public PhotonPlayer(int id, string nickName)
    {
        ID = id;
        NickName = nickName;
    }
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public readonly ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public string Name { get; protected set; }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }
    public ExitGames.Client.Photon.Hashtable customProperties { get { return CustomProperties; } }
}

public class Room : RoomInfo
{
    internal Room(string name)
    {
        Name = name;
        IsOpen = IsVisible = true;
    }

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        foreach (var p in propertiesToSet)
        {
            if (p.Value == null)
                CustomProperties.Remove(p.Key);
            else
                CustomProperties[p.Key] = p.Value;
        }
        // Raised at once. In PUN it arrives after the server confirms the change.
        PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }
}
