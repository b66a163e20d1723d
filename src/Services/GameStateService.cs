/*
 * Gathers the extension, the game data and the per-area managers behind one IGameStateService, so
 * consumers take a single dependency instead of seven.
 */
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Extension;
using Britetia.Services.Abstractions;

using Microsoft.Extensions.Logging;

namespace Britetia.Services;

public sealed class GameStateService(IExtension extension, IGameDataManager gameDataManager, ProfileManager profileManager,
    FriendManager friendManager, InventoryManager inventoryManager, RoomManager roomManager, TradeManager tradeManager,
    ILoggerFactory loggerFactory) : IGameStateService
{
    /// <summary>
    /// Nothing is created or cached here; every getter returns the same instance the container
    /// injected.
    /// </summary>
    public IExtension Extension => extension;
    public IGameDataManager GameData => gameDataManager;
    public ProfileManager Profile => profileManager;
    public FriendManager Friends => friendManager;
    public InventoryManager Inventory => inventoryManager;
    public RoomManager Room => roomManager;
    public TradeManager Trade => tradeManager;
}
