/*
 * Connects to the server, writes framed requests, and turns framed replies into typed messages for
 * registered listeners. Connect starts one background reader thread per link, and that thread only
 * splits the byte stream into frames and queues them. Update runs on the main thread: it decodes
 * each queued frame with the type registered by AddCmdListener and calls that command's listeners.
 * Send packs a frame with Pack and writes it under a lock. Close ends the link and drops any
 * queued frames; Reset also forgets all registrations.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// TCP link to the game server. Frame: int32 length of the rest, uint16 command, protobuf payload
/// (little-endian). A reader thread queues frames; Update decodes them on the main thread.
/// </summary>
public static class SocketProtobufManager
{
    private static TcpClient _client;
    private static NetworkStream _stream;
    /// <summary>
    /// Written by the reader thread when the link ends and read on the main thread, hence volatile.
    /// </summary>
    private static volatile bool _connected;
    private static readonly object _sendLock = new object();
    /// <summary>
    /// The only hand-off between the reader thread and the main thread.
    /// </summary>
    private static readonly ConcurrentQueue<KeyValuePair<ushort, byte[]>> _frames = new ConcurrentQueue<KeyValuePair<ushort, byte[]>>();
    private static readonly Dictionary<ushort, Type> _types = new Dictionary<ushort, Type>();
    private static readonly Dictionary<ushort, List<Action<object>>> _handlers = new Dictionary<ushort, List<Action<object>>>();

    public static bool connected
    {
        get { return _connected; }
    }

    public static bool Connect(string host, int port)
    {
        // Closing first keeps at most one link open: the old reader thread then sees _client
        // changed and leaves _connected alone.
        Close();
        try
        {
            var client = new TcpClient();
            client.NoDelay = true;
            client.Connect(host, port);
            _client = client;
            _stream = client.GetStream();
            _connected = true;
            // The thread gets this client, not the field, so it can tell later whether it still
            // owns the link.
            var thread = new Thread(() => ReadLoop(client));
            thread.IsBackground = true;
            thread.Start();
            Debug.Log("Socket connected " + host + ":" + port);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Socket connect " + host + ":" + port + " failed: " + e.Message);
            return false;
        }
    }

    public static void Close()
    {
        var client = _client;
        _client = null;
        _stream = null;
        _connected = false;
        if (client != null)
        {
            client.Close();
        }
        // Frames of the old link are dropped so that they cannot reach listeners after a
        // reconnect.
        KeyValuePair<ushort, byte[]> frame;
        while (_frames.TryDequeue(out frame))
        {
        }
    }

    /// <summary>
    /// Close and forget every listener (tests).
    /// </summary>
    public static void Reset()
    {
        Close();
        _types.Clear();
        _handlers.Clear();
    }

    public static void Send(ushort cmd, object msg)
    {
        var stream = _stream;
        if (stream == null)
        {
            Debug.LogWarning("Socket not connected, cmd 0x" + cmd.ToString("X4") + " dropped");
            return;
        }
        try
        {
            var bytes = Pack(cmd, msg);
            // Writes one whole frame per lock, so concurrent Send calls cannot interleave their
            // bytes.
            lock (_sendLock)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
        catch (Exception e)
        {
            // The stream stays open, and only the flag reports the failure.
            _connected = false;
            Debug.LogError("Socket send 0x" + cmd.ToString("X4") + " failed: " + e.Message);
        }
    }

    public static void AddCmdListener<T>(ushort cmd, Action<object> handler)
    {
        // There is one type per command: a later registration with another T replaces it for all
        // listeners of that command.
        _types[cmd] = typeof(T);
        List<Action<object>> list;
        if (!_handlers.TryGetValue(cmd, out list))
        {
            list = new List<Action<object>>();
            _handlers.Add(cmd, list);
        }
        list.Add(handler);
    }

    public static void RemoveCmdListener(ushort cmd, Action<object> handler)
    {
        List<Action<object>> list;
        if (_handlers.TryGetValue(cmd, out list))
        {
            // Removes one occurrence only. The type stays registered, and a command left with no
            // listeners is dropped in Update.
            list.Remove(handler);
        }
    }

    /// <summary>
    /// Main thread, once a frame: decodes the queued frames and calls their listeners in order.
    /// </summary>
    public static void Update()
    {
        KeyValuePair<ushort, byte[]> frame;
        while (_frames.TryDequeue(out frame))
        {
            Type type;
            List<Action<object>> list;
            if (!_types.TryGetValue(frame.Key, out type) || !_handlers.TryGetValue(frame.Key, out list) || list.Count == 0)
            {
                Debug.Log("Socket: no listener for cmd 0x" + frame.Key.ToString("X4") + ", dropped");
                continue;
            }
            object msg;
            try
            {
                // A payload that fails to decode is logged and skipped, and later frames still
                // run.
                msg = ProtoBuf.Serializer.NonGeneric.Deserialize(type, new MemoryStream(frame.Value));
            }
            catch (Exception e)
            {
                Debug.LogError("Socket: cannot decode cmd 0x" + frame.Key.ToString("X4") + " as " + type.Name + ": " + e.Message);
                continue;
            }
            // Iterates over a copy, so a handler may add or remove listeners during dispatch; a
            // listener removed by an earlier handler still gets this message.
            foreach (var handler in list.ToArray())
            {
                try
                {
                    // Each handler is guarded, so one exception does not stop the rest.
                    handler(msg);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }

    private static void ReadLoop(TcpClient client)
    {
        try
        {
            var stream = client.GetStream();
            ushort cmd;
            byte[] payload;
            while (ReadFrame(stream, out cmd, out payload))
            {
                _frames.Enqueue(new KeyValuePair<ushort, byte[]>(cmd, payload));
            }
        }
        catch (Exception)
        {
        }
        // Only the current link's thread marks the connection lost.
        if (_client == client)
        {
            _connected = false;
            Debug.Log("Socket closed by the server");
        }
    }

    // Frame helpers, shared with the server stand-in.
    public static byte[] Pack(ushort cmd, object msg)
    {
        var ms = new MemoryStream();
        ms.Write(new byte[6], 0, 6);
        if (msg != null)
        {
            ProtoBuf.Serializer.NonGeneric.Serialize(ms, msg);
        }
        var bytes = ms.ToArray();
        // Example: a 10-byte payload gives 16 bytes in all, so the length field is 12 (command
        // plus payload). A null message gives length 2.
        BinaryPrimitives.WriteInt32LittleEndian(bytes, bytes.Length - 4);
        BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(4), cmd);
        return bytes;
    }

    /// <summary>
    /// Reads one whole frame; false at the end of the stream.
    /// </summary>
    public static bool ReadFrame(Stream stream, out ushort cmd, out byte[] payload)
    {
        cmd = 0;
        payload = null;
        var head = new byte[4];
        if (!ReadFully(stream, head, 4))
        {
            return false;
        }
        int length = BinaryPrimitives.ReadInt32LittleEndian(head);
        // Below 2 there is no room for the command; above 16 MiB (16 << 20) the frame is refused,
        // and the exception ends the reader loop.
        if (length < 2 || length > (16 << 20))
        {
            throw new IOException("bad frame length " + length);
        }
        var body = new byte[length];
        if (!ReadFully(stream, body, length))
        {
            return false;
        }
        cmd = BinaryPrimitives.ReadUInt16LittleEndian(body);
        payload = new byte[length - 2];
        Buffer.BlockCopy(body, 2, payload, 0, payload.Length);
        return true;
    }

    private static bool ReadFully(Stream stream, byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            // Read may return fewer bytes than asked, so the method loops. A return of 0 means the
            // stream ended, and a partly read frame is dropped.
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }
}
