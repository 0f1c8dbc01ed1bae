using System.IO;
using System.Text;

/// <summary>
/// Reads the fields of one received packet in order, in the wire format described in
/// PacketManager.cs. Every numeric read returns an int; reading past the end throws.
/// </summary>
public class PacketReader
{
    public int PacketId;

    private byte[] fields;
    private int position;

    public PacketReader(byte[] fields)
    {
        this.fields = fields;
    }

    /// <summary>
    /// Blocks until one whole packet has arrived and returns it with PacketId set. Returns null
    /// when the stream ends, also in the middle of a packet, or when the length is below 2.
    /// </summary>
    public static PacketReader ReadFrom(Stream stream)
    {
        byte[] header = ReadExactly(stream, 4);
        if (header == null)
            return null;

        int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
        byte[] body = length < 2 ? null : ReadExactly(stream, length);
        if (body == null)
            return null;

        byte[] packetFields = new byte[length - 2];
        System.Array.Copy(body, 2, packetFields, 0, packetFields.Length);
        PacketReader reader = new PacketReader(packetFields);
        reader.PacketId = (body[0] << 8) | body[1];
        return reader;
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0)
                return null;
            read += n;
        }
        return buffer;
    }

    public int ReadUInt8()
    {
        return fields[position++];
    }

    public int ReadUInt16()
    {
        int value = (fields[position] << 8) | fields[position + 1];
        position += 2;
        return value;
    }

    public int ReadInt16()
    {
        return (short)ReadUInt16();
    }

    /// <summary>
    /// Values above int.MaxValue come back negative.
    /// </summary>
    public int ReadUInt32()
    {
        return (ReadUInt16() << 16) | ReadUInt16();
    }

    public int ReadInt32()
    {
        return ReadUInt32();
    }

    public string ReadString()
    {
        int count = ReadUInt16();
        string value = Encoding.UTF8.GetString(fields, position, count);
        position += count;
        return value;
    }
}
