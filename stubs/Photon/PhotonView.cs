// Stand-in for Photon PUN classic: PhotonView, whose RPCs run on this process's objects.
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public object[] instantiationData;

    public PhotonView photonView { get { return this; } }
    public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }
    public bool isMine
    {
        get { return PhotonNetwork.offlineMode || ownerId == PhotonNetwork.player.ID || ownerId == 0 && PhotonNetwork.isMasterClient; }
    }

    public void TransferOwnership(PhotonPlayer newOwner)
    {
        ownerId = newOwner.ID;
    }

    /// <summary>
    /// The target is ignored and nothing is buffered, so with AllBuffered, players who join later
    /// never get the call, as they would in PUN.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        Execute(methodName, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == PhotonNetwork.player)
            Execute(methodName, parameters);
    }

    void Execute(string methodName, object[] args)
    {
        bool found = false;
        var info = new PhotonMessageInfo();
        foreach (var b in GetComponents<MonoBehaviour>())
        {
            foreach (var m in PhotonNetwork.Methods(b.GetType(), methodName))
            {
                var ps = m.GetParameters();
                if (!m.IsDefined(typeof(PunRPC), true))
                    continue;
                object[] call = args;
                if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo))
                {
                    call = new object[ps.Length];
                    args.CopyTo(call, 0);
                    call[args.Length] = info;
                }
                else if (ps.Length != args.Length)
                    continue;
                found = true;
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, call, null);
            }
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute.");
    }
}
