using Britetia.Configuration;
using Britetia.Services.Abstractions;

namespace Britetia.ViewModels;

/// <summary>The Settings page: edits the program's AppConfig.</summary>
public sealed class SettingsPageViewModel(IConfigProvider<AppConfig> config) : ReactiveUI.ReactiveObject
{
    public AppConfig Config => config.Value;
}
