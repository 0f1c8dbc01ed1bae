using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class HostTests
{
    readonly ITestOutputHelper log;
    public HostTests(ITestOutputHelper log) { this.log = log; }

    // The host program: started with the launch arguments of L6, as the editor's command line gives them.
    static Play StartHost(string account, string name)
    {
        Play play = new Play();
        GameManager.Instance.runMode = GameManager.RunModeType.COMMANDLINE;
        GameManager.Instance.commandline = new[] { "Game", "-configMode", "command", "-loginType", "vj", "-login", account, "-player_name", name };
        return play;
    }

    // A viewer of the room as a raw client of the server stand-in: signs in to the room and sends its requests.
    sealed class Viewer : System.IDisposable
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        public readonly List<int> Received = new List<int>();

        public Viewer(Play play, string account, string name, int roomId)
        {
            client = new TcpClient("127.0.0.1", play.Server.RoomPort);
            stream = client.GetStream();
            PacketWriter w = new PacketWriter(30001);
            w.WriteString(account); w.WriteUInt8(1); w.WriteString(name); w.WriteUInt8(1); w.WriteString(""); w.WriteString("-"); w.WriteUInt8(1); w.WriteUInt16(roomId);
            Send(w);
            new Thread(() => { PacketReader pr; while ((pr = Read()) != null) lock (Received) Received.Add(pr.PacketId); }) { IsBackground = true }.Start();
        }

        PacketReader Read()
        {
            try { return PacketReader.ReadFrom(stream); } catch (System.Exception) { return null; }
        }

        public void Send(PacketWriter w)
        {
            byte[] bytes = w.ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose() { client.Close(); }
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

    static string Buttons(VJGameplayManager h)
    {
        return "open " + h.openRoom_btn.activeSelf + " close " + h.closeRoom_btn.activeSelf + " start " + h.startGame_btn.activeSelf + " stop " + h.stopGame_btn.activeSelf
            + " content " + h.start_content.activeSelf + " oq " + h.openQueue_btn.activeSelf + " cq " + h.closeQueue_btn.activeSelf + " auto " + h.autoSummary_btn.activeSelf + " manual " + h.manualSummary_btn.activeSelf;
    }

    static PacketWriter Gift(int item, int qty)
    {
        PacketWriter w = new PacketWriter(30015);
        w.WriteUInt16(item);
        w.WriteUInt8(qty);
        return w;
    }

    [Fact]
    public void Scratch()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        {
            log.WriteLine(play.WaitFor("VJGameplayManager/current_chip_txt"));
            VJGameplayManager h = Object.FindObjectOfType<VJGameplayManager>();
            using (Viewer v = new Viewer(play, "guest-1002", "Malee", 901))
            {
                v.Send(new PacketWriter(45000));
                v.Send(Gift(30, 2));
                play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 1", "wait 1");
                log.WriteLine("choice " + Until(() => h.uiChoice.activeSelf));
                log.WriteLine(play.Run("show"));
                log.WriteLine(play.Run("tap VJGameplayManager.OnClickedDraw", "wait 1", "show"));
                log.WriteLine("summary " + Until(() => h.uiVJSummary.activeSelf) + " " + h.PhaseTable);
                log.WriteLine(play.Run("wait 3", "show"));
                log.WriteLine(play.Run("tap VJGameplayManager.OnClickVJSummary", "wait 3", "show"));
                play.Run("tap VJGameplayManager.OnClickAutoSummary 1", "wait 1");
                log.WriteLine("next round " + Until(() => h.PhaseTable == StateGameType.WAIT_PLAYER_CALL_CARD) + " " + h.PhaseTable);
                log.WriteLine("auto summary " + Until(() => h.PhaseTable == StateGameType.END) + " " + h.PhaseTable);
                log.WriteLine(play.Run("wait 3", "show"));
                play.Run("tap UMenuVJHistoryPanel.OnClickedTopDonatePage", "wait 21");
                log.WriteLine(play.Run("show"));
                lock (v.Received) log.WriteLine(string.Join(",", v.Received));
            }
        }
    }
}
