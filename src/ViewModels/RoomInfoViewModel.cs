using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;

using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>The current room's data and thumbnail; loading while entering until the data arrives (J5).</summary>
public sealed class RoomInfoViewModel : ReactiveObject
{
    private readonly IExtension _extension;
    private readonly RoomManager _room;
    private bool _isInRoom, _isLoading;
    private IRoomData? _data;
    private string? _thumbnailUrl;

    public RoomInfoViewModel(IExtension extension, RoomManager roomManager)
    {
        (_extension, _room) = (extension, roomManager);
        roomManager.Entering += (_, _) => Update();
        roomManager.Entered += (_, _) => Update();
        roomManager.DataUpdated += (_, _) => Update();
        roomManager.Left += (_, _) => Update();
    }

    public bool IsInRoom { get => _isInRoom; private set => this.RaiseAndSetIfChanged(ref _isInRoom, value); }
    public bool IsLoading { get => _isLoading; private set => this.RaiseAndSetIfChanged(ref _isLoading, value); }
    public IRoomData? Data { get => _data; private set => this.RaiseAndSetIfChanged(ref _data, value); }
    public string? ThumbnailUrl { get => _thumbnailUrl; private set => this.RaiseAndSetIfChanged(ref _thumbnailUrl, value); }

    private void Update()
    {
        var present = _room.IsEnteringRoom || _room.IsInRoom;
        Data = present ? _room.Data : null;
        IsInRoom = present;
        IsLoading = present && Data is null;
        ThumbnailUrl = present ? Hotel.ThumbnailUrl(_extension.Host, _room.CurrentRoomId) : null;
    }
}
