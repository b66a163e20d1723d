/*
 * Groups inventory items by type and kind into InventoryKind rows, rebuilt on the UI thread after
 * every load, add or remove, and refreshes the photo tab from the same items. Offering goes
 * through OfferAsync, which needs an open trade. On Shockwave it sends one AddItemToTrade per item
 * at the configured interval, inside an operation. Placing asks the placement factory for clicked
 * tiles and hands them to the placement controller under the same one-at-a-time operation guard.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls.Selection;
using Avalonia.Threading;
using Britetia.Controllers;
using Britetia.Core.GameData;
using FluentAvalonia.UI.Controls;
using HanumanInstitute.MvvmDialogs;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>The items of one kind in the inventory.</summary>
public sealed record InventoryKind(ItemType Type, int Kind, string Name, string? Icon, IReadOnlyList<InventoryItem> Items)
{
    public int Count => Items.Count;
}

/// <summary>The inventory grouped by kind: load it, offer items in the open trade, place them in the room; its photos.</summary>
public sealed class InventoryViewModel : ReactiveObject
{
    private readonly IExtension _extension;
    private readonly ILogger _logger;
    private readonly IConfigProvider<AppConfig> _config;
    private readonly IOperationManager _operationManager;
    private readonly FurniPlacementController _placementController;
    private readonly IPlacementFactory _placementFactory;
    private readonly TradeManager _trade;

    public InventoryViewModel(IExtension extension, ILoggerFactory loggerFactory, IConfigProvider<AppConfig> config, IDialogService dialogService, IHabboApi habboApi, IOperationManager operationManager, FurniPlacementController furniPlacementController, IPlacementFactory placementFactory, RoomManager roomManager, InventoryManager inventoryManager, TradeManager tradeManager)
    {
        (_extension, _config, _operationManager, _placementController, _placementFactory, _trade) =
            (extension, config, operationManager, furniPlacementController, placementFactory, tradeManager);
        _logger = loggerFactory.CreateLogger<InventoryViewModel>();
        // Taken from the locator, so it may be null; names and icons then fall back.
        var gameData = Splat.Locator.Current.GetService<IGameDataManager>();
        void Refresh()
        {
            Items.Clear();
            foreach (var g in inventoryManager.Items.GroupBy(i => (i.Type, i.Kind)))
            {
                var info = gameData?.GetFurni(g.Key.Type, g.Key.Kind);
                // A kind without a game data name shows its type and kind instead.
                Items.Add(new(g.Key.Type, g.Key.Kind, info?.Name is { Length: > 0 } n ? n : $"{g.Key.Type} {g.Key.Kind}",
                    gameData is null ? null : FurniViewModel.IconUrl(gameData, info), [.. g]));
            }
            // Not awaited, so photo URLs keep loading after Refresh returns.
            _ = Photos.UpdateAsync(inventoryManager.Items);
        }
        Photos = new(habboApi, OfferAsync);
        LoadCmd = ReactiveCommand.CreateFromTask(async () =>
        {
            // WaitAsync stops waiting after ten seconds but does not cancel the load itself.
            try { await inventoryManager.LoadAsync().WaitAsync(TimeSpan.FromSeconds(10)); }
            catch (TimeoutException) { _logger.LogWarning("The inventory did not arrive."); }
        });
        OfferItemsCmd = ReactiveCommand.CreateFromTask(async () =>
        {
            var offer = CreateOffer(Selection.SelectedItems!);
            var dialog = new FAContentDialog { Title = "Offer items", Content = offer, PrimaryButtonText = "Offer", CloseButtonText = "Cancel" };
            // The dialog only opens when at least one kind is selected.
            if (offer.Items.Count > 0 && await dialog.ShowAsync() == FAContentDialogResult.Primary) await OfferAsync(offer);
        });
        PlaceItemsCmd = ReactiveCommand.CreateFromTask(() => PlaceAsync(Selection.SelectedItems!));
        inventoryManager.Loaded += (_, _) => Dispatcher.UIThread.Post(Refresh);
        inventoryManager.ItemAdded += (_, _) => Dispatcher.UIThread.Post(Refresh);
        inventoryManager.ItemRemoved += (_, _) => Dispatcher.UIThread.Post(Refresh);
    }

    public ObservableCollection<InventoryKind> Items { get; } = [];
    public SelectionModel<InventoryKind> Selection { get; } = new() { SingleSelect = false };
    public InventoryPhotosViewModel Photos { get; }
    public ReactiveCommand<RxVoid, RxVoid> LoadCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> OfferItemsCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> PlaceItemsCmd { get; }

    public static OfferItemsViewModel CreateOffer(IEnumerable<InventoryKind> kinds) => new() { Items = [.. kinds.Select(k => new OfferItemViewModel(k))] };

    /// <summary>
    /// Takes the first Amount items of each kind; for example, an amount of 3 from a kind of 10
    /// offers 3. Amount is truncated to int.
    /// </summary>
    public Task OfferAsync(OfferItemsViewModel offer) => OfferAsync(offer.Items.SelectMany(o => o.Kind.Items.Take((int)o.Amount)));

    public async Task OfferAsync(IEnumerable<InventoryItem> items)
    {
        // Without an open trade, only a warning is logged and nothing is sent.
        if (!_trade.IsTrading) _logger.LogWarning("No open trade to offer items in.");
        else if (_extension.ClientType != ClientType.Shockwave) _trade.Offer(items);
        else await _operationManager.RunAsync("Offering items", async ct =>
        {
            foreach (var item in items)
            {
                // Each item is sent separately. The delay after each one honours cancellation,
                // which ends the loop.
                _extension.Send(Direction.Out, "AddItemToTrade", (int)item.ItemId);
                await Task.Delay(_config.Value.Timing.Origins.TradeOfferInterval, ct);
            }
        });
    }

    public Task PlaceAsync(IEnumerable<InventoryKind> kinds)
    {
        // Only floor kinds are placed; wall kinds are dropped from the list.
        List<InventoryItem> items = [.. kinds.Where(k => k.Type == ItemType.Floor).SelectMany(k => k.Items)];
        // Asks for exactly as many tiles as there are items. While another operation runs,
        // RunAsync returns false and nothing is placed.
        return _operationManager.RunAsync("Placing furni", ct =>
            _placementController.PlaceAsync(items, _placementFactory.GetTilesAsync(items.Count, ct), ct));
    }
}
