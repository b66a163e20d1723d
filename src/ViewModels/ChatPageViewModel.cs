namespace Britetia.ViewModels;

public sealed class ChatPageViewModel : ReactiveUI.ReactiveObject
{
    public ChatPageViewModel(Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Services.Abstractions.IClipboardService clipboardService, Britetia.Services.Abstractions.IGameStateService gameStateService, Britetia.Services.Abstractions.IFigureConverterService figureConverterService, Britetia.Core.Game.RoomManager roomManager, Britetia.Core.Game.ProfileManager profileManager)
    {
    }
}
