namespace Britetia.Components;

public sealed class AntiIdleComponent
{
    public AntiIdleComponent(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
