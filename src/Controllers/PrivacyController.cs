namespace Britetia.Controllers;

public sealed class PrivacyController
{
    public PrivacyController(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Core.Game.ProfileManager profileManager)
    {
    }
}
