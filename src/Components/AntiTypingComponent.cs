namespace Britetia.Components;

public sealed class AntiTypingComponent
{
    public AntiTypingComponent(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config)
    {
    }
}
