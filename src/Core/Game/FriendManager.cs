using System.Collections.Concurrent;
using Britetia.Interceptor;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The friend list, from FriendListFragment (all fragments) and FriendListUpdate.</summary>
public sealed class FriendManager
{
    private readonly ConcurrentDictionary<long, Friend> _friends = new();
    private List<Friend> _pending = [];

    public FriendManager(IInterceptor interceptor, ILoggerFactory loggerFactory)
    {
        var logger = loggerFactory.CreateLogger<FriendManager>();
        interceptor.Intercept(Direction.In, "FriendListFragment", e =>
        {
            var p = e.Packet;
            int total = p.ReadInt(), index = p.ReadInt();
            if (index == 0) _pending = [];
            _pending.AddRange(Parsers.List(p, Parsers.ReadFriend));
            if (index < total - 1) return;
            _friends.Clear();
            foreach (var f in _pending) _friends[f.Id] = f;
            IsLoaded = true;
            logger.LogInformation("Friend list loaded: {Count} friends", _friends.Count);
            Loaded?.Invoke(this, EventArgs.Empty);
        });
        interceptor.Intercept(Direction.In, "FriendListUpdate", e =>
        {
            var p = e.Packet;
            for (int n = p.ReadInt(); n > 0; n--) { p.ReadInt(); p.ReadString(); }
            for (int n = p.ReadInt(); n > 0; n--)
            {
                if (p.ReadInt() == -1)
                {
                    if (_friends.TryRemove(p.ReadInt(), out var removed)) FriendRemoved?.Invoke(this, removed);
                    continue;
                }
                var f = Parsers.ReadFriend(p);
                bool known = _friends.TryGetValue(f.Id, out var old);
                _friends[f.Id] = f;
                (known ? FriendUpdated : FriendAdded)?.Invoke(this, f);
                if (known && f.IsOnline && !old!.IsOnline) CameOnline?.Invoke(this, f);
            }
        });
    }

    public bool IsLoaded { get; private set; }
    public IReadOnlyCollection<Friend> Friends => _friends.Values.ToList();
    public Friend? GetFriend(long id) => _friends.GetValueOrDefault(id);
    public Friend? GetFriend(string name) => _friends.Values.FirstOrDefault(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

    public event EventHandler? Loaded;
    public event EventHandler<Friend>? FriendAdded;
    public event EventHandler<Friend>? FriendUpdated;
    public event EventHandler<Friend>? FriendRemoved;
    public event EventHandler<Friend>? CameOnline;
}
