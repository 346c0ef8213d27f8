// An online match through the network stand-in, from the online level choice to a running match and back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    // Notes the PUN callbacks the server stand-in raises, in order, as any script in the scene gets them.
    class Probe : MonoBehaviour
    {
        public readonly List<string> got = new List<string>();
        void OnJoinedLobby() { got.Add("OnJoinedLobby"); }
        void OnPhotonRandomJoinFailed() { got.Add("OnPhotonRandomJoinFailed"); }
        void OnCreatedRoom() { got.Add("OnCreatedRoom"); }
        void OnJoinedRoom() { got.Add("OnJoinedRoom"); }
        void OnPhotonPlayerConnected(PhotonPlayer p) { got.Add("OnPhotonPlayerConnected " + p.ID); }
    }

    static string Text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineHost.Frame();
        }
    }

    [Fact]
    public void An_online_stage_connects_waits_for_the_opponent_counts_down_spawns_both_players_and_EndGame_disconnects()
    {
        using Play p = new Play();
        p.Do("wait 1", "press Space", "wait 0.1", "press Escape", "wait 0.1", "press Escape", "wait 0.4", "click Canvas/ButtonOnline", "wait 1.4");
        Assert.Contains("[scene] chooseLevelOnline", p.Output);
        Assert.True(PhotonNetwork.offlineMode);
        NetworkManager nm = GameObject.Find("NetworkManager(Clone)").GetComponent<NetworkManager>();

        // The stage button: offline mode goes off as the stage loads, and NetworkManager connects.
        p.Do("click Canvas/ButtonOnline1", "wait 0.9");
        for (int i = 0; i < 30 && !p.Output.Contains("[scene] main"); i++)
        {
            EngineHost.Frame();
        }
        Assert.Contains("[scene] main", p.Output);
        Assert.False(PhotonNetwork.offlineMode);
        Assert.False(PhotonNetwork.connected);
        Probe probe = new GameObject("Probe").AddComponent<Probe>();

        // In the lobby it asks for a random room, none is open, so it creates one and is its master.
        Frames(1);
        Assert.Equal("Please wait...", Text("Canvas/BeginCount"));
        Assert.Equal(new[] { "OnJoinedLobby" }, probe.got);
        Assert.False(nm.Connected);
        Frames(3);
        Assert.Equal(new[] { "OnJoinedLobby", "OnPhotonRandomJoinFailed", "OnCreatedRoom", "OnJoinedRoom" }, probe.got);
        Assert.True(nm.Connected);
        Assert.True(PhotonNetwork.inRoom && PhotonNetwork.isMasterClient);
        Assert.Equal(1, PhotonNetwork.room.playerCount);
        Assert.True(PhotonNetwork.room.open && PhotonNetwork.room.visible);
        Assert.Equal("Waiting for opponent...", Text("Canvas/BeginCount"));
        p.Do("wait 2");
        Assert.Equal("Waiting for opponent...", Text("Canvas/BeginCount"));
        Assert.Null(GameObject.Find("Player1"));

        // The opponent joins; the master starts the countdown by RPC (via the server: a frame later) and closes the room.
        p.Do("opponent");
        Frames(1);
        Assert.Equal("OnPhotonPlayerConnected 2", probe.got.Last());
        Assert.True(PhotonNetwork.room.open);
        Frames(1);
        Assert.False(PhotonNetwork.room.open || PhotonNetwork.room.visible);
        Frames(1);
        Assert.Equal("3", Text("Canvas/BeginCount"));
        Assert.Equal(2, PhotonNetwork.room.playerCount);
        p.Do("wait 1");
        Assert.Equal("2", Text("Canvas/BeginCount"));
        p.Do("wait 1");
        Assert.Equal("1", Text("Canvas/BeginCount"));
        Assert.Null(GameObject.Find("Player1"));

        // At zero the master spawns both players from Resources and hands Player2 to the opponent.
        p.Do("wait 1");
        Assert.Equal("FIGHT!", Text("Canvas/BeginCount"));
        GameObject p1 = GameObject.Find("Player1"), p2 = GameObject.Find("Player2");
        Assert.NotNull(p1);
        Assert.NotNull(p2);
        Assert.Null(GameObject.Find("Player1(Clone)") ?? GameObject.Find("Player2(Clone)"));
        Assert.Equal(1, p1.GetPhotonView().ownerId);
        Assert.Equal(2, p2.GetPhotonView().ownerId);
        Assert.True(p1.GetPhotonView().isMine);
        Assert.False(p2.GetPhotonView().isMine);
        Assert.True(p1.GetComponent<PlayerMovement>().enabled);
        Assert.Equal(new Vector3(8.5f, -2.3f, 0), p1.transform.position);
        Assert.Equal(new Vector3(-8.5f, -2.3f, 0), p2.transform.position);

        // Then the countdown goes and the match timer runs through its RPC.
        p.Do("wait 1");
        Assert.Null(GameObject.Find("Canvas/BeginCount"));
        p.Do("wait 2.05");
        Assert.Equal("88", Text("Canvas/Timer"));

        // Player1 (the arrows and Enter on this client) walks to the opponent and punches it out of the arena: it
        // dies, Player1 scores and the opponent's copy is back at its start a second later.
        p.Do("hold LeftArrow 2.25", "wait 0.2");
        Assert.InRange(p1.transform.position.x, -7.6f, -6.8f);
        Assert.Equal(new Vector3(-8.5f, -2.3f, 0), p2.transform.position);
        p.Do("press KeypadEnter", "wait 0.3");
        Assert.True(p2.transform.position.x < -9);
        p.Do("wait 2");
        Assert.Equal(3, scrScore.Player1Score);
        Assert.Equal("3", Text("Canvas/P1ScoreCtrl"));
        Assert.Equal(new Vector3(-8.5f, -2.3f, 0), p2.transform.position);

        // A trap touching the opponent (as Hazard does): the death goes out by RPC and runs a frame later.
        PlayerMovement m2 = p2.GetComponent<PlayerMovement>();
        Assert.False(m2.Immunity || m2.dead);
        m2.send = true;
        m2.die("trap_dart");
        m2.SetImmunityTimer();
        Assert.False(m2.dead);
        Assert.Equal(3, scrScore.Player1Score);
        Frames(1);
        Assert.True(m2.dead);
        Assert.Equal(6, scrScore.Player1Score);
        p.Do("wait 1.5");
        Assert.False(m2.dead);
        Assert.True(m2.Immunity);

        // Player1 walks back and punches the switch: it moves (by RPC) and scores a point.
        Vector3 at = GameObject.Find("Switch").transform.position;
        p.Do("hold RightArrow 1.65", "wait 0.2", "press KeypadEnter", "wait 0.2");
        Assert.NotEqual(at, GameObject.Find("Switch").transform.position);
        Assert.Equal(7, scrScore.Player1Score);

        // At zero the results; no error on the way but the one of the results scene's menu script, which turns
        // offline mode on while still connected.
        string end = p.Do("wait 85");
        Assert.Contains("[scene] win", end);
        Assert.Equal(new[] { "[error] Can't start offline mode while connected." }, p.Output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[error]")));
        Assert.True(PhotonNetwork.inRoom);
        bool p1Won = scrScore.Player1Score > scrScore.Player2Score;
        Assert.Contains("active=" + p1Won, p.Do("show WinController/WinnerRed"));

        // The menu button: EndGame ends the game and disconnects; the next menu is offline again.
        p.Do("click Canvas/ButtonMenu");
        Assert.False(nm.Connected);
        Assert.False(PhotonNetwork.connected || PhotonNetwork.inRoom);
        Assert.Equal(0, scrScore.Player1Score + scrScore.Player2Score);
        Assert.Contains("[scene] menuGreenLight", p.Do("wait 1.4"));
        Assert.True(PhotonNetwork.offlineMode);

        // An offline match afterwards: no connection, both players shown after the countdown.
        p.Do("click Canvas/ButtonPlay", "wait 1.4", "click Canvas/ButtonMain", "wait 1.1", "wait 3.5");
        Assert.True(PhotonNetwork.offlineMode);
        Assert.False(nm.Connected);
        Assert.NotNull(GameObject.Find("Player1"));
        Assert.NotNull(GameObject.Find("Player2"));
        Assert.DoesNotContain("[error]", p.Output.Substring(p.Output.IndexOf("[scene] menuGreenLight", p.Output.IndexOf("[scene] win"))));
    }

    [Fact]
    public void On_stage3_the_opponents_punch_on_the_switch_starts_a_trap_and_scores()
    {
        using Play p = new Play(2);
        p.Do("wait 1", "press Space", "wait 0.1", "press Escape", "wait 0.1", "press Escape", "wait 0.4", "click Canvas/ButtonOnline", "wait 1.4",
            "click Canvas/ButtonOnline3", "wait 1.2", "opponent", "wait 4.2");
        GameObject p2 = GameObject.Find("Player2"), sw = GameObject.Find("Switch");
        Vector3 at = sw.transform.position;
        Assert.False(p2.GetPhotonView().isMine);

        // The opponent's player, by the switch, punches: its copy here gets the punch the server relays.
        p2.transform.position = at;
        p2.SendMessage("PunchRPC");
        p.Do("wait 0.3");
        Assert.Equal(1, Arena.Slots().Count(s => s));
        Assert.NotEqual(at, sw.transform.position);
        Assert.Equal(1, scrScore.Player2Score);
    }
}
