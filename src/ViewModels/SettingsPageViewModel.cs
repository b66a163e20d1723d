namespace Britetia.ViewModels;

public sealed class SettingsPageViewModel : ReactiveUI.ReactiveObject
{
    public SettingsPageViewModel(Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config)
    {
    }
}
