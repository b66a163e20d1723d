namespace Britetia.ViewModels;

public sealed class RoomGiftsViewModel : ReactiveUI.ReactiveObject
{
    public RoomGiftsViewModel(Britetia.Extension.IExtension extension, Britetia.Core.GameData.IGameDataManager gameDataManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
