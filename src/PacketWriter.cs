using System.Collections.Generic;
using System.Text;

/// <summary>
/// Builds one packet in the wire format described in PacketManager.cs. Every field is written
/// big-endian; the id goes in front when ToArray frames the packet.
/// </summary>
public class PacketWriter
{
    private int packetId;
    private List<byte> fields = new List<byte>();

    public PacketWriter(int packetId)
    {
        this.packetId = packetId;
    }

    public void WriteUInt8(int value)
    {
        fields.Add((byte)value);
    }

    public void WriteUInt16(int value)
    {
        fields.Add((byte)(value >> 8));
        fields.Add((byte)value);
    }

    public void WriteUInt32(int value)
    {
        WriteUInt16(value >> 16);
        WriteUInt16(value);
    }

    public void WriteInt32(int value)
    {
        WriteUInt32(value);
    }

    /// <summary>
    /// A null string is written as an empty one.
    /// </summary>
    public void WriteString(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        WriteUInt16(bytes.Length);
        fields.AddRange(bytes);
    }

    /// <summary>
    /// The whole framed packet: length, id, fields.
    /// </summary>
    public byte[] ToArray()
    {
        int length = 2 + fields.Count;
        List<byte> packet = new List<byte>(4 + length);
        packet.Add((byte)(length >> 24));
        packet.Add((byte)(length >> 16));
        packet.Add((byte)(length >> 8));
        packet.Add((byte)length);
        packet.Add((byte)(packetId >> 8));
        packet.Add((byte)packetId);
        packet.AddRange(fields);
        return packet.ToArray();
    }
}
