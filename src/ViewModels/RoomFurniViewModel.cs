/*
 * Mirrors the room's furni into _all from the room manager's events and shows the entries that
 * pass the text and area filters in Furni. Every change goes through OnUi, which applies it on the
 * UI context and then runs Apply, so the visible list, the gift list and EmptyStatus are
 * recomputed together. Context-menu commands act on ContextSelection through the furni controller.
 * A self-rearming timer reapplies the filter periodically when auto refresh and an area filter are
 * both on.
 */
using System.Collections.ObjectModel;

using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Services.Abstractions;

using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>The room's floor and wall furni, filtered, with the furni operations of the context menu.</summary>
public sealed class RoomFurniViewModel : ReactiveObject
{
    private readonly RoomFurniController _controller;
    private readonly RoomManager _room;
    /// <summary>
    /// Keyed by type and id together, so a floor item and a wall item with the same id are separate
    /// entries.
    /// </summary>
    private readonly Dictionary<(ItemType, long), FurniViewModel> _all = [];
    private readonly Timer _timer;
    private string _filterText = "", _emptyStatus = "";
    private (Tile A, Tile B)? _filterArea;
    private bool _isAutoRefreshEnabled;
    private IList<FurniViewModel> _contextSelection = [];

    public RoomFurniViewModel(IConfigProvider<AppConfig> config, RoomFurniController roomFurniController, IUiContext uiContext, IExtension extension, ProfileManager profileManager, RoomManager roomManager, RoomGiftsViewModel roomGiftsViewModel)
    {
        (_controller, _room, Gifts) = (roomFurniController, roomManager, roomGiftsViewModel);
        void OnUi(Action change) => uiContext.Invoke(() => { change(); Apply(); });
        roomManager.FurniLoaded += (_, l) => OnUi(() => { foreach (var f in l) Put(f); });
        roomManager.FurniAdded += (_, f) => OnUi(() => Put(f));
        roomManager.FurniRemoved += (_, f) => OnUi(() => _all.Remove((f.Type, f.Id)));
        // Updates refresh the existing row in place without rerunning the filter; items not in
        // _all are ignored.
        roomManager.FurniUpdated += (_, f) => uiContext.Invoke(() => _all.GetValueOrDefault((f.Type, f.Id))?.Update());
        roomManager.Entering += (_, _) => OnUi(_all.Clear);
        roomManager.Left += (_, _) => OnUi(_all.Clear);
        Operations.PropertyChanged += (_, _) => uiContext.Invoke(() => { this.RaisePropertyChanged(nameof(IsLoading)); this.RaisePropertyChanged(nameof(LoadingStatus)); });
        // Once game data loads, every entry is rebuilt so its view model is created with the
        // loaded data, and the gifts are cleared so the Sync inside Apply recreates them too.
        Gifts.GameData.Loaded += (_, _) => OnUi(() => { foreach (var f in _all.Values.ToList()) Put(f.Furni); Gifts.Gifts.Clear(); });
        // Picks up furni already present in the room when this view model is created.
        OnUi(() => { foreach (var f in roomManager.Furni) Put(f); });

        IEnumerable<Furni> Selection() => ContextSelection.Select(f => f.Furni).ToList();
        ShowCmd = ReactiveCommand.Create(() => _controller.Show(Selection()));
        HideCmd = ReactiveCommand.Create(() => _controller.Hide(Selection()));
        ToggleCmd = ReactiveCommand.CreateFromTask(() => _controller.ToggleAsync(Selection()));
        // Enabled only while the selection contains at least one floor item.
        RotateCmd = ReactiveCommand.CreateFromTask<Directions, bool>(d => _controller.RotateAsync(Selection(), d),
            this.WhenAnyValue(x => x.ContextSelection, s => s.Any(f => f.Furni.Type == ItemType.Floor)));
        MoveCmd = ReactiveCommand.CreateFromTask(() => _controller.MoveAsync(Selection()));
        PickupCmd = ReactiveCommand.CreateFromTask(() => _controller.PickupAsync(Selection()));
        EjectCmd = ReactiveCommand.CreateFromTask(() => _controller.EjectAsync(Selection()));
        CancelLoadCommand = ReactiveCommand.Create(() => { Operations.Cancel(); });
        RefreshCmd = ReactiveCommand.Create(Apply);
        // Toggles: with an area set it clears it, otherwise it awaits a new area selection from
        // the controller.
        SelectFilterAreaCmd = ReactiveCommand.CreateFromTask(async () => { FilterArea = FilterArea is null ? await _controller.SelectAreaAsync() : null; });
        // One-shot timer rearmed after each tick with the configured interval, so ticks never
        // overlap and a changed interval applies from the next tick.
        _timer = new Timer(_ =>
        {
            if (IsAutoRefreshEnabled && IsDynamicFilterEnabled) uiContext.Invoke(Apply);
            _timer!.Change(config.Value.Room.Furni.DynamicFilterRefreshInterval, Timeout.Infinite);
        }, null, config.Value.Room.Furni.DynamicFilterRefreshInterval, Timeout.Infinite);
    }

    private IOperationManager Operations => _controller.Operations;
    public RoomGiftsViewModel Gifts { get; }
    public ObservableCollection<FurniViewModel> Furni { get; } = [];
    public string EmptyStatus { get => _emptyStatus; private set => this.RaiseAndSetIfChanged(ref _emptyStatus, value); }
    public string FilterText { get => _filterText; set { this.RaiseAndSetIfChanged(ref _filterText, value); Apply(); } }
    public (Tile A, Tile B)? FilterArea
    {
        get => _filterArea;
        set { this.RaiseAndSetIfChanged(ref _filterArea, value); this.RaisePropertyChanged(nameof(IsDynamicFilterEnabled)); Apply(); }
    }
    public bool IsDynamicFilterEnabled => FilterArea is not null;
    public bool IsAutoRefreshEnabled { get => _isAutoRefreshEnabled; set => this.RaiseAndSetIfChanged(ref _isAutoRefreshEnabled, value); }
    public IList<FurniViewModel> ContextSelection { get => _contextSelection; set => this.RaiseAndSetIfChanged(ref _contextSelection, value); }
    public bool IsLoading => Operations.IsRunning;
    public string LoadingStatus => Operations.Status;

    public ReactiveCommand<RxVoid, RxVoid> ShowCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> HideCmd { get; }
    public ReactiveCommand<RxVoid, bool> ToggleCmd { get; }
    public ReactiveCommand<Directions, bool> RotateCmd { get; }
    public ReactiveCommand<RxVoid, bool> MoveCmd { get; }
    public ReactiveCommand<RxVoid, bool> PickupCmd { get; }
    public ReactiveCommand<RxVoid, bool> EjectCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> CancelLoadCommand { get; }
    public ReactiveCommand<RxVoid, RxVoid> RefreshCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> SelectFilterAreaCmd { get; }

    private void Put(Furni f) => _all[(f.Type, f.Id)] = new FurniViewModel(f, Gifts.GameData);

    /// <summary>
    /// Inclusive range test with the bounds in either order, e.g. Between(5, 8, 3) checks 3 &lt;= 5
    /// &lt;= 8 and is true.
    /// </summary>
    private static bool Between(int v, int a, int b) => v >= Math.Min(a, b) && v <= Math.Max(a, b);

    /// <summary>
    /// Text matches name, identifier or owner case-insensitively. With an area set, only floor
    /// items inside its rectangle (corners included) pass, so wall items are hidden.
    /// </summary>
    private bool Matches(FurniViewModel f) =>
        (FilterText == "" || new[] { f.Name, f.Identifier, f.Owner }.Any(s => s.Contains(FilterText, StringComparison.OrdinalIgnoreCase)))
        && (FilterArea is not var (a, b) || f.Furni.Type == ItemType.Floor && Between(f.Furni.Location.X, a.X, b.X) && Between(f.Furni.Location.Y, a.Y, b.Y));

    private void Apply()
    {
        // Updates Furni in place: rows still matching are kept and taken out of the set, the rest
        // are removed, and whatever remains in the set is appended.
        var shown = _all.Values.Where(Matches).ToHashSet();
        // Walks backwards so RemoveAt does not shift the indices still to visit.
        for (int i = Furni.Count - 1; i >= 0; i--)
            if (!shown.Remove(Furni[i])) Furni.RemoveAt(i);
        foreach (var f in shown) Furni.Add(f);
        Gifts.Sync(_all.Values.Select(f => f.Furni));
        // Status in priority order: empty when anything is shown, then a filter message when furni
        // exist, then whether the user is in a room.
        EmptyStatus = Furni.Count > 0 ? "" : _all.Count > 0 ? "No furni match the filter" : _room.IsInRoom ? "No furni in the room" : "Not in a room";
    }
}
