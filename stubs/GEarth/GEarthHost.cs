// Stand-in for the G-Earth host program (not the real G-Earth): the host side of the remote-extension
// protocol (shared/GEARTH.md), playing "the game" for one extension. Used by Program.cs and by tests.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GEarthStandIn;

public record MessageInfo(string Name, int Id, bool IsOutgoing);

/// <summary>A game packet the extension sent; Body is what follows the length and header.</summary>
public record GamePacket(string Name, bool ToServer, short Header, byte[] Body)
{
    public GameReader Reader() => new(Body);
}

/// <summary>Big-endian reader of the game's and the protocol's primitives.</summary>
public sealed class GameReader(byte[] data)
{
    public int Position { get; private set; }
    public int Remaining => data.Length - Position;
    ReadOnlySpan<byte> Take(int n)
    {
        if (n > Remaining) throw new EndOfStreamException();
        Position += n;
        return data.AsSpan(Position - n, n);
    }
    public int ReadInt() => BinaryPrimitives.ReadInt32BigEndian(Take(4));
    public short ReadShort() => BinaryPrimitives.ReadInt16BigEndian(Take(2));
    public long ReadLong() => BinaryPrimitives.ReadInt64BigEndian(Take(8));
    public byte ReadByte() => Take(1)[0];
    public bool ReadBool() => ReadByte() != 0;
    /// <summary>uint16 length + bytes; UTF-8 (game) unless told otherwise (protocol: Latin-1).</summary>
    public string ReadString(Encoding? encoding = null) => (encoding ?? Encoding.UTF8).GetString(Take((ushort)ReadShort()));
    public byte[] ReadRest() => Take(Remaining).ToArray();
}

sealed class Writer
{
    readonly MemoryStream _ms = new();
    public Writer Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32BigEndian(b, v); _ms.Write(b); return this; }
    public Writer Short(short v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteInt16BigEndian(b, v); _ms.Write(b); return this; }
    public Writer Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64BigEndian(b, v); _ms.Write(b); return this; }
    public Writer Byte(byte v) { _ms.WriteByte(v); return this; }
    public Writer Bool(bool v) => Byte(v ? (byte)1 : (byte)0);
    public Writer Bytes(byte[] v) { _ms.Write(v); return this; }
    public Writer Str(string v, Encoding? e = null) { var b = (e ?? Encoding.Latin1).GetBytes(v); return Short((short)b.Length).Bytes(b); }
    public Writer LongStr(string v) { var b = Encoding.Latin1.GetBytes(v); return Int(b.Length).Bytes(b); }
    public byte[] ToArray() => _ms.ToArray();
    /// <summary>int32 length | int16 id | body: a protocol frame or a raw game packet.</summary>
    public static byte[] Frame(int id, byte[] body) => new Writer().Int(body.Length + 2).Short((short)id).Bytes(body).ToArray();
}

public sealed class GEarthHost(IReadOnlyList<MessageInfo> messages, TextWriter output) : IAsyncDisposable
{
    readonly TextWriter _out = TextWriter.Synchronized(output);
    readonly TaskCompletionSource _connected = new(TaskCreationOptions.RunContinuationsAsynchronously);
    readonly ConcurrentDictionary<string, TaskCompletionSource<(bool Blocked, byte[] Raw)>> _pending = new();
    readonly SemaphoreSlim _writeLock = new(1, 1);
    readonly object _sync = new();
    readonly List<GamePacket> _sent = [], _unclaimed = [];
    readonly List<(string Name, TaskCompletionSource<GamePacket> Tcs)> _waiters = [];
    readonly int[] _next = new int[2];
    TcpListener? _listener;
    TcpClient? _client;
    bool _hotelConnected;
    volatile bool _closed;

    public string HotelHost { get; set; } = "game-us.habbo.com";
    public string ClientType { get; set; } = "NITRO";
    public int Port { get; private set; }
    public string? ExtensionTitle { get; private set; }
    public string? ExtensionFile { get; private set; }
    public string? ExtensionCookie { get; private set; }
    /// <summary>Completes when ExtensionInfo was received and Init and ConnectionStart were sent.</summary>
    public Task Connected => _connected.Task;
    public IReadOnlyList<GamePacket> Sent { get { lock (_sync) return [.. _sent]; } }

    public static string DefaultMessagesFile => Path.Combine(AppContext.BaseDirectory, "messages.txt");

    /// <summary>Reads lines `in|out id Name`; blank lines and `#` comments are skipped.</summary>
    public static IReadOnlyList<MessageInfo> LoadMessages(string path) =>
        [.. File.ReadLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#')
            .Select(l => l.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries))
            .Select(p => new MessageInfo(p[2], int.Parse(p[1]), p[0] == "out"))];

    /// <summary>Listens on 127.0.0.1:port (0 = any free port) and accepts one extension in the background.</summary>
    public Task StartAsync(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _out.WriteLine($"waiting for an extension on 127.0.0.1:{Port}");
        _ = AcceptAsync(_listener);
        return Task.CompletedTask;
    }

    async Task AcceptAsync(TcpListener listener)
    {
        try
        {
            _client = await listener.AcceptTcpClientAsync();
            listener.Stop();
            _client.NoDelay = true;
            await WriteFrameAsync(2, []); // InfoRequest
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException or IOException)
        {
            _connected.TrySetException(new IOException("no extension connected", e));
            return;
        }
        await ReadLoopAsync(_client.GetStream());
    }

    async Task ReadLoopAsync(NetworkStream stream)
    {
        var head = new byte[6];
        try
        {
            while (true)
            {
                await stream.ReadExactlyAsync(head);
                int length = BinaryPrimitives.ReadInt32BigEndian(head);
                if (length < 2) throw new InvalidDataException($"bad frame length {length}");
                var body = new byte[length - 2];
                await stream.ReadExactlyAsync(body);
                await HandleAsync(BinaryPrimitives.ReadInt16BigEndian(head.AsSpan(4)), new GameReader(body));
            }
        }
        catch (Exception e)
        {
            _out.WriteLine(e is EndOfStreamException or IOException or ObjectDisposedException ? "connection closed" : $"connection closed: {e.Message}");
        }
        _closed = true;
        var gone = new IOException("connection closed");
        _connected.TrySetException(gone);
        foreach (var key in _pending.Keys)
            if (_pending.TryRemove(key, out var tcs)) tcs.TrySetException(gone);
    }

    async Task HandleAsync(short id, GameReader r)
    {
        switch (id)
        {
            case 1: // ExtensionInfo
                ExtensionTitle = r.ReadString(Encoding.Latin1);
                for (int i = 0; i < 3; i++) r.ReadString(); // author, version, description
                r.ReadBool(); r.ReadBool(); // onClickUsed, hasFile
                (ExtensionFile, ExtensionCookie) = (r.ReadString(Encoding.Latin1), r.ReadString(Encoding.Latin1));
                await WriteFrameAsync(7, new Writer().Bool(true).Str("G-Earth").Str("1.5.3").Int(1).Str("theme").Str("G-Earth").ToArray());
                var start = new Writer().Str(HotelHost).Int(30000).Str("PRODUCTION-202501010000-000000000").Str("HTML5").Str(ClientType).Int(messages.Count);
                foreach (var m in messages) start.Int(m.Id).Str("NULL").Str(m.Name).Str("NULL").Bool(m.IsOutgoing).Str("NULL");
                await WriteFrameAsync(5, start.ToArray());
                _hotelConnected = true;
                _out.WriteLine($"extension connected: {ExtensionTitle}");
                _connected.TrySetResult();
                break;
            case 2: // ManipulatedPacket: blocked TAB index TAB direction TAB hpacket
                var parts = Encoding.Latin1.GetString(r.ReadRest()[4..]).Split('\t', 4);
                if (parts.Length == 4 && parts[3].Length > 0 && _pending.TryRemove($"{parts[2]} {parts[1]}", out var tcs))
                    tcs.TrySetResult((parts[0] == "1", Encoding.Latin1.GetBytes(parts[3][1..])));
                else _out.WriteLine($"unexpected ManipulatedPacket {string.Join(' ', parts.Take(3))}");
                break;
            case 3: // RequestFlags: no arguments
                await WriteFrameAsync(4, new Writer().Int(0).ToArray());
                break;
            case 4: // SendMessage
                bool toServer = r.ReadByte() == 1;
                var raw = r.ReadRest()[4..];
                var side = toServer ? "server" : "client";
                if (!_hotelConnected || raw.Length < 6 || BinaryPrimitives.ReadInt32BigEndian(raw) != raw.Length - 4)
                {
                    _out.WriteLine($"dropped a SendMessage to {side} ({raw.Length} bytes)");
                    break;
                }
                var header = BinaryPrimitives.ReadInt16BigEndian(raw.AsSpan(4));
                var packet = new GamePacket(NameOf(header, toServer) ?? "", toServer, header, raw[6..]);
                _out.WriteLine($"sent to {side} {Head(header, toServer)}{Hex(packet.Body)}");
                Record(packet);
                break;
            case 98:
                _out.WriteLine($"log: {r.ReadString(Encoding.Latin1)}");
                break;
            default:
                _out.WriteLine($"skipped message id {id}");
                break;
        }
    }

    void Record(GamePacket packet)
    {
        TaskCompletionSource<GamePacket>? waiter = null;
        lock (_sync)
        {
            _sent.Add(packet);
            int i = _waiters.FindIndex(w => w.Name == packet.Name);
            if (i >= 0) { waiter = _waiters[i].Tcs; _waiters.RemoveAt(i); }
            else _unclaimed.Add(packet);
        }
        waiter?.TrySetResult(packet);
    }

    /// <summary>The next SendMessage of this name not yet returned by this method (earlier ones first).</summary>
    public async Task<GamePacket> NextSentAsync(string name, TimeSpan timeout)
    {
        var waiter = (name, new TaskCompletionSource<GamePacket>(TaskCreationOptions.RunContinuationsAsynchronously));
        lock (_sync)
        {
            int i = _unclaimed.FindIndex(p => p.Name == name);
            if (i >= 0) { var p = _unclaimed[i]; _unclaimed.RemoveAt(i); return p; }
            _waiters.Add(waiter);
        }
        try { return await waiter.Item2.Task.WaitAsync(timeout); }
        catch (TimeoutException) { lock (_sync) _waiters.Remove(waiter); throw; }
    }

    /// <summary>Intercepts a packet expression; returns (and prints) `forwarded [changed] ...` or `blocked ...`.</summary>
    public async Task<string> SendAsync(string expression, CancellationToken cancel = default)
    {
        var (toServer, header, fields) = Parse(expression);
        var body = new Writer();
        foreach (var (kind, value) in fields)
            _ = kind switch
            {
                'i' => body.Int(int.Parse(value)),
                'l' => body.Long(long.Parse(value)),
                'u' => body.Short(short.Parse(value)),
                'y' => body.Byte((byte)sbyte.Parse(value)),
                'b' => body.Bool(bool.Parse(value)),
                's' => body.Str(value, Encoding.UTF8),
                _ => throw new FormatException($"unknown field type '{kind}'"),
            };
        var raw = Writer.Frame(header, body.ToArray());
        await Connected;
        var direction = toServer ? "TOSERVER" : "TOCLIENT";
        int index = Interlocked.Increment(ref _next[toServer ? 1 : 0]) - 1;
        var answer = new TaskCompletionSource<(bool, byte[])>(TaskCreationOptions.RunContinuationsAsynchronously);
        _pending[$"{direction} {index}"] = answer;
        if (_closed) throw new IOException("connection closed");
        await WriteFrameAsync(3, new Writer().LongStr($"0\t{index}\t{direction}\t0" + Encoding.Latin1.GetString(raw)).ToArray());
        var (blocked, got) = await answer.Task.WaitAsync(cancel);
        var changed = !got.AsSpan().SequenceEqual(raw);
        var line = (blocked ? "blocked " : "forwarded ") + (changed ? "changed " : "") + Decode(got, toServer, fields.Select(f => f.Kind));
        _out.WriteLine(line);
        return line;
    }

    static List<(char Kind, string Value)> ParseTokens(string s)
    {
        var tokens = new List<(char Kind, string Value)>();
        int p = 0;
        while (true)
        {
            while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
            if (p == s.Length) break;
            if (s[p++] != '{') throw new FormatException($"expected '{{' at {p - 1}");
            int colon = s.IndexOf(':', p);
            if (colon < 0) throw new FormatException("expected ':'");
            var kind = s[p..colon];
            p = colon + 1;
            var value = new StringBuilder();
            if (kind == "s" && p < s.Length && s[p] == '"')
            {
                for (p++; p < s.Length && s[p] != '"'; p++)
                    value.Append(s[p] == '\\' && p + 1 < s.Length ? s[++p] : s[p]);
                p++;
            }
            else while (p < s.Length && s[p] != '}') value.Append(s[p++]);
            if (p >= s.Length || s[p++] != '}') throw new FormatException("expected '}'");
            tokens.Add((kind switch { "in" => '<', "out" => '>', "h" => 'h', _ => kind.Length == 1 ? kind[0] : '?' }, value.ToString()));
        }
        return tokens;
    }

    (bool ToServer, short Header, List<(char Kind, string Value)> Fields) Parse(string expression)
    {
        var s = expression.Trim();
        bool? prefix = s.StartsWith("in ") ? false : s.StartsWith("out ") ? true : null;
        if (prefix is not null) s = s[(s.IndexOf(' ') + 1)..];
        var tokens = ParseTokens(s);
        if (tokens.Count == 0 || tokens[0].Kind is not ('<' or '>' or 'h')) throw new FormatException("a packet starts with {in:..}, {out:..} or {h:..}");
        var (kind, value) = tokens[0];
        MessageInfo? m;
        if (kind == 'h')
        {
            m = messages.FirstOrDefault(x => x.Id == int.Parse(value) && (prefix is null || x.IsOutgoing == prefix));
            if (m is null && prefix is null) throw new FormatException($"{{h:{value}}} is not in the message list: prefix it with in or out");
            return (m?.IsOutgoing ?? prefix!.Value, short.Parse(value), tokens[1..]);
        }
        bool toServer = kind == '>';
        if (short.TryParse(value, out var id)) return (toServer, id, tokens[1..]);
        m = messages.FirstOrDefault(x => x.Name == value && x.IsOutgoing == toServer)
            ?? throw new FormatException($"no {(toServer ? "outgoing" : "incoming")} message named {value}");
        return (toServer, (short)m.Id, tokens[1..]);
    }

    /// <summary>Raw packet -> expression, reading the body with the given field types as far as the bytes allow.</summary>
    string Decode(byte[] raw, bool toServer, IEnumerable<char> kinds)
    {
        if (raw.Length < 6) return $"{{{(toServer ? "out" : "in")}:?}}{Hex(raw)}";
        var header = BinaryPrimitives.ReadInt16BigEndian(raw.AsSpan(4));
        var r = new GameReader(raw[6..]);
        var sb = new StringBuilder(Head(header, toServer));
        foreach (var kind in kinds)
        {
            int at = r.Position;
            try
            {
                sb.Append(kind switch
                {
                    'i' => $"{{i:{r.ReadInt()}}}",
                    'l' => $"{{l:{r.ReadLong()}}}",
                    'u' => $"{{u:{r.ReadShort()}}}",
                    'y' => $"{{y:{(sbyte)r.ReadByte()}}}",
                    'b' => $"{{b:{(r.ReadBool() ? "true" : "false")}}}",
                    _ => $"{{s:\"{r.ReadString().Replace("\\", "\\\\").Replace("\"", "\\\"")}\"}}",
                });
            }
            catch (EndOfStreamException) { r = new GameReader(raw[(6 + at)..]); break; }
        }
        return sb.Append(Hex(r.ReadRest())).ToString();
    }

    string? NameOf(short header, bool toServer) => messages.FirstOrDefault(m => m.Id == header && m.IsOutgoing == toServer)?.Name;
    string Head(short header, bool toServer) => $"{{{(toServer ? "out" : "in")}:{NameOf(header, toServer) ?? header.ToString()}}}";
    static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => $" {b:X2}"));

    async Task WriteFrameAsync(int id, byte[] body)
    {
        if (_closed || _client is null) throw new IOException("connection closed");
        var stream = _client.GetStream();
        await _writeLock.WaitAsync();
        try { await stream.WriteAsync(Writer.Frame(id, body)); }
        finally { _writeLock.Release(); }
    }

    /// <summary>Tells the extension the hotel connection ended; later SendMessages are dropped.</summary>
    public Task SendConnectionEndAsync()
    {
        _hotelConnected = false;
        return WriteFrameAsync(6, []);
    }

    /// <summary>Closes the socket (the extension should then exit) and the listener.</summary>
    public void Close() { _closed = true; _client?.Dispose(); _listener?.Stop(); }

    public ValueTask DisposeAsync() { Close(); return ValueTask.CompletedTask; }
}
