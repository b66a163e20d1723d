using Britetia.Interceptor;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The friend list, from FriendListFragment (all fragments) and FriendListUpdate.</summary>
public sealed class FriendManager
{
    public FriendManager(IInterceptor interceptor, ILoggerFactory loggerFactory)
    {
    }

    public bool IsLoaded { get; private set; }
    public IReadOnlyCollection<Friend> Friends => [];
    public Friend? GetFriend(long id) => null;
    public Friend? GetFriend(string name) => null;

    /// <summary>Raised when the last fragment of the friend list arrived.</summary>
    public event EventHandler? Loaded;
    public event EventHandler<Friend>? FriendAdded;
    public event EventHandler<Friend>? FriendUpdated;
    public event EventHandler<Friend>? FriendRemoved;
}
