/*
 * Keeps a gift list derived from the room's furni: RoomFurniViewModel calls Sync after each
 * refresh, and Sync adds or removes GiftViewModel rows by furni id. Each GiftViewModel reads
 * sender, message and product details from its furni's data map and resolves the product through
 * the game data manager. LocateGiftCmd hides every other visible item for three seconds so the
 * chosen gift stands out.
 */
using System.Collections.ObjectModel;

using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Extension;

using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>The gifts among the room's floor items: peek at their contents, locate one in the room.</summary>
public sealed class RoomGiftsViewModel : ReactiveObject
{
    /// <summary>
    /// A floor item counts as a gift when its data map holds any of these keys.
    /// </summary>
    private static readonly string[] GiftKeys = ["MESSAGE", "PURCHASER_NAME", "PRODUCT_CODE"];
    private readonly RoomManager _room;
    private GiftViewModel? _targetGift;

    public RoomGiftsViewModel(IExtension extension, IGameDataManager gameDataManager, RoomManager roomManager)
    {
        (GameData, _room) = (gameDataManager, roomManager);
        Gifts.CollectionChanged += (_, _) => this.RaisePropertyChanged(nameof(IsEmpty));
        PeekAllCmd = ReactiveCommand.Create(() => { foreach (var g in Gifts.Where(g => g.CanPeek)) g.Peek(); });
        LocateGiftCmd = ReactiveCommand.CreateFromTask<GiftViewModel?>(LocateAsync);
    }

    internal IGameDataManager GameData { get; }
    public ObservableCollection<GiftViewModel> Gifts { get; } = [];
    public bool IsEmpty => Gifts.Count == 0;
    public GiftViewModel? TargetGift { get => _targetGift; set => this.RaiseAndSetIfChanged(ref _targetGift, value); }
    public ReactiveCommand<RxVoid, RxVoid> PeekAllCmd { get; }
    public ReactiveCommand<GiftViewModel?, RxVoid> LocateGiftCmd { get; }

    internal void Sync(IEnumerable<Furni> furni)
    {
        // Ids of the gifts now present; existing rows whose id is found are kept and taken out of
        // the set, so only new ids are added below.
        var gifts = furni.Where(f => f.Type == ItemType.Floor && GiftKeys.Any(f.Data.Map.ContainsKey)).Select(f => f.Id).ToHashSet();
        foreach (var g in Gifts.Where(g => !gifts.Remove(g.Furni.Id)).ToList()) Gifts.Remove(g);
        foreach (var f in furni.Where(f => gifts.Contains(f.Id) && f.Type == ItemType.Floor)) Gifts.Add(new GiftViewModel(f, GameData));
    }

    private async Task LocateAsync(GiftViewModel? gift)
    {
        if (gift is null) return;
        // Items already hidden are left out, so they stay hidden after the reveal.
        var others = _room.Furni.Where(f => f != gift.Furni && !f.IsHidden).ToList();
        var roomId = _room.CurrentRoomId;
        foreach (var f in others) _room.HideFurni(f);
        await Task.Delay(3000);
        // Restores the items only if the user is still in the same room.
        if (_room.CurrentRoomId == roomId) foreach (var f in others) _room.ShowFurni(f);
    }
}

/// <summary>A gift in the room: its sender and message, and its contents once peeked.</summary>
public sealed class GiftViewModel : ReactiveObject
{
    private readonly IGameDataManager _gameData;
    private bool _isPeeking;

    public GiftViewModel(Furni furni, IGameDataManager gameData)
    {
        (Furni, _gameData) = (furni, gameData);
        PeekCmd = ReactiveCommand.Create(Peek);
    }

    public Furni Furni { get; }
    /// <summary>
    /// Missing keys read as the empty string, which also makes CanPeek false when there is no
    /// product code.
    /// </summary>
    private string Get(string key) => Furni.Data.Map.TryGetValue(key, out var v) ? v : "";
    public string SenderName => Get("PURCHASER_NAME");
    public string SenderFigure => Get("PURCHASER_FIGURE");
    public string Message => Get("MESSAGE");
    public string ProductCode => Get("PRODUCT_CODE");
    public bool CanPeek => ProductCode != "";
    public bool IsPeeking { get => _isPeeking; private set => this.RaiseAndSetIfChanged(ref _isPeeking, value); }
    private FurniInfo? Info => _gameData.GetFurni(ProductCode);
    /// <summary>
    /// Falls back to the product code when the game data has no entry or an empty name.
    /// </summary>
    public string ItemName => Info is { Name.Length: > 0 } i ? i.Name : ProductCode;
    public string? ItemImageUrl => FurniViewModel.IconUrl(_gameData, Info);
    public string ExtraParameter => Get("EXTRA_PARAM");
    public bool IsTrophy => Info?.Category == "trophy" || ProductCode.Contains("trophy");
    /// <summary>
    /// Trophy data is tab-separated: for parts a, b, c the message is c and the date b; with fewer
    /// than three parts the date is empty.
    /// </summary>
    private string[] TrophyParts => IsTrophy ? ExtraParameter.Split('\t') : [];
    public string TrophyMessage => TrophyParts.LastOrDefault() ?? "";
    public string TrophyDate => TrophyParts.Length > 2 ? TrophyParts[1] : "";
    public ReactiveCommand<RxVoid, RxVoid> PeekCmd { get; }

    /// <summary>
    /// Only sets the flag; nothing is sent to the game.
    /// </summary>
    public void Peek() => IsPeeking = true;
}
