using Britetia.Configuration;
using Britetia.Services.Abstractions;

using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>A page of the main window: its title and view model.</summary>
public sealed record PageItem(string Title, object ViewModel);

public sealed class MainViewModel : ReactiveObject
{
    private PageItem _selectedPage;

    public MainViewModel(IConfigProvider<AppConfig> config, GeneralPageViewModel generalPageViewModel, WardrobePageViewModel wardrobePageViewModel, InventoryPageViewModel inventoryPageViewModel, FriendsPageViewModel friendsPageViewModel, ChatPageViewModel chatPageViewModel, RoomPageViewModel roomPageViewModel, GameDataPageViewModel gameDataPageViewModel, InfoPageViewModel infoPageViewModel, SettingsPageViewModel settingsPageViewModel, ILauncherService launcherService)
    {
        Config = config.Value;
        Pages =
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
        _selectedPage = Pages[0];
    }

    public AppConfig Config { get; }
    public IReadOnlyList<PageItem> Pages { get; }

    public PageItem SelectedPage
    {
        get => _selectedPage;
        set => this.RaiseAndSetIfChanged(ref _selectedPage, value);
    }
}
