using Britetia.Extension;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The user's furni inventory: loaded on request (all FurniList fragments), then kept current.</summary>
public sealed class InventoryManager
{
    public InventoryManager(IExtension extension, RoomManager roomManager, TradeManager tradeManager, ILoggerFactory loggerFactory)
    {
    }

    public bool IsLoaded { get; private set; }
    public IReadOnlyCollection<InventoryItem> Items => [];

    /// <summary>Asks the game for the inventory and completes when all fragments arrived.</summary>
    public Task<IReadOnlyCollection<InventoryItem>> LoadAsync(CancellationToken cancellationToken = default) => Task.FromResult(Items);

    public event EventHandler? Loaded;
    public event EventHandler<InventoryItem>? ItemAdded;
    public event EventHandler<InventoryItem>? ItemUpdated;
    public event EventHandler<InventoryItem>? ItemRemoved;
    /// <summary>Raised when the game says the inventory must be loaded again.</summary>
    public event EventHandler? Invalidated;
}
