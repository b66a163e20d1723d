using Britetia.Core;
using Britetia.Messages;

namespace Britetia.Interceptor;

/// <summary>Intercepts and sends game messages; handlers run in order on the read loop and must not wait for another message.</summary>
public interface IInterceptor
{
    event EventHandler<GameConnectedEventArgs>? Connected;
    event EventHandler? Disconnected;

    bool IsConnected { get; }
    string Host { get; }
    ClientType ClientType { get; }
    IMessageManager Messages { get; }

    IDisposable Intercept(Direction direction, string name, Action<InterceptArgs> handler);
    void Send(Packet packet);
    void Send(Direction direction, string name, params object[] values);
    Task<Packet> ReceiveAsync(Direction direction, string name, TimeSpan? timeout = null, CancellationToken cancellationToken = default);
}

/// <summary>One intercepted message: its packet (edit or replace it to change the message) and whether a handler blocked it.</summary>
public sealed class InterceptArgs(Packet packet)
{
    public string Name => Packet.Header.Name;
    public bool IsBlocked { get; private set; }
    public Packet Packet { get; set; } = packet;

    public void Block() => IsBlocked = true;
}

public sealed record GameConnectedEventArgs(string Host, ClientType ClientType);
