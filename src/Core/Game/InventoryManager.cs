using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The user's furni inventory: loaded on request (all FurniList fragments), then kept current.</summary>
public sealed class InventoryManager
{
    private readonly IExtension _extension;
    private readonly ConcurrentDictionary<long, InventoryItem> _items = new();
    private List<InventoryItem> _pending = [];
    private TaskCompletionSource<IReadOnlyCollection<InventoryItem>>? _load;

    public InventoryManager(IExtension extension, RoomManager roomManager, TradeManager tradeManager, ILoggerFactory loggerFactory)
    {
        _extension = extension;
        var logger = loggerFactory.CreateLogger<InventoryManager>();
        On("FurniList", p =>
        {
            int total = p.ReadInt(), index = p.ReadInt();
            if (index == 0) _pending = [];
            _pending.AddRange(Parsers.List(p, Parsers.ReadInventoryItem));
            if (index < total - 1) return;
            _items.Clear();
            foreach (var i in _pending) _items[i.ItemId] = i;
            logger.LogInformation("Inventory loaded: {Count} items", _items.Count);
            Interlocked.Exchange(ref _load, null)?.TrySetResult(Items);
            Loaded?.Invoke(this, EventArgs.Empty);
        });
        On("FurniListAddOrUpdate", p =>
        {
            var i = Parsers.ReadInventoryItem(p);
            bool added = !_items.ContainsKey(i.ItemId);
            _items[i.ItemId] = i;
            if (added) ItemAdded?.Invoke(this, i);
        });
        On("FurniListInvalidate", _ => { if (!_items.IsEmpty) LoadAsync(); });
        On("FurniListRemove", p =>
        {
            if (_items.TryRemove(p.ReadInt(), out var i)) ItemRemoved?.Invoke(this, i);
        });
    }

    public IReadOnlyCollection<InventoryItem> Items => _items.Values.ToList();

    public Task<IReadOnlyCollection<InventoryItem>> LoadAsync(CancellationToken cancellationToken = default)
    {
        var load = new TaskCompletionSource<IReadOnlyCollection<InventoryItem>>(TaskCreationOptions.RunContinuationsAsynchronously);
        load = Interlocked.CompareExchange(ref _load, load, null) ?? load;
        _extension.Send(Direction.Out, "RequestFurniInventory");
        return load.Task.WaitAsync(cancellationToken);
    }

    private void On(string name, Action<Packet> handle) => _extension.Intercept(Direction.In, name, e => handle(e.Packet));

    public event EventHandler? Loaded;
    public event EventHandler<InventoryItem>? ItemAdded;
    public event EventHandler<InventoryItem>? ItemRemoved;
}
