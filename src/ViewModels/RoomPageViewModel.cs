namespace Britetia.ViewModels;

public sealed class RoomPageViewModel : ReactiveUI.ReactiveObject
{
    public RoomPageViewModel(Britetia.Core.Game.RoomManager roomManager, Britetia.ViewModels.RoomInfoViewModel roomInfoViewModel, Britetia.ViewModels.RoomAvatarsViewModel roomAvatarsViewModel, Britetia.ViewModels.RoomVisitorsViewModel roomVisitorsViewModel, Britetia.ViewModels.RoomBansViewModel roomBansViewModel, Britetia.ViewModels.RoomFurniViewModel roomFurniViewModel)
    {
    }
}
