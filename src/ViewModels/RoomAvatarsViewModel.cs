namespace Britetia.ViewModels;

public sealed class RoomAvatarsViewModel : ReactiveUI.ReactiveObject
{
    public RoomAvatarsViewModel(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Services.Abstractions.IUiContext uiContext, HanumanInstitute.MvvmDialogs.IDialogService dialogService, Britetia.Services.Abstractions.IClipboardService clipboardService, Britetia.Services.Abstractions.ILauncherService launcherService, Britetia.Services.Abstractions.IOperationManager operationManager, Britetia.Services.Abstractions.IFigureConverterService figureConverterService, Britetia.Controllers.RoomModerationController roomModerationController, Britetia.ViewModels.WardrobePageViewModel wardrobePageViewModel, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager, Britetia.Core.Game.TradeManager tradeManager)
    {
    }
}
