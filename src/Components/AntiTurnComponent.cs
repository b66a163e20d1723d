namespace Britetia.Components;

public sealed class AntiTurnComponent
{
    public AntiTurnComponent(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config)
    {
    }
}
