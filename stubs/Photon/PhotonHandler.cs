// Stand-in for the Photon client's message pump: a hidden DontDestroyOnLoad object whose Update delivers
// the server's answers (callbacks by name, relayed RPCs) one frame after the request, and which (with its
// LateUpdate) runs the OnPhotonSerializeView passes of observed views while another player is in the room.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

internal class PhotonHandler : UnityEngine.MonoBehaviour
{
    internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    static PhotonHandler instance;
    static readonly List<KeyValuePair<float, Action>> queue = new List<KeyValuePair<float, Action>>();
    static int serializeFrames;

    // Work is stamped with the clock of the frame it was queued in (or the last frame, between frames);
    // the first Update of a later frame delivers it.
    internal static void Later(Action a)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("PhotonHandler");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PhotonHandler>();
        }
        queue.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup, a));
    }

    internal static void Clear(bool forgetHandler = false)
    {
        if (forgetHandler) instance = null;
        queue.Clear();
        serializeFrames = 0;
    }

    void Update()
    {
        if (this != instance) { Destroy(gameObject); return; }
        int n = 0;
        while (n < queue.Count && queue[n].Key < Time.realtimeSinceStartup) n++;
        List<KeyValuePair<float, Action>> due = queue.GetRange(0, n);
        queue.RemoveRange(0, n);
        foreach (KeyValuePair<float, Action> d in due) d.Value();
        Serialize(true);
        Serialize(false);
    }

    void LateUpdate()
    {
        if (this == instance) Serialize(false);
    }

    // Own views write their state at the send rate (sent to the others). The idle opponent's client
    // mirrors this one, so each remote view reads back the state its copy here has, before the scripts'
    // Update (after their Start) and again at the end of the frame: remote copies keep what happened to
    // them here and never chase a stale position.
    static void Serialize(bool own)
    {
        Room r = PhotonNetwork.room;
        if (PhotonNetwork.offlineMode || r == null || r.playerCount < 2) return;
        if (own && ++serializeFrames < 60 / Mathf.Max(1, PhotonNetwork.sendRateOnSerialize)) return;
        if (own) serializeFrames = 0;
        foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
        {
            if (v.isMine != own) continue;
            UnityEngine.MonoBehaviour mb = v.observed as UnityEngine.MonoBehaviour;
            MethodInfo m = mb == null ? null : Find(mb.GetType(), "OnPhotonSerializeView", 2);
            if (m == null) continue;
            PhotonMessageInfo info = new PhotonMessageInfo(v.owner ?? PhotonNetwork.player, v);
            PhotonStream written = new PhotonStream(true, null);
            Call(m, mb, new object[] { written, info });
            if (!own) Call(m, mb, new object[] { new PhotonStream(false, written.ToArray()), info });
        }
    }

    // A PUN callback on every script of the active objects, public or private, with or without its parameter.
    internal static void Send(string method, object arg = null)
    {
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            if (mb == null || !mb.gameObject.activeInHierarchy) continue;
            MethodInfo m = arg != null ? Find(mb.GetType(), method, 1) : null;
            if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) { Call(m, mb, new[] { arg }); continue; }
            m = Find(mb.GetType(), method, 0);
            if (m != null) Call(m, mb, new object[0]);
        }
    }

    internal static MethodInfo Find(Type t, string name, int parameters)
    {
        for (; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(Flags))
                if (m.Name == name && m.GetParameters().Length == parameters) return m;
        return null;
    }

    internal static void Call(MethodInfo m, object target, object[] args)
    {
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e)
        {
            Exception x = e.InnerException;
            MethodBase at = new StackTrace(x, false).GetFrame(0)?.GetMethod();
            Debug.LogError(x.GetType().Name + ": " + x.Message + (at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")"));
        }
    }
}
