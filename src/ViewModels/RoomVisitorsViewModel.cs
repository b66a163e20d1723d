namespace Britetia.ViewModels;

public sealed class RoomVisitorsViewModel : ReactiveUI.ReactiveObject
{
    public RoomVisitorsViewModel(Microsoft.Extensions.Hosting.IHostApplicationLifetime hostApplicationLifetime, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Services.Abstractions.IUiContext uiContext, Britetia.Extension.IExtension extension, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
