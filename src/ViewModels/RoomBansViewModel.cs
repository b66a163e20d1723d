namespace Britetia.ViewModels;

public sealed class RoomBansViewModel : ReactiveUI.ReactiveObject
{
    public RoomBansViewModel(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Services.Abstractions.IUiContext uiContext, HanumanInstitute.MvvmDialogs.IDialogService dialogService, Britetia.Services.Abstractions.IOperationManager operationManager, Britetia.Extension.IExtension extension, Britetia.Core.Game.RoomManager roomManager, Britetia.Controllers.RoomModerationController roomModerationController)
    {
    }
}
