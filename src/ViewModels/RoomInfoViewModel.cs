namespace Britetia.ViewModels;

public sealed class RoomInfoViewModel : ReactiveUI.ReactiveObject
{
    public RoomInfoViewModel(Britetia.Extension.IExtension extension, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
