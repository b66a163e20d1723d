namespace Britetia.Components;

public sealed class DoorbellComponent
{
    public DoorbellComponent(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Components.XabbotComponent xabbotComponent, Britetia.Core.Game.FriendManager friendManager)
    {
    }
}
