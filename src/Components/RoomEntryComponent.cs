namespace Britetia.Components;

public sealed class RoomEntryComponent
{
    public RoomEntryComponent(Britetia.Extension.IExtension extension, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Services.Abstractions.IAppPathProvider appPathProvider, HanumanInstitute.MvvmDialogs.IDialogService dialogService)
    {
    }
}
