using Britetia.Extension;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The open trade: its partner and both offers.</summary>
public sealed class TradeManager
{
    public TradeManager(IExtension extension, ProfileManager profileManager, RoomManager roomManager, ILoggerFactory loggerFactory)
    {
    }

    public bool IsTrading { get; private set; }
    public Avatar? Partner { get; private set; }
    public IReadOnlyList<InventoryItem> OwnOffer { get; private set; } = [];
    public IReadOnlyList<InventoryItem> PartnerOffer { get; private set; } = [];

    /// <summary>Asks the game to open a trade with the avatar (OpenTrading).</summary>
    public void OpenTrade(Avatar avatar) { }
    /// <summary>Offers the items in the open trade (AddItemsToTrade).</summary>
    public void Offer(IEnumerable<InventoryItem> items) { }
    public void Close() { }

    public event EventHandler? Opened;
    public event EventHandler? Updated;
    /// <summary>Raised when the trade closed or completed.</summary>
    public event EventHandler? Closed;
}
