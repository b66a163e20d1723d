using Britetia.Interceptor;

namespace Britetia.Extension;

/// <summary>An extension of the proxy: intercepts and sends the game's messages.</summary>
public interface IExtension : IInterceptor;

/// <summary>An extension that connects to the proxy itself and runs until the proxy closes the connection.</summary>
public interface IRemoteExtension : IExtension
{
    Task RunAsync(CancellationToken cancellationToken = default);
}
