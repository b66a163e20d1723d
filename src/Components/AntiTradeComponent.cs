namespace Britetia.Components;

/// <summary>Closes at once a trade another user opens with the user.</summary>
public sealed class AntiTradeComponent : Component
{
    public AntiTradeComponent(IExtension extension, IConfigProvider<AppConfig> config, ProfileManager profileManager, RoomManager roomManager, TradeManager tradeManager) : base(config) =>
        extension.Intercept(Direction.In, "TradingOpen", e =>
        {
            if (IsActive && e.Packet.ReadInt() != profileManager.UserData?.Id) tradeManager.Close();
        });
}
