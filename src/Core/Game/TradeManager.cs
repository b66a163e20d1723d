/*
 * Tracks whether a trade is open and with whom from incoming trade messages, and sends the
 * outgoing requests that open a trade, offer items in it and close it. When a trade opens, the
 * partner is found through RoomManager by checking the two user ids in the message against the
 * logged-in user's id from ProfileManager.
 */
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The open trade and its partner; requests to open, offer in and close one.</summary>
public sealed class TradeManager
{
    private readonly IExtension _extension;

    public TradeManager(IExtension extension, ProfileManager profileManager, RoomManager roomManager, ILoggerFactory loggerFactory)
    {
        _extension = extension;
        var logger = loggerFactory.CreateLogger<TradeManager>();
        On("TradingOpen", p =>
        {
            // The open message carries two user ids with an unused int between them. Whichever id
            // isn't ours is the partner: with ids 10 and 42 and our id 10, the partner is 42. If
            // our own id is unknown, the first id is taken.
            int userId = p.ReadInt(), _ = p.ReadInt(), otherId = p.ReadInt();
            // Partner is null when no avatar in the room has that id.
            Partner = roomManager.GetAvatar((long)(userId == profileManager.UserData?.Id ? otherId : userId));
            IsTrading = true;
            logger.LogInformation("Trade opened with {Partner}", Partner?.Name);
            Opened?.Invoke(this, EventArgs.Empty);
        });
        // A closed trade and a completed trade reset the state the same way.
        foreach (var name in new[] { "TradingClose", "TradingCompleted" })
            On(name, _ =>
            {
                (IsTrading, Partner) = (false, null);
                logger.LogInformation("Trade closed");
                Closed?.Invoke(this, EventArgs.Empty);
            });
    }

    public bool IsTrading { get; private set; }
    public Avatar? Partner { get; private set; }

    public void OpenTrade(Avatar avatar) => _extension.Send(Direction.Out, "OpenTrading", avatar.Index);
    public void Offer(IEnumerable<InventoryItem> items)
    {
        // Item ids are narrowed to int and sent as a count followed by each id.
        var ids = items.Select(i => (int)i.ItemId).ToList();
        _extension.Send(Direction.Out, "AddItemsToTrade", [ids.Count, .. ids]);
    }
    public void Close() => _extension.Send(Direction.Out, "CloseTrading");

    private void On(string name, Action<Packet> handle) => _extension.Intercept(Direction.In, name, e => handle(e.Packet));

    public event EventHandler? Opened;
    public event EventHandler? Closed;
}
