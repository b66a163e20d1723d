/*
 * Builds and reads game packets over a growable byte list: typed reads advance Position, writes
 * append, and ToBytes produces the framed form.
 */
using System.Buffers.Binary;
using System.Text;

namespace Britetia.Messages;

/// <summary>In = server to client, Out = client to server.</summary>
public enum Direction { In, Out }

/// <summary>A message header as G-Earth's message list names it.</summary>
public sealed record Header(Direction Direction, short Value, string Name);

/// <summary>A game packet: big-endian values, strings as a uint16 byte count and UTF-8; reads advance Position, writes append (enums as int); ToBytes gives length, header, body.</summary>
public sealed class Packet(Header header, IEnumerable<byte>? body = null)
{
    /// <summary>
    /// The body is copied in, so later changes to the source don't reach the packet.
    /// </summary>
    private readonly List<byte> _body = [.. body ?? []];

    public Packet(Header header, params object[] values) : this(header) => Write(values);

    public Header Header { get; } = header;
    public int Position { get; set; }
    /// <summary>
    /// Each call returns a new copy of the body.
    /// </summary>
    public byte[] Body => [.. _body];

    private byte[] Take(int n)
    {
        // Every read checks bounds first and throws EndOfStreamException naming the message.
        if (Position + n > _body.Count) throw new EndOfStreamException($"{Header.Name}: read past the end of the packet.");
        Position += n;
        return _body.GetRange(Position - n, n).ToArray();
    }

    public int ReadInt() => BinaryPrimitives.ReadInt32BigEndian(Take(4));
    public short ReadShort() => BinaryPrimitives.ReadInt16BigEndian(Take(2));
    public long ReadLong() => BinaryPrimitives.ReadInt64BigEndian(Take(8));
    public byte ReadByte() => Take(1)[0];
    public bool ReadBool() => ReadByte() != 0;
    /// <summary>
    /// The length is read as a signed short and cast to ushort, so lengths up to 65535 decode
    /// correctly.
    /// </summary>
    public string ReadString() => Encoding.UTF8.GetString(Take((ushort)ReadShort()));

    public Packet Write(params object[] values)
    {
        foreach (var value in values)
            _body.AddRange(value switch
            {
                int i => Big(i, 4),
                short s => Big(s, 2),
                long l => Big(l, 8),
                byte b => [b],
                bool b => [(byte)(b ? 1 : 0)],
                string s => Str(s),
                byte[] raw => raw,
                Enum e => Big(Convert.ToInt32(e), 4),
                _ => throw new ArgumentException($"Cannot write a {value?.GetType().Name ?? "null"}.")
            });
        return this;
    }

    /// <summary>
    /// Replaces the string at Position and leaves Position just after the new one; a different byte
    /// length shifts every later field.
    /// </summary>
    public Packet ReplaceString(string value)
    {
        int start = Position;
        ReadString();
        _body.RemoveRange(start, Position - start);
        var bytes = Str(value);
        _body.InsertRange(start, bytes);
        Position = start + bytes.Length;
        return this;
    }

    /// <summary>
    /// Writes the low size bytes of value, most significant first: 258 with size 2 gives 01 02.
    /// </summary>
    private static byte[] Big(long value, int size) => [.. Enumerable.Range(1, size).Select(i => (byte)(value >> 8 * (size - i)))];

    private static byte[] Str(string value)
    {
        var bytes = Encoding.UTF8.GetBytes(value);
        return [.. Big(bytes.Length, 2), .. bytes];
    }

    /// <summary>
    /// The length counts the 2-byte header plus the body but not itself: a 6-byte body gives 8.
    /// </summary>
    public byte[] ToBytes() => [.. Big(2 + _body.Count, 4), .. Big(Header.Value, 2), .. _body];

    public override string ToString() => $"{(Header.Direction == Direction.In ? "in" : "out")}:{Header.Name} ({_body.Count} bytes)";
}
