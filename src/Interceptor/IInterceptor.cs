using Britetia.Core;
using Britetia.Messages;

namespace Britetia.Interceptor;

/// <summary>
/// Intercepts and sends game messages. Handlers run on the connection's read loop, one message at
/// a time and in order; a handler must not wait for another message (use ReceiveAsync elsewhere).
/// </summary>
public interface IInterceptor
{
    event EventHandler<GameConnectedEventArgs>? Connected;
    event EventHandler? Disconnected;

    bool IsConnected { get; }
    /// <summary>The hotel's game host, e.g. game-us.habbo.com.</summary>
    string Host { get; }
    ClientType ClientType { get; }
    IMessageManager Messages { get; }

    /// <summary>Runs the handler for every message of that name; dispose the result to stop.</summary>
    IDisposable Intercept(Direction direction, string name, Action<InterceptArgs> handler);

    /// <summary>Sends a packet to the client (In) or the server (Out).</summary>
    void Send(Packet packet);

    /// <summary>Builds a packet of that name from the values (int, short, long, byte, bool, string) and sends it.</summary>
    void Send(Direction direction, string name, params object[] values);

    /// <summary>Completes with the next message of that name (after its handlers ran).</summary>
    Task<Packet> ReceiveAsync(Direction direction, string name, TimeSpan? timeout = null, CancellationToken cancellationToken = default);
}

public sealed class InterceptArgs(Packet packet, int index)
{
    private Packet _packet = packet;

    public Direction Direction => _packet.Header.Direction;
    public string Name => _packet.Header.Name;
    public int Index { get; } = index;
    public bool IsBlocked { get; private set; }
    /// <summary>Set when a handler replaced or edited the packet.</summary>
    public bool IsModified { get; set; }

    /// <summary>The packet, positioned at the start of its body for each handler.</summary>
    public Packet Packet
    {
        get => _packet;
        set { _packet = value; IsModified = true; }
    }

    public void Block() => IsBlocked = true;
}

public sealed class GameConnectedEventArgs(string host, int port, string hotelVersion, string clientIdentifier, ClientType clientType) : EventArgs
{
    public string Host { get; } = host;
    public int Port { get; } = port;
    public string HotelVersion { get; } = hotelVersion;
    public string ClientIdentifier { get; } = clientIdentifier;
    public ClientType ClientType { get; } = clientType;
}
