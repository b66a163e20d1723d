namespace Britetia.ViewModels;

public sealed class RoomFurniViewModel : ReactiveUI.ReactiveObject
{
    public RoomFurniViewModel(Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Controllers.RoomFurniController roomFurniController, Britetia.Services.Abstractions.IUiContext uiContext, Britetia.Extension.IExtension extension, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager, Britetia.ViewModels.RoomGiftsViewModel roomGiftsViewModel)
    {
    }
}
