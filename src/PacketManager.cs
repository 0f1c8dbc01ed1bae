using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// TCP packet layer under the lobby and room packet classes.
///
/// Wire format (the server uses the same, through PacketReader and PacketWriter):
/// one packet = a 4-byte big-endian length L, then L bytes: a 2-byte big-endian packet id, then
/// the fields. UInt8 = 1 byte; UInt16/Int16 = 2 bytes big-endian; UInt32/Int32 = 4 bytes
/// big-endian; String = a UInt16 big-endian byte count, then that many UTF-8 bytes. Fields carry
/// no tags, so both sides must read them in the order they were written.
///
/// Connect runs on a background thread, which then reads whole packets and queues them. Nothing
/// reaches the subclass until ProcessEvents, which the frame loop calls: it delivers OnConnected,
/// OnFailed and OnDisconnected and hands each packet to the reader mapped for its id. An id with
/// no reader is skipped.
/// </summary>
public abstract class PacketManager
{
    protected delegate void RecvCallback(int packet_id, PacketReader pr);

    protected Dictionary<int, RecvCallback> _Mapper = new Dictionary<int, RecvCallback>();

    private ConcurrentQueue<Action> _Events = new ConcurrentQueue<Action>();
    private TcpClient _Client;
    private Stream _Stream;
    private PacketWriter _Writer;

    public bool Connected { get; private set; }

    /// <summary>
    /// True once the last connect attempt has failed; cleared by the next Connect.
    /// </summary>
    public bool Failed { get; private set; }

    protected virtual void OnConnected() { }
    protected virtual void OnDisconnected() { }
    protected virtual void OnFailed() { }

    public void Connect(string host, int port)
    {
        if (_Client != null)
            return;

        Failed = false;
        TcpClient client = new TcpClient();
        _Client = client;
        Thread thread = new Thread(() => Run(client, host, port));
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// Closes the socket at once; OnDisconnected still comes through the next ProcessEvents, and
    /// anything the old socket had queued is dropped.
    /// </summary>
    public void Disconnect()
    {
        if (_Client == null)
            return;

        _Client.Close();
        _Client = null;
        _Stream = null;
        Connected = false;
        _Events.Enqueue(OnDisconnected);
    }

    public void ProcessEvents()
    {
        Action action;
        while (_Events.TryDequeue(out action))
        {
            action();
        }
    }

    protected PacketWriter BeginSend(int packetId)
    {
        _Writer = new PacketWriter(packetId);
        return _Writer;
    }

    /// <summary>
    /// Sends the packet opened by the last BeginSend. Without a connection the packet is dropped;
    /// a write error is left to the read thread, which reports the drop.
    /// </summary>
    protected void EndSend()
    {
        byte[] data = _Writer.ToArray();
        _Writer = null;
        if (_Stream == null)
            return;

        try
        {
            _Stream.Write(data, 0, data.Length);
        }
        catch (Exception) { }
    }

    // Background thread: connect, then queue each whole packet until the stream ends.
    private void Run(TcpClient client, string host, int port)
    {
        try
        {
            client.NoDelay = true;
            client.Connect(host, port);
        }
        catch (Exception)
        {
            Post(client, () => { _Client = null; Failed = true; OnFailed(); });
            return;
        }

        Stream stream = client.GetStream();
        Post(client, () => { _Stream = stream; Connected = true; OnConnected(); });
        try
        {
            PacketReader pr;
            while ((pr = PacketReader.ReadFrom(stream)) != null)
            {
                PacketReader packet = pr;
                Post(client, () => Dispatch(packet));
            }
        }
        catch (Exception) { }
        Post(client, () => { _Client = null; _Stream = null; Connected = false; OnDisconnected(); });
    }

    // Queues an event that runs only if its socket is still the current one.
    private void Post(TcpClient client, Action action)
    {
        _Events.Enqueue(() => { if (client == _Client) action(); });
    }

    private void Dispatch(PacketReader pr)
    {
        RecvCallback callback;
        if (_Mapper.TryGetValue(pr.PacketId, out callback))
        {
            callback(pr.PacketId, pr);
        }
    }
}
