using System.Collections.ObjectModel;
using System.ComponentModel;

using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Services.Abstractions;

using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>A rectangle of tiles, from two corners.</summary>
public sealed record FurniArea(Tile A, Tile B)
{
    public bool Contains(Tile t) => t.X >= Math.Min(A.X, B.X) && t.X <= Math.Max(A.X, B.X) && t.Y >= Math.Min(A.Y, B.Y) && t.Y <= Math.Max(A.Y, B.Y);
    public override string ToString() => $"({A.X},{A.Y})-({B.X},{B.Y})";
}

/// <summary>The room's floor and wall furni, filtered, with the furni operations of the context menu.</summary>
public sealed class RoomFurniViewModel : ReactiveObject
{
    private readonly IConfigProvider<AppConfig> _config;
    private readonly RoomFurniController _controller;
    private readonly IUiContext _ui;
    private readonly RoomManager _room;
    private readonly Dictionary<(ItemType, long), FurniViewModel> _all = [];
    private readonly Timer _timer;
    private string _filterText = "", _emptyStatus = "";
    private FurniArea? _filterArea;
    private bool _isAutoRefreshEnabled;
    private IList<FurniViewModel> _contextSelection = [];

    public RoomFurniViewModel(IConfigProvider<AppConfig> config, RoomFurniController roomFurniController, IUiContext uiContext, IExtension extension, ProfileManager profileManager, RoomManager roomManager, RoomGiftsViewModel roomGiftsViewModel)
    {
        (_config, _controller, _ui, _room, Gifts) = (config, roomFurniController, uiContext, roomManager, roomGiftsViewModel);
        roomManager.FurniLoaded += (_, l) => OnUi(() => { foreach (var f in l) Put(f); });
        roomManager.FurniAdded += (_, f) => OnUi(() => Put(f));
        roomManager.FurniRemoved += (_, f) => OnUi(() => _all.Remove((f.Type, f.Id)));
        roomManager.FurniUpdated += (_, f) => _ui.Invoke(() => { if (_all.TryGetValue((f.Type, f.Id), out var vm)) vm.Update(); });
        roomManager.Entering += (_, _) => OnUi(_all.Clear);
        roomManager.Left += (_, _) => OnUi(_all.Clear);
        roomFurniController.Operations.PropertyChanged += (_, _) => _ui.Invoke(() => { this.RaisePropertyChanged(nameof(IsLoading)); this.RaisePropertyChanged(nameof(LoadingStatus)); });
        OnUi(() => { foreach (var f in roomManager.Furni) Put(f); });

        IEnumerable<Furni> Selection() => ContextSelection.Select(f => f.Furni).ToList();
        ShowCmd = ReactiveCommand.Create(() => { _controller.Show(Selection()); Update(); });
        HideCmd = ReactiveCommand.Create(() => { _controller.Hide(Selection()); Update(); });
        ToggleCmd = ReactiveCommand.CreateFromTask(() => _controller.ToggleAsync(Selection()));
        RotateCmd = ReactiveCommand.CreateFromTask<Directions, bool>(d => _controller.RotateAsync(Selection(), d),
            this.WhenAnyValue(x => x.ContextSelection, s => s.Any(f => f.Furni.Type == ItemType.Floor)));
        MoveCmd = ReactiveCommand.CreateFromTask(() => _controller.MoveAsync(Selection()));
        PickupCmd = ReactiveCommand.CreateFromTask(() => _controller.PickupAsync(Selection()));
        EjectCmd = ReactiveCommand.CreateFromTask(() => _controller.EjectAsync(Selection()));
        CancelLoadCommand = ReactiveCommand.Create(() => { _controller.Operations.Cancel(); });
        RefreshCmd = ReactiveCommand.Create(Apply);
        SelectFilterAreaCmd = ReactiveCommand.CreateFromTask(async () =>
            FilterArea = FilterArea is null && await _controller.SelectAreaAsync() is var (a, b) ? new FurniArea(a, b) : null);
        _timer = new Timer(_ =>
        {
            if (IsAutoRefreshEnabled && IsDynamicFilterEnabled) _ui.Invoke(Apply);
            _timer!.Change(_config.Value.Room.Furni.DynamicFilterRefreshInterval, Timeout.Infinite);
        }, null, config.Value.Room.Furni.DynamicFilterRefreshInterval, Timeout.Infinite);
    }

    public RoomGiftsViewModel Gifts { get; }
    public ObservableCollection<FurniViewModel> Furni { get; } = [];
    public string EmptyStatus { get => _emptyStatus; private set => this.RaiseAndSetIfChanged(ref _emptyStatus, value); }
    public string FilterText { get => _filterText; set { this.RaiseAndSetIfChanged(ref _filterText, value); Apply(); } }
    public FurniArea? FilterArea
    {
        get => _filterArea;
        set { this.RaiseAndSetIfChanged(ref _filterArea, value); this.RaisePropertyChanged(nameof(IsDynamicFilterEnabled)); Apply(); }
    }
    public bool IsDynamicFilterEnabled => FilterArea is not null;
    public bool IsAutoRefreshEnabled { get => _isAutoRefreshEnabled; set => this.RaiseAndSetIfChanged(ref _isAutoRefreshEnabled, value); }
    public IList<FurniViewModel> ContextSelection { get => _contextSelection; set => this.RaiseAndSetIfChanged(ref _contextSelection, value); }
    public bool IsLoading => _controller.Operations.IsRunning;
    public string LoadingStatus => _controller.Operations.Status;

    public ReactiveCommand<RxVoid, RxVoid> ShowCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> HideCmd { get; }
    public ReactiveCommand<RxVoid, bool> ToggleCmd { get; }
    public ReactiveCommand<Directions, bool> RotateCmd { get; }
    public ReactiveCommand<RxVoid, bool> MoveCmd { get; }
    public ReactiveCommand<RxVoid, bool> PickupCmd { get; }
    public ReactiveCommand<RxVoid, bool> EjectCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> CancelLoadCommand { get; }
    public ReactiveCommand<RxVoid, RxVoid> RefreshCmd { get; }
    public ReactiveCommand<RxVoid, FurniArea?> SelectFilterAreaCmd { get; }

    private void OnUi(Action change) => _ui.Invoke(() => { change(); Apply(); });
    private void Put(Furni f) => _all[(f.Type, f.Id)] = new FurniViewModel(f, Gifts.GameData);
    private void Update() { foreach (var f in ContextSelection) f.Update(); }

    private bool Matches(FurniViewModel f) =>
        (FilterText == "" || new[] { f.Name, f.Identifier, f.Owner }.Any(s => s.Contains(FilterText, StringComparison.OrdinalIgnoreCase)))
        && (FilterArea is null || f.Furni.Type == ItemType.Floor && FilterArea.Contains(f.Furni.Location));

    /// <summary>Shows the furni that match the filter, keeping the rows that stay.</summary>
    private void Apply()
    {
        var shown = _all.Values.Where(Matches).ToHashSet();
        for (int i = Furni.Count - 1; i >= 0; i--)
            if (!shown.Remove(Furni[i])) Furni.RemoveAt(i);
        foreach (var f in shown) Furni.Add(f);
        Gifts.Sync(_all.Values.Select(f => f.Furni));
        EmptyStatus = Furni.Count > 0 ? "" : _all.Count == 0 ? (_room.IsInRoom ? "No furni in the room" : "Not in a room") : "No furni match the filter";
    }
}
