/*
 * Groups the room tabs' view models under one page so the view can bind each tab to its own
 * property; it holds no state or logic of its own.
 */
using Britetia.Core.Game;

using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>The Room page: its info, avatars, visitors, bans and furni tabs.</summary>
public sealed class RoomPageViewModel : ReactiveObject
{
    /// <summary>
    /// Each tab view model is injected and exposed as it is.
    /// </summary>
    public RoomPageViewModel(RoomManager roomManager, RoomInfoViewModel roomInfoViewModel, RoomAvatarsViewModel roomAvatarsViewModel,
        RoomVisitorsViewModel roomVisitorsViewModel, RoomBansViewModel roomBansViewModel, RoomFurniViewModel roomFurniViewModel) =>
        (RoomInfo, RoomAvatars, RoomVisitors, RoomBans, RoomFurni) = (roomInfoViewModel, roomAvatarsViewModel, roomVisitorsViewModel, roomBansViewModel, roomFurniViewModel);

    public RoomInfoViewModel RoomInfo { get; }
    public RoomAvatarsViewModel RoomAvatars { get; }
    public RoomVisitorsViewModel RoomVisitors { get; }
    public RoomBansViewModel RoomBans { get; }
    public RoomFurniViewModel RoomFurni { get; }
}
