/*
 * Mirrors FriendManager into _all, keyed by friend id, and rebuilds the visible Friends list from
 * it on every change. Manager events are marshalled to the UI thread, and the filter and
 * online-only setters also trigger a rebuild. The commands send RemoveFriend after a yes/no
 * confirmation, and FollowFriend for a single friend, through the interceptor.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls.Selection;
using Britetia.Interceptor;
using Humanizer;
using HanumanInstitute.MvvmDialogs;
using HanumanInstitute.MvvmDialogs.FrameworkDialogs;
using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>The friend list: filter, online only, remove the selected friends, follow one.</summary>
public sealed class FriendsPageViewModel : ReactiveObject
{
    /// <summary>
    /// Holds every friend regardless of the filter; it is the source for each Refresh.
    /// </summary>
    private readonly Dictionary<long, FriendViewModel> _all = [];
    private readonly IFigureConverterService _figures;
    /// <summary>
    /// IsLoading starts true and only turns false once the first Reset completes.
    /// </summary>
    private bool _isLoading = true, _showOnlineOnly;
    private string _filterText = "";

    public FriendsPageViewModel(IUiContext uiContext, IDialogService dialogService, IInterceptor interceptor, IFigureConverterService figureConverterService, FriendManager friendManager)
    {
        _figures = figureConverterService;
        RemoveFriendsCmd = ReactiveCommand.CreateFromTask(async () =>
        {
            // Ids are narrowed to int for the packet.
            var ids = Selection.SelectedItems.OfType<FriendViewModel>().Select(f => (int)f.Id).ToList();
            if (ids.Count == 0) return;
            var owner = dialogService.DialogManager.GetMainWindow()?.ViewModel ?? this;
            // The packet carries the count followed by each id; for example, friends 5 and 9 are
            // sent as [2, 5, 9].
            if (await dialogService.ShowMessageBoxAsync(owner, $"Remove {"friend".ToQuantity(ids.Count)}?", "Remove friends", MessageBoxButton.YesNo) == true)
                interceptor.Send(Direction.Out, "RemoveFriend", [ids.Count, .. ids]);
        });
        FollowFriendCmd = ReactiveCommand.Create<FriendViewModel>(f => interceptor.Send(Direction.Out, "FollowFriend", (int)f.Id));
        void Reset()
        {
            // The snapshot is taken on the calling thread, before the work moves to the UI thread.
            var friends = friendManager.Friends.ToList();
            uiContext.Invoke(() =>
            {
                _all.Clear();
                // Each Set also calls Refresh, so resetting n friends rebuilds the visible list n
                // times.
                friends.ForEach(Set);
                IsLoading = false;
            });
        }
        friendManager.Loaded += (_, _) => Reset();
        friendManager.FriendAdded += (_, f) => uiContext.Invoke(() => Set(f));
        friendManager.FriendUpdated += (_, f) => uiContext.Invoke(() => Set(f));
        friendManager.FriendRemoved += (_, f) => uiContext.Invoke(() => { _all.Remove(f.Id); Refresh(); });
        // Covers friends that were already loaded before this view model existed; otherwise the
        // Loaded event does the first fill.
        if (friendManager.IsLoaded) Reset();
    }

    public ObservableCollection<FriendViewModel> Friends { get; } = [];
    public SelectionModel<FriendViewModel> Selection { get; } = new() { SingleSelect = false };
    public ReactiveCommand<RxVoid, RxVoid> RemoveFriendsCmd { get; }
    public ReactiveCommand<FriendViewModel, RxVoid> FollowFriendCmd { get; }

    public bool IsLoading { get => _isLoading; private set => this.RaiseAndSetIfChanged(ref _isLoading, value); }

    public string FilterText
    {
        get => _filterText;
        set { this.RaiseAndSetIfChanged(ref _filterText, value); Refresh(); }
    }

    public bool ShowOnlineOnly
    {
        get => _showOnlineOnly;
        set { this.RaiseAndSetIfChanged(ref _showOnlineOnly, value); Refresh(); }
    }

    private void Set(Friend friend)
    {
        // Adds and updates both replace the entry by id, so a repeated add never creates a
        // duplicate.
        _all[friend.Id] = new FriendViewModel(friend.Id, friend.Name, friend.Motto, _figures.ToModernFigure(friend.Figure), friend.IsOnline);
        Refresh();
    }

    private void Refresh()
    {
        Friends.Clear();
        // Online friends come first, then friends sorted by name ignoring case. An empty
        // FilterText matches every name.
        foreach (var f in _all.Values.Where(f => (!ShowOnlineOnly || f.IsOnline) && f.Name.Contains(FilterText, StringComparison.OrdinalIgnoreCase))
                     .OrderByDescending(f => f.IsOnline).ThenBy(f => f.Name, StringComparer.OrdinalIgnoreCase))
            Friends.Add(f);
    }
}

public sealed record FriendViewModel(long Id, string Name, string Motto, string Figure, bool IsOnline);
