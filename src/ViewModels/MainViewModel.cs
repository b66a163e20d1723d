/*
 * Lists the main window's pages in display order, pairing each title with its injected view model,
 * and tracks the selected page, which defaults to the first.
 */
using Britetia.Configuration;
using Britetia.Services.Abstractions;

using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>A page of the main window: its title and view model.</summary>
public sealed record PageItem(string Title, object ViewModel);

public sealed class MainViewModel(IConfigProvider<AppConfig> config, GeneralPageViewModel generalPageViewModel, WardrobePageViewModel wardrobePageViewModel, InventoryPageViewModel inventoryPageViewModel, FriendsPageViewModel friendsPageViewModel, ChatPageViewModel chatPageViewModel, RoomPageViewModel roomPageViewModel, GameDataPageViewModel gameDataPageViewModel, InfoPageViewModel infoPageViewModel, SettingsPageViewModel settingsPageViewModel, ILauncherService launcherService) : ReactiveObject
{
    /// <summary>
    /// Captured once; if the provider's Load later replaces its Value, this property keeps the old
    /// instance.
    /// </summary>
    public AppConfig Config { get; } = config.Value;

    public IReadOnlyList<PageItem> Pages { get; } =
    [
        new("General", generalPageViewModel),
        new("Wardrobe", wardrobePageViewModel),
        new("Inventory", inventoryPageViewModel),
        new("Friends", friendsPageViewModel),
        new("Chat", chatPageViewModel),
        new("Room", roomPageViewModel),
        new("Game data", gameDataPageViewModel),
        new("Info", infoPageViewModel),
        new("Settings", settingsPageViewModel),
    ];

    public PageItem SelectedPage
    {
        // Until a page is set this falls back to General. Setting it to null makes the next read
        // return General again.
        get => field ??= Pages[0];
        set => this.RaiseAndSetIfChanged(ref field, value);
    }
}
