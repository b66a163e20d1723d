/*
 * Tracks the current room's data and thumbnail URL by recomputing everything from the room manager
 * on entering, entered, data-update and leave events.
 */
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Extension;

using ReactiveUI;
using Splat;

namespace Britetia.ViewModels;

/// <summary>The current room's data and thumbnail; loading while entering until the data arrives.</summary>
public sealed class RoomInfoViewModel : ReactiveObject
{
    private bool _isInRoom, _isLoading;
    private IRoomData? _data;
    private string? _thumbnailUrl;

    public RoomInfoViewModel(IExtension extension, RoomManager roomManager)
    {
        void Update()
        {
            // Entering counts as being in the room, so IsLoading is true from entering until the
            // room data arrives.
            IsInRoom = roomManager.IsEnteringRoom || roomManager.IsInRoom;
            Data = IsInRoom ? roomManager.Data : null;
            IsLoading = IsInRoom && Data is null;
            // The thumbnail base comes from the game data variable when available. Otherwise it is
            // built from the host's first dot-separated label with its "game-" prefix removed.
            var thumbnails = Locator.Current.GetService<IGameDataManager>()?.Variables.GetValueOrDefault("navigator.thumbnail.url_base")
                ?? $"https://habbo-stories-content.s3.amazonaws.com/navigator-thumbnail/hh{extension.Host.Split('.')[0].Replace("game-", "")}/";
            // The thumbnail file is named after the current room id.
            ThumbnailUrl = IsInRoom ? $"{thumbnails}{roomManager.CurrentRoomId}.png" : null;
        }
        roomManager.Entering += (_, _) => Update();
        roomManager.Entered += (_, _) => Update();
        roomManager.DataUpdated += (_, _) => Update();
        roomManager.Left += (_, _) => Update();
    }

    public bool IsInRoom { get => _isInRoom; private set => this.RaiseAndSetIfChanged(ref _isInRoom, value); }
    public bool IsLoading { get => _isLoading; private set => this.RaiseAndSetIfChanged(ref _isLoading, value); }
    public IRoomData? Data { get => _data; private set => this.RaiseAndSetIfChanged(ref _data, value); }
    public string? ThumbnailUrl { get => _thumbnailUrl; private set => this.RaiseAndSetIfChanged(ref _thumbnailUrl, value); }
}
