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

    [Fact]
    public void Scratch()
    {
        using (Play play = StartHost("vj-new", "NewHost"))
        {
            log.WriteLine(play.Run("wait 8", "show"));
            UICreateVJRoom form = Object.FindObjectOfType<UICreateVJRoom>();
            log.WriteLine(form.content.activeSelf + " " + form.createRoom_minBet_ddwn.options.Count + " " + form.createRoom_minBet_ddwn.captionText.text);
            log.WriteLine(play.Run("tap UICreateVJRoom.OnClieckedCreateRoom", "wait 3", "show"));
            log.WriteLine(form.content.activeSelf + " " + form.wallPanel.activeSelf);
        }
    }
}
