// Stand-in for the Photon PUN classic network library. The game server is not rebuilt: one client,
// in this process, that is always the master of the room it makes. Callbacks go by name to every
// active MonoBehaviour, a frame after the call, as PUN's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient }

public class PhotonPlayer
{
    public int ID;
    public string NickName;
    public bool IsLocal;
    public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.player == this; } }

    public PhotonPlayer(int id, string nickName, bool isLocal)
    {
        ID = id;
        NickName = nickName;
        IsLocal = isLocal;
    }

    public override string ToString() { return "#" + ID + " '" + NickName + "'"; }
}

public class Room
{
    public int MaxPlayers;
    public bool IsOpen = true;
    public bool IsVisible = true;
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class TypedLobby { }

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
}

public class PhotonStream
{
    readonly List<object> data;
    int read;
    public bool isWriting { get; private set; }

    public PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        data = incoming == null ? new List<object>() : new List<object>(incoming);
    }

    public void SendNext(object obj) { data.Add(obj); }
    public object ReceiveNext() { return data[read++]; }
    public object[] ToArray() { return data.ToArray(); }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    static int lastId = 900;
    public int viewID;
    /// <summary>0 for a scene object, which the master client controls.</summary>
    public int ownerId;

    public bool isMine
    {
        get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; }
    }

    public void RequestOwnership() { ownerId = PhotonNetwork.player.ID; }

    internal static int NextId() { return ++lastId; }

    public static PhotonView Find(int viewID)
    {
        foreach (UnityEngine.MonoBehaviour m in Engine.ActiveBehaviours())
            if (m is PhotonView v && v.viewID == viewID) return v;
        return null;
    }

    /// <summary>All and MasterClient run here at once (this client is the master); Others reaches nobody.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others) return;
        Engine.SendAll(gameObject, methodName, parameters ?? new object[0]);
    }

    /// <summary>Writes each observed script's state into one stream, as PUN does before sending.</summary>
    public object[] Serialize()
    {
        PhotonStream stream = new PhotonStream(true, null);
        Engine.SendAll(gameObject, "OnPhotonSerializeView", stream, new PhotonMessageInfo { sender = PhotonNetwork.player });
        return stream.ToArray();
    }

    /// <summary>Reads a stream that another client's copy of this view wrote.</summary>
    public void Deserialize(object[] data, PhotonPlayer sender)
    {
        Engine.SendAll(gameObject, "OnPhotonSerializeView", new PhotonStream(false, data), new PhotonMessageInfo { sender = sender });
    }
}

public static class PhotonExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

public static class PhotonNetwork
{
    static readonly List<PhotonPlayer> others = new List<PhotonPlayer>();
    static readonly List<Action> callbacks = new List<Action>();
    static Room lastRoom;
    static bool hooked;

    public static bool connected { get; private set; }
    static bool connecting;
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1, string.Empty, true);
    public static Room room { get; private set; }
    public static PhotonPlayer[] otherPlayers { get { return others.ToArray(); } }
    public static bool isMasterClient { get { return player.isMasterClient; } }
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }

    /// <summary>Stand-in only: a new process, with no connection.</summary>
    public static void ResetStandIn()
    {
        connected = connecting = false;
        room = lastRoom = null;
        others.Clear();
        callbacks.Clear();
        player = new PhotonPlayer(-1, string.Empty, true);
        if (!hooked) { hooked = true; Engine.FrameStart += RunCallbacks; }
    }

    static void Later(string callback, params object[] args)
    {
        callbacks.Add(() => Engine.Broadcast(callback, args));
    }

    static void RunCallbacks()
    {
        Action[] due = callbacks.ToArray();
        callbacks.Clear();
        foreach (Action a in due) a();
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        // gameVersion is ignored here. In PUN it keeps clients of different versions apart.
        if (connected || connecting) return false;
        connecting = true;
        callbacks.Add(() => { connecting = false; connected = true; });
        Later("OnConnectedToMaster");
        return true;
    }

    /// <summary>No other room exists here, so the join fails.</summary>
    public static bool JoinRandomRoom()
    {
        if (!connected || room != null) return false;
        Later("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || room != null) return false;
        // roomName and typedLobby are ignored, and the room keeps no name. In PUN a null name
        // makes the server assign one.
        Join(new Room { MaxPlayers = roomOptions == null ? 0 : roomOptions.MaxPlayers });
        Later("OnCreatedRoom");
        Later("OnJoinedRoom");
        return true;
    }

    static void Join(Room r)
    {
        room = lastRoom = r;
        player = new PhotonPlayer(1, player.NickName, true);
    }

    public static bool LeaveRoom()
    {
        if (room == null) return false;
        // Clearing lastRoom here means a voluntary leave can't be undone by ReconnectAndRejoin.
        // Disconnect keeps it.
        room = null;
        lastRoom = null;
        others.Clear();
        Later("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        if (!connected) return;
        connected = false;
        room = null;
        others.Clear();
        Later("OnDisconnectedFromPhoton");
    }

    /// <summary>Acts only when disconnected: back into the room that was left by the loss.</summary>
    public static bool ReconnectAndRejoin()
    {
        if (connected || lastRoom == null) return false;
        connected = true;
        Join(lastRoom);
        Later("OnJoinedRoom");
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        // group is ignored here. In PUN it sets the interest group the object's messages go to.
        return Spawn(prefabName, position, rotation, player.ID);
    }

    /// <summary>Master client only: the object belongs to the room, not to a player.</summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!isMasterClient) return null;
        // data is dropped here. In PUN it becomes the instantiation data on each copy's
        // PhotonView.
        return Spawn(prefabName, position, rotation, 0);
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        GameObject go = Engine.Instantiate(prefab, position, rotation, copy =>
        {
            PhotonView v = copy.GetComponent<PhotonView>();
            if (v == null) return;
            v.viewID = PhotonView.NextId();
            v.ownerId = owner;
        });
        PhotonView view = go.GetComponent<PhotonView>();
        Engine.SendAll(go, "OnPhotonInstantiate", new PhotonMessageInfo { sender = player });
        return go;
    }

    /// <summary>Stand-in only: what another client's Instantiate makes here.</summary>
    public static GameObject InstantiateAsOther(string prefabName, Vector3 position, PhotonPlayer other)
    {
        return Spawn(prefabName, position, Quaternion.identity, other.ID);
    }

    /// <summary>Stand-in only: another client joins or leaves the room.</summary>
    public static PhotonPlayer OtherJoins(string nickName)
    {
        // IDs come from the current count, so after OtherLeaves a new player can get a used ID.
        // PUN never reuses an actor number within a room.
        PhotonPlayer p = new PhotonPlayer(others.Count + 2, nickName, false);
        others.Add(p);
        Later("OnPhotonPlayerConnected", p);
        return p;
    }

    public static void OtherLeaves(PhotonPlayer p)
    {
        if (others.Remove(p)) Later("OnPhotonPlayerDisconnected", p);
    }
}
