namespace Britetia.Components;

public sealed class AntiWalkComponent
{
    public AntiWalkComponent(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config)
    {
    }
}
