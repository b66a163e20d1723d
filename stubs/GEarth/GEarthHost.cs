// Stand-in for the G-Earth host program (not the real G-Earth): the host side of the remote-extension
// protocol playing "the game" for one extension.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using static System.Text.Encoding;

namespace GEarthStandIn;

// A message list entry (outgoing = to server).
public record MessageInfo(string Name, int Id, bool IsOutgoing);

// A game packet the extension sent; Body follows its length and header.
public record GamePacket(string Name, bool ToServer, short Header, byte[] Body)
{
    public GameReader Reader() => new(Body);
}

// Big-endian reader of game (UTF-8) and protocol (Latin-1) values.
public sealed class GameReader(byte[] data)
{
    int _position;
    public int Remaining => data.Length - _position;
    ReadOnlySpan<byte> Take(int n) => n > Remaining ? throw new EndOfStreamException() : data.AsSpan((_position += n) - n, n);
    public int ReadInt() => BinaryPrimitives.ReadInt32BigEndian(Take(4));
    public short ReadShort() => BinaryPrimitives.ReadInt16BigEndian(Take(2));
    public long ReadLong() => BinaryPrimitives.ReadInt64BigEndian(Take(8));
    public bool ReadBool() => Take(1)[0] != 0;
    public string ReadString(Encoding? encoding = null) => (encoding ?? UTF8).GetString(Take((ushort)ReadShort()));
    public byte[] ReadRest() => Take(Remaining).ToArray();
}

// Intercepts packets through one extension and records what it sends.
public sealed class GEarthHost(IReadOnlyList<MessageInfo> messages, TextWriter output) : IAsyncDisposable
{
    static readonly Dictionary<string, (Func<string, object> Parse, Func<GameReader, string> Read)> Kinds = new()
    {
        ["i"] = (value => int.Parse(value), r => $"{r.ReadInt()}"),
        ["u"] = (value => short.Parse(value), r => $"{r.ReadShort()}"),
        ["l"] = (value => long.Parse(value), r => $"{r.ReadLong()}"),
        ["b"] = (value => bool.Parse(value), r => r.ReadBool() ? "true" : "false"),
        ["s"] = (value => value is ['"', .., '"'] ? Regex.Replace(value[1..^1], @"\\(.)", "$1") : value,
            r => $"\"{r.ReadString().Replace("\\", "\\\\").Replace("\"", "\\\"")}\""),
    };
    static readonly Regex Field = new("""\s*\{(\w+):("(?:[^"\\]|\\.)*"|[^}]*)\}\s*""");
    readonly TextWriter _out = TextWriter.Synchronized(output);
    readonly TaskCompletionSource _connected = new(TaskCreationOptions.RunContinuationsAsynchronously);
    readonly ConcurrentDictionary<string, TaskCompletionSource<string[]>> _pending = new();
    readonly List<GamePacket> _sent = [];
    readonly HashSet<GamePacket> _claimed = new(ReferenceEqualityComparer.Instance);
    readonly object _writeLock = new();
    readonly int[] _next = new int[2];
    TcpListener? _listener;
    TcpClient? _client;
    bool _hotelConnected;
    volatile bool _closed;

    public string ClientType { get; set; } = "NITRO";
    public int Port { get; private set; }
    public string? ExtensionTitle { get; private set; }
    public Task Connected => _connected.Task;
    public IReadOnlyList<GamePacket> Sent { get { lock (_sent) return [.. _sent]; } }
    public static string DefaultMessagesFile => Path.Combine(AppContext.BaseDirectory, "messages.txt");

    public static IReadOnlyList<MessageInfo> LoadMessages(string path) =>
        [.. File.ReadLines(path).Select(l => l.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries))
            .Where(p => p is [not ['#', ..], _, _]).Select(p => new MessageInfo(p[2], int.Parse(p[1]), p[0] == "out"))];

    public void Start(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _out.WriteLine($"waiting for an extension on 127.0.0.1:{Port}");
        _ = RunAsync();
    }

    async Task RunAsync()
    {
        try
        {
            _client = await _listener!.AcceptTcpClientAsync();
            _listener.Stop();
            _client.NoDelay = true;
            WriteFrame(2, []);
            var head = new byte[6];
            while (true)
            {
                await _client.GetStream().ReadExactlyAsync(head);
                var body = new byte[BinaryPrimitives.ReadInt32BigEndian(head) - 2];
                await _client.GetStream().ReadExactlyAsync(body);
                Handle(BinaryPrimitives.ReadInt16BigEndian(head.AsSpan(4)), new GameReader(body));
            }
        }
        catch (Exception e)
        {
            _out.WriteLine($"connection closed{(e is IOException or SocketException or ObjectDisposedException ? "" : $": {e.Message}")}");
        }
        _closed = true;
        _connected.TrySetException(new IOException("connection closed"));
        foreach (var answer in _pending.Values) answer.TrySetException(new IOException("connection closed"));
    }

    void Handle(short id, GameReader r)
    {
        if (id == 1)
        {
            ExtensionTitle = r.ReadString(Latin1);
            WriteFrame(7, Encode(Latin1, true, "G-Earth", "1.5.3", 1, "theme", "G-Earth"));
            WriteFrame(5, Encode(Latin1, ["game-us.habbo.com", 30000, "PRODUCTION-202501010000", "HTML5", ClientType, messages.Count,
                .. messages.SelectMany(m => new object[] { m.Id, "NULL", m.Name, "NULL", m.IsOutgoing, "NULL" })]));
            _hotelConnected = true;
            _out.WriteLine($"extension connected: {ExtensionTitle}");
            _connected.TrySetResult();
        }
        else if (id == 2)
        {
            var parts = Latin1.GetString(r.ReadRest()[4..]).Split('\t', 4);
            if (_pending.TryRemove($"{parts[2]} {parts[1]}", out var answer)) answer.TrySetResult(parts);
            else _out.WriteLine($"unexpected ManipulatedPacket {parts[2]} {parts[1]}");
        }
        else if (id == 4)
        {
            var (toServer, _, length, header) = (r.ReadBool(), r.ReadInt(), r.ReadInt(), r.ReadShort());
            var (packet, side) = (new GamePacket(NameOf(header, toServer) ?? "", toServer, header, r.ReadRest()), toServer ? "server" : "client");
            bool valid = _hotelConnected && length == packet.Body.Length + 2;
            _out.WriteLine(valid ? $"sent to {side} {Head(header, toServer)}{Decode(packet.Body)}" : $"dropped a SendMessage to {side}");
            if (valid) lock (_sent) _sent.Add(packet);
        }
        else _out.WriteLine($"skipped message id {id}");
    }

    public async Task<GamePacket> NextSentAsync(string name, TimeSpan timeout)
    {
        for (var deadline = DateTime.UtcNow + timeout; ; await Task.Delay(10))
        {
            lock (_sent)
                if (_sent.Find(p => p.Name == name && _claimed.Add(p)) is { } packet) return packet;
            if (DateTime.UtcNow > deadline) throw new TimeoutException($"no {name} sent");
        }
    }

    public async Task<string> SendAsync(string expression, CancellationToken cancel = default)
    {
        var matches = Field.Matches(expression);
        var fields = matches.Select(m => (Kind: m.Groups[1].Value, Value: m.Groups[2].Value)).ToList();
        if (matches.Sum(m => m.Length) != expression.Length || fields is not [("in" or "out", _), .. var values] || !values.All(f => Kinds.ContainsKey(f.Kind)))
            throw new FormatException($"not a packet expression: {expression}");
        bool toServer = fields[0].Kind == "out";
        var message = messages.FirstOrDefault(m => m.Name == fields[0].Value && m.IsOutgoing == toServer)
            ?? throw new FormatException($"no message {fields[0].Kind}:{fields[0].Value}");
        var raw = Frame(message.Id, Encode(UTF8, [.. values.Select(f => Kinds[f.Kind].Parse(f.Value))]));
        await Connected;
        var direction = toServer ? "TOSERVER" : "TOCLIENT";
        int index = _next[toServer ? 1 : 0]++;
        var answer = _pending[$"{direction} {index}"] = new(TaskCreationOptions.RunContinuationsAsynchronously);
        var intercept = Latin1.GetBytes($"0\t{index}\t{direction}\t0" + Latin1.GetString(raw));
        WriteFrame(3, Encode(Latin1, intercept.Length, intercept));
        var parts = await answer.Task.WaitAsync(cancel);
        var got = Latin1.GetBytes(parts[3][1..]);
        var r = new GameReader(got[4..]);
        var line = (parts[0] == "1" ? "blocked " : "forwarded ") + (got.AsSpan().SequenceEqual(raw) ? "" : "changed ")
            + Head(r.ReadShort(), toServer)
            + string.Concat(values.TakeWhile(_ => r.Remaining > 0).Select(f => $"{{{f.Kind}:{Kinds[f.Kind].Read(r)}}}"))
            + Hex(r.ReadRest());
        _out.WriteLine(line);
        return line;
    }

    string? NameOf(short header, bool toServer) => messages.FirstOrDefault(m => m.Id == header && m.IsOutgoing == toServer)?.Name;
    string Head(short header, bool toServer) => $"{{{(toServer ? "out" : "in")}:{NameOf(header, toServer) ?? header.ToString()}}}";
    // Guesses the fields of a sent packet: a string where a length prefix is followed by that much text, else ints.
    static string Decode(byte[] body)
    {
        var (r, text) = (new GameReader(body), new StringBuilder());
        while (r.Remaining > 0)
        {
            int at = body.Length - r.Remaining, length = r.Remaining >= 2 ? body[at] << 8 | body[at + 1] : 0;
            text.Append(length > 0 && length <= r.Remaining - 2 && body.AsSpan(at + 2, length).IndexOfAnyInRange((byte)0, (byte)31) < 0
                ? $"{{s:{Kinds["s"].Read(r)}}}" : r.Remaining >= 4 ? $"{{i:{r.ReadInt()}}}" : Hex(r.ReadRest()));
        }
        return text.ToString();
    }

    static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => $" {b:X2}"));

    static byte[] Encode(Encoding strings, params object[] values) => [.. values.SelectMany(value => value switch
    {
        int n => Number(n, 4),
        short n => Number(n, 2),
        long n => Number(n, 8),
        bool b => Number(b ? 1 : 0, 1),
        byte[] bytes => bytes,
        _ => Encode(strings, (short)strings.GetByteCount((string)value), strings.GetBytes((string)value)),
    })];

    static byte[] Number(long value, int size) => [.. Enumerable.Range(1, size).Select(i => (byte)(value >> 8 * (size - i)))];

    static byte[] Frame(int id, byte[] body) => Encode(Latin1, body.Length + 2, (short)id, body);

    void WriteFrame(int id, byte[] body) { lock (_writeLock) (_closed ? throw new IOException("connection closed") : _client!.GetStream()).Write(Frame(id, body)); }

    public void Close() { _closed = true; _client?.Dispose(); _listener?.Stop(); }

    public ValueTask DisposeAsync() { Close(); return ValueTask.CompletedTask; }
}
