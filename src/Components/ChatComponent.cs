namespace Britetia.Components;

public sealed class ChatComponent
{
    public ChatComponent(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Core.GameData.IGameDataManager gameDataManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
