using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Viewer and player-challenge jobs (issue 14): a new guest watches host room 901 from the lobby (B9).
public class ViewerTests
{
    readonly ITestOutputHelper log;
    public ViewerTests(ITestOutputHelper log) { this.log = log; }

    // Another client of host room 901, raw through the server stand-in with the game's own PacketWriter/PacketReader:
    // the host (vj-lina takes seat 0; it passes on its turns and asks for the summary when the room waits for it),
    // or a second viewer.
    sealed class Client : System.IDisposable
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        public readonly List<int> Received = new List<int>();

        public Client(Play play, string account, string name)
        {
            client = new TcpClient("127.0.0.1", play.Server.RoomPort);
            stream = client.GetStream();
            PacketWriter w = new PacketWriter(30001);
            w.WriteString(account); w.WriteUInt8(1); w.WriteString(name); w.WriteUInt8(1); w.WriteString(""); w.WriteString("-"); w.WriteUInt8(1); w.WriteUInt16(901);
            Send(w);
            new Thread(() =>
            {
                PacketReader pr;
                while ((pr = Read()) != null)
                {
                    lock (Received) Received.Add(pr.PacketId);
                    if (account == "vj-lina" && pr.PacketId == 40022 && pr.ReadUInt8() == 0)
                        Send(Packet(30014, 0));
                    if (account == "vj-lina" && pr.PacketId == 40033)
                        Send(new PacketWriter(45013));
                }
            }) { IsBackground = true }.Start();
        }

        PacketReader Read()
        {
            try { return PacketReader.ReadFrom(stream); } catch (System.Exception) { return null; }
        }

        public void Send(PacketWriter w)
        {
            byte[] bytes = w.ToArray();
            lock (stream) stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose() { client.Close(); }
    }

    static PacketWriter Packet(int id, params int[] bytes)
    {
        PacketWriter w = new PacketWriter(id);
        foreach (int b in bytes)
            w.WriteUInt8(b);
        return w;
    }

    // The program from its start: the host is in its room, a new guest logs in and taps the room in the host-room list.
    static Play Watch(out Client host)
    {
        Play play = new Play();
        host = new Client(play, "vj-lina", "VJ Lina");
        play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1",
            "tap UI_CreateCharacter.UI_CreateConfirmButton_Click");
        play.WaitFor("LobbyManager/playerName_txt");
        play.Run("tap UI_Lobby.UI_VJLobbyTypeButton_Click", "wait 1", "tap UI_VJLobby_Item.OnClick");
        play.WaitFor("สถานะ : TimeChanged");
        return play;
    }

    // Steps frames until the condition holds, for at most the given seconds of real time (the server's countdowns run in real time).
    static bool Until(System.Func<bool> condition, float seconds = 20f)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
                return false;
            GameConsole.Wait(0.1f);
            Thread.Sleep(10);
        }
        return true;
    }

    [Fact]
    public void Scratch()
    {
        Client host;
        using (Play play = Watch(out host))
        using (host)
        {
            PlayerChallengeVJManager pc = Object.FindObjectOfType<PlayerChallengeVJManager>();
            host.Send(Packet(45002, 1));
            play.Run("tap ViewerManager.OnClickedRequestQueue");
            Until(() => GameManager.Instance.inChallengeVJ);
            FENRARIXCoreManager.Instance.AddGameShowSummaryTotalEvent(g => { foreach (UserDataBO u in g.userDatas) log.WriteLine("   summary uid " + u.uid + " win " + u.isWin + " stack " + u.win_stack + " tax " + u.receive_chip_tax + " life " + u.life + " me " + GameManager.Instance.Me.uid); });
            int rounds = 0;
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            while (GameManager.Instance.inChallengeVJ && rounds < 40)
            {
                if (!Until(() => pc.uiBet.activeSelf || !GameManager.Instance.inChallengeVJ, 10)) { log.WriteLine("no bet"); break; }
                if (!GameManager.Instance.inChallengeVJ) break;
                play.Run("tap PlayerChallengeVJManager.OnClickDefualtBet");
                rounds++;
                Until(() => pc.uiChoice.activeSelf, 5);
                play.Run("tap PlayerChallengeVJManager.OnClickPass");
                Until(() => pc.viewerGameResultPopup.mainContent.activeSelf, 5);
                log.WriteLine(rounds + ": " + string.Join(" | ", play.Run("show").Split('\n')).Length);
                string sc = play.Run("show");
                foreach (string l in sc.Split('\n')) if (l.Contains("mainContent") || l.Contains("lifePoint") || l.Contains("winCombo")) log.WriteLine("  " + l);
            }
            log.WriteLine("rounds " + rounds + " in " + watch.Elapsed.TotalSeconds + " s, challenge " + GameManager.Instance.inChallengeVJ);
            log.WriteLine(play.Run("wait 6", "show"));
        }
    }
}
