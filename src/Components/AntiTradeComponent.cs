namespace Britetia.Components;

public sealed class AntiTradeComponent
{
    public AntiTradeComponent(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager, Britetia.Core.Game.TradeManager tradeManager)
    {
    }
}
