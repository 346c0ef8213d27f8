// Stand-in for the Photon client's PhotonView and Photon.MonoBehaviour (RPCs run in this process).
using System.Reflection;
using System.Text;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public Component observed;

    public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }

    // Offline every view is mine; online a view is its owner's, and a view without a present owner
    // (scene views have owner 0) belongs to the master client.
    public bool isMine
    {
        get
        {
            if (PhotonNetwork.offlineMode) return true;
            if (ownerId != 0 && ownerId == PhotonNetwork.player.ID) return true;
            return owner == null && PhotonNetwork.isMasterClient;
        }
    }

    public void TransferOwnership(PhotonPlayer newOwner) { TransferOwnership(newOwner.ID); }

    public void TransferOwnership(int newOwnerId) { ownerId = newOwnerId; }

    // Targets that include this client run here: All and AllBuffered at once, the ViaServer ones when the
    // server echoes them (next frame), MasterClient only on the master. Others go to the remote players.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        object[] args = parameters ?? new object[0];
        if (!PhotonNetwork.offlineMode && !PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPC \"" + methodName + "\" was not sent: the client is not in a room.");
            return;
        }
        PhotonView view = this;
        switch (target)
        {
            case PhotonTargets.All:
            case PhotonTargets.AllBuffered:
                ExecuteRpc(methodName, args);
                break;
            case PhotonTargets.MasterClient:
                if (PhotonNetwork.isMasterClient) ExecuteRpc(methodName, args);
                break;
            case PhotonTargets.AllViaServer:
            case PhotonTargets.AllBufferedViaServer:
                if (PhotonNetwork.offlineMode) ExecuteRpc(methodName, args);
                else PhotonHandler.Later(() => { if (view != null) view.ExecuteRpc(methodName, args); });
                break;
        }
    }

    internal void ExecuteRpc(string methodName, object[] args)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (System.Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(PhotonHandler.Flags))
                {
                    if (m.Name != methodName || !IsRpc(m)) continue;
                    object[] call = Arguments(m.GetParameters(), args);
                    if (call == null) continue;
                    found = true;
                    PhotonHandler.Call(m, mb, call);
                }
            }
        }
        if (!found)
        {
            StringBuilder s = new StringBuilder();
            foreach (object a in args) s.Append(s.Length > 0 ? ", " : "").Append(a == null ? "null" : a.GetType().Name);
            Debug.LogError("PhotonView " + viewID + " on " + name + " has no [RPC] method \"" + methodName + "\" taking (" + s + ").");
        }
    }

    static bool IsRpc(MethodInfo m)
    {
        foreach (object a in m.GetCustomAttributes(false))
        {
            string n = a.GetType().Name;
            if (n == "RPC" || n == "PunRPC" || n == "RPCAttribute" || n == "PunRPCAttribute") return true;
        }
        return false;
    }

    // The arguments as the method takes them (a trailing PhotonMessageInfo filled in), or null if they don't fit.
    object[] Arguments(ParameterInfo[] ps, object[] args)
    {
        object[] call = args;
        if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo))
        {
            call = new object[ps.Length];
            args.CopyTo(call, 0);
            call[args.Length] = new PhotonMessageInfo(PhotonNetwork.player, this);
        }
        else if (ps.Length != args.Length) return null;
        for (int i = 0; i < args.Length; i++)
        {
            System.Type pt = ps[i].ParameterType;
            if (args[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[i])) return null;
        }
        return call;
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}
