using System.Buffers.Binary;
using System.Text;

namespace Britetia.Messages;

/// <summary>In = server to client, Out = client to server.</summary>
public enum Direction { In, Out }

/// <summary>A message header as G-Earth's message list names it.</summary>
public sealed record Header(Direction Direction, short Value, string Name);

/// <summary>
/// A game packet: header and body, read and written in the game's primitives (big-endian; strings
/// are a uint16 byte count and UTF-8). Reads advance <see cref="Position"/>; writes append.
/// </summary>
public sealed class Packet
{
    private readonly List<byte> _body;

    public Packet(Header header, IEnumerable<byte>? body = null)
    {
        Header = header;
        _body = body is null ? [] : [.. body];
    }

    public Packet(Header header, params object[] values) : this(header) => Write(values);

    public Header Header { get; }
    public int Position { get; set; }
    public int Length => _body.Count;
    public bool CanRead => Position < _body.Count;
    public byte[] Body => [.. _body];

    private ReadOnlySpan<byte> Take(int n)
    {
        if (Position + n > _body.Count)
            throw new EndOfStreamException($"{Header.Name}: read past the end of the packet.");
        var span = _body.GetRange(Position, n).ToArray();
        Position += n;
        return span;
    }

    public int ReadInt() => BinaryPrimitives.ReadInt32BigEndian(Take(4));
    public short ReadShort() => BinaryPrimitives.ReadInt16BigEndian(Take(2));
    public long ReadLong() => BinaryPrimitives.ReadInt64BigEndian(Take(8));
    public byte ReadByte() => Take(1)[0];
    public bool ReadBool() => ReadByte() != 0;
    public string ReadString() => Encoding.UTF8.GetString(Take((ushort)ReadShort()));

    public Packet WriteInt(int value) => Append(BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(value)));
    public Packet WriteShort(short value) => Append(BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(value)));
    public Packet WriteLong(long value) => Append(BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(value)));
    public Packet WriteByte(byte value) => Append([value]);
    public Packet WriteBool(bool value) => Append([(byte)(value ? 1 : 0)]);

    public Packet WriteString(string value)
    {
        var bytes = Encoding.UTF8.GetBytes(value);
        WriteShort((short)bytes.Length);
        return Append(bytes);
    }

    /// <summary>Appends each value by its type: int, short, long, byte, bool or string.</summary>
    public Packet Write(params object[] values)
    {
        foreach (var value in values)
        {
            _ = value switch
            {
                int i => WriteInt(i),
                short s => WriteShort(s),
                long l => WriteLong(l),
                byte b => WriteByte(b),
                bool b => WriteBool(b),
                string s => WriteString(s),
                Enum e => WriteInt(Convert.ToInt32(e)),
                _ => throw new ArgumentException($"Cannot write a {value?.GetType().Name ?? "null"}.")
            };
        }
        return this;
    }

    /// <summary>Replaces the string at <see cref="Position"/> with another, and moves past it.</summary>
    public Packet ReplaceString(string value)
    {
        int start = Position;
        ReadString();
        _body.RemoveRange(start, Position - start);
        var bytes = Encoding.UTF8.GetBytes(value);
        byte[] len = [(byte)(bytes.Length >> 8), (byte)bytes.Length];
        _body.InsertRange(start, [.. len, .. bytes]);
        Position = start + 2 + bytes.Length;
        return this;
    }

    /// <summary>Replaces the int at <see cref="Position"/>, and moves past it.</summary>
    public Packet ReplaceInt(int value)
    {
        var bytes = BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(value));
        for (int i = 0; i < 4; i++) _body[Position + i] = bytes[i];
        Position += 4;
        return this;
    }

    private Packet Append(byte[] bytes)
    {
        _body.AddRange(bytes);
        return this;
    }

    /// <summary>The raw game packet: int32 length, int16 header, body.</summary>
    public byte[] ToBytes()
    {
        var raw = new byte[6 + _body.Count];
        BinaryPrimitives.WriteInt32BigEndian(raw, 2 + _body.Count);
        BinaryPrimitives.WriteInt16BigEndian(raw.AsSpan(4), Header.Value);
        _body.CopyTo(raw, 6);
        return raw;
    }

    public override string ToString() => $"{(Header.Direction == Direction.In ? "in" : "out")}:{Header.Name} ({_body.Count} bytes)";
}
