using Britetia.Core;
using Britetia.Extension;
using Britetia.Interceptor;
using Britetia.Messages;
using Microsoft.Extensions.Logging;

namespace Britetia.GEarth;

public sealed class GEarthExtension : IRemoteExtension
{
    public GEarthExtension(GEarthOptions gEarthOptions, IMessageManager messageManager, ILoggerFactory loggerFactory)
    {
        Messages = messageManager;
    }

    public event EventHandler<GameConnectedEventArgs>? Connected;
    public event EventHandler? Disconnected;
    public bool IsConnected { get; private set; }
    public string Host { get; private set; } = "";
    public ClientType ClientType { get; private set; }
    public IMessageManager Messages { get; }

    public IDisposable Intercept(Direction direction, string name, Action<InterceptArgs> handler) => throw new NotImplementedException();
    public void Send(Packet packet) => throw new NotImplementedException();
    public void Send(Direction direction, string name, params object[] values) => throw new NotImplementedException();
    public Task<Packet> ReceiveAsync(Direction direction, string name, TimeSpan? timeout = null, CancellationToken cancellationToken = default) => throw new NotImplementedException();
    public Task RunAsync(CancellationToken cancellationToken = default) => throw new NotImplementedException();
}
