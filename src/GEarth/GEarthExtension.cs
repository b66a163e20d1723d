/*
 * Connects to G-Earth over TCP as an extension and runs game traffic through local handlers.
 * RunAsync reads frames in a loop and passes them to Handle. An info request is answered with the
 * extension's details, a connection start loads the message list and marks the hotel connected,
 * and each intercepted packet goes through OnIntercept. OnIntercept runs the matching handlers,
 * completes waiting receivers and sends the possibly changed packet back. Callers and the read
 * loop share the handler and waiter lists under _sync, and _write keeps outgoing frames from
 * interleaving.
 */
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using Britetia.Core;
using Britetia.Extension;
using Britetia.Interceptor;
using Britetia.Messages;
using Microsoft.Extensions.Logging;
using ReactiveUI.Primitives.Disposables;

namespace Britetia.GEarth;

/// <summary>G-Earth remote extension: speaks G-Earth's extension protocol over one TCP connection.</summary>
public sealed class GEarthExtension(GEarthOptions gEarthOptions, IMessageManager messageManager, ILoggerFactory loggerFactory) : IRemoteExtension
{
    private readonly ILogger _logger = loggerFactory.CreateLogger<GEarthExtension>();
    /// <summary>
    /// _sync guards the two lists; _write serialises writes to the stream.
    /// </summary>
    private readonly Lock _sync = new(), _write = new();
    /// <summary>
    /// Entries match by direction and message name rather than header value, so they still apply
    /// after the message list is reloaded.
    /// </summary>
    private readonly List<(Direction D, string N, Action<InterceptArgs> X)> _handlers = [];
    private readonly List<(Direction D, string N, TaskCompletionSource<Packet> X)> _waiters = [];
    private NetworkStream? _stream;

    public event EventHandler<GameConnectedEventArgs>? Connected;
    public event EventHandler? Disconnected;
    public bool IsConnected { get; private set; }
    public string Host { get; private set; } = "";
    public ClientType ClientType { get; private set; }
    public IMessageManager Messages { get; } = messageManager;

    public IDisposable Intercept(Direction direction, string name, Action<InterceptArgs> handler)
    {
        var entry = (direction, name, handler);
        lock (_sync) _handlers.Add(entry);
        // Disposing removes one equal tuple, so the same handler registered twice needs two
        // disposals.
        return new ActionDisposable(() => { lock (_sync) _handlers.Remove(entry); });
    }

    public void Send(Packet packet)
    {
        // Frame id 4 carries a game packet; the bool marks it as going to the server rather than
        // the client.
        if (IsConnected) Write(4, packet.Header.Direction == Direction.Out, packet.ToBytes());
        else _logger.LogWarning("Not connected to a hotel: {Packet} dropped.", packet);
    }

    public void Send(Direction direction, string name, params object[] values)
    {
        if (Messages.TryGetHeader(direction, name, out var header)) Send(new Packet(header, values));
        else _logger.LogWarning("Unknown message {Direction}:{Name} not sent.", direction, name);
    }

    public async Task<Packet> ReceiveAsync(Direction direction, string name, TimeSpan? timeout = null, CancellationToken cancellationToken = default)
    {
        // Continuations run asynchronously, so completing the task inside OnIntercept never runs
        // the caller's code on the read loop.
        var w = (direction, name, new TaskCompletionSource<Packet>(TaskCreationOptions.RunContinuationsAsynchronously));
        lock (_sync) _waiters.Add(w);
        // The default wait is 10 seconds, after which WaitAsync throws TimeoutException; the
        // waiter is removed on every outcome.
        try { return await w.Item3.Task.WaitAsync(timeout ?? TimeSpan.FromSeconds(10), cancellationToken); }
        finally { lock (_sync) _waiters.Remove(w); }
    }

    public async Task RunAsync(CancellationToken cancellationToken = default)
    {
        using var client = new TcpClient { NoDelay = true };
        await client.ConnectAsync(gEarthOptions.Host, gEarthOptions.Port, cancellationToken);
        _stream = client.GetStream();
        _logger.LogInformation("Connected to G-Earth on {Host}:{Port}.", gEarthOptions.Host, gEarthOptions.Port);
        // Each frame starts with a 4-byte big-endian length covering the 2-byte id and the body,
        // then the id. A length of 10 means an 8-byte body.
        var head = new byte[6];
        try
        {
            while (true)
            {
                await _stream.ReadExactlyAsync(head, cancellationToken);
                var body = new byte[BinaryPrimitives.ReadInt32BigEndian(head) - 2];
                await _stream.ReadExactlyAsync(body, cancellationToken);
                var id = BinaryPrimitives.ReadInt16BigEndian(head.AsSpan(4));
                // A message that fails is logged and the loop keeps reading; only I/O errors,
                // cancellation or disposal end it.
                try { Handle(id, new Reader(body)); }
                catch (Exception e) when (e is not IOException) { _logger.LogError(e, "G-Earth message {Id} failed.", id); }
            }
        }
        catch (Exception e) when (e is IOException or OperationCanceledException or ObjectDisposedException) { }
        finally
        {
            _stream = null;
            _logger.LogInformation("G-Earth connection closed.");
            // End raises Disconnected only if the hotel was marked connected.
            End();
        }
    }

    private void Handle(short id, Reader r)
    {
        switch (id)
        {
            // 2 asks for the extension's info, answered with frame 1: names, version, description
            // and flags, including whether a file name was configured.
            case 2:
                var version = typeof(GEarthExtension).Assembly.GetName().Version?.ToString(3) ?? "";
                Write(1, "Britetia", "Britetia", version, "Game state, tools and pages for Habbo.", false,
                    gEarthOptions.FileName is not null, gEarthOptions.FileName ?? "", gEarthOptions.Cookie ?? "", true, true);
                break;
            // 3 carries an intercepted packet as length-prefixed Latin-1 text.
            case 3: OnIntercept(Encoding.Latin1.GetString(r.Bytes(r.Int()))); break;
            case 5:
                // 5 means a hotel connection started: host, port, version, client id and type,
                // followed by the message list.
                var (host, port, hotelVersion, clientId, type) = (r.Str(), r.Int(), r.Str(), r.Str(), r.Str());
                var headers = Enumerable.Range(0, r.Int())
                    .Select(_ => (Id: (short)r.Int(), Hash: r.Str(), Name: r.Str(), Structure: r.Str(), Out: r.Bool(), Source: r.Str()))
                    .Where(m => m.Name != "NULL").Select(m => new Header(m.Out ? Direction.Out : Direction.In, m.Id, m.Name)).ToList();
                Messages.Load(headers);
                (Host, ClientType, IsConnected) = (host, Enum.TryParse<ClientType>(type, true, out var t) ? t : ClientType.Unknown, true);
                _logger.LogInformation("Hotel connection to {Host}:{Port} ({Version}), client type {ClientType}, {Count} messages.", host, port, hotelVersion, ClientType, headers.Count);
                Connected?.Invoke(this, new(host, ClientType));
                break;
            // 6 means the hotel connection ended.
            case 6: End(); break;
            default: _logger.LogDebug("Skipped G-Earth message {Id}.", id); break;
        }
    }

    private void OnIntercept(string message)
    {
        // Four tab-separated fields: a block flag, a field passed back unchanged, the direction,
        // and the packet. The split stops at four so tabs inside the packet survive.
        var parts = message.Split('\t', 4);
        var direction = parts[2] == "TOSERVER" ? Direction.Out : Direction.In;
        // The packet field's first character is a flag and is dropped; Latin-1 maps each char to
        // one byte, so the bytes round-trip exactly.
        var raw = Encoding.Latin1.GetBytes(parts[3][1..]);
        // Packets shorter than a header, or with an unknown id, are written back unchanged.
        if (raw.Length >= 6 && Messages.TryGetHeader(direction, BinaryPrimitives.ReadInt16BigEndian(raw.AsSpan(4)), out var header))
        {
            var args = new InterceptArgs(new Packet(header, raw[6..]));
            foreach (var handler in Find(_handlers, header))
            {
                // Position is reset before each handler so every handler reads from the start,
                // while edits made by earlier handlers stay in the body.
                args.Packet.Position = 0;
                try { handler(args); }
                catch (Exception e) { _logger.LogError(e, "A handler of {Name} failed.", header.Name); }
            }
            var bytes = args.Packet.ToBytes();
            // Only when the rebuilt bytes differ from the original are they sent back, prefixed
            // with 1; otherwise the original field is returned.
            var edited = !bytes.AsSpan().SequenceEqual(raw);
            // The packet stays blocked if it arrived blocked or any handler blocked it.
            message = $"{(args.IsBlocked || parts[0] == "1" ? 1 : 0)}\t{parts[1]}\t{parts[2]}\t{(edited ? "1" + Encoding.Latin1.GetString(bytes) : parts[3])}";
            // Each waiter gets its own copy of the final packet, after all handlers ran.
            foreach (var w in Find(_waiters, header)) w.TrySetResult(new Packet(args.Packet.Header, args.Packet.Body));
        }
        Write(2, Encoding.Latin1.GetBytes(message));
    }

    private T[] Find<T>(List<(Direction D, string N, T X)> list, Header header)
    {
        // Matches are copied under the lock, so handlers can register or dispose while they are
        // being called.
        lock (_sync) return [.. list.Where(e => e.D == header.Direction && e.N == header.Name).Select(e => e.X)];
    }

    private void End()
    {
        if (!IsConnected) return;
        IsConnected = false;
        Disconnected?.Invoke(this, EventArgs.Empty);
    }

    private void Write(short id, params object[] values)
    {
        // Frames are built with Packet. Strings become a short length and Latin-1 bytes, byte
        // arrays an int length and the bytes, and other values use Packet's own encoding; ToBytes
        // then adds the length and id.
        var frame = new Packet(new Header(Direction.Out, id, ""), [.. values.SelectMany<object, object>(v => v switch
        {
            string s => [(short)s.Length, Encoding.Latin1.GetBytes(s)],
            byte[] b => [b.Length, b],
            _ => [v],
        })]).ToBytes();
        // Write failures, including a missing stream, are logged rather than thrown.
        try { lock (_write) (_stream ?? throw new IOException("Not connected to G-Earth.")).Write(frame); }
        catch (Exception e) when (e is IOException or ObjectDisposedException) { _logger.LogWarning("G-Earth message {Id} not written: {Error}", id, e.Message); }
    }

    /// <summary>
    /// Reads a G-Earth frame's big-endian fields in order; strings are a 2-byte length followed by
    /// Latin-1 bytes.
    /// </summary>
    private sealed class Reader(byte[] data)
    {
        private int _p;
        /// <summary>
        /// Reading past the end throws from the range slice.
        /// </summary>
        public byte[] Bytes(int n) { _p += n; return data[(_p - n).._p]; }
        public int Int() => BinaryPrimitives.ReadInt32BigEndian(Bytes(4));
        public bool Bool() => Bytes(1)[0] != 0;
        public string Str() => Encoding.Latin1.GetString(Bytes(BinaryPrimitives.ReadUInt16BigEndian(Bytes(2))));
    }
}
