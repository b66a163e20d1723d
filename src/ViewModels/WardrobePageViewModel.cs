/*
 * Keeps a list of outfits loaded from and saved back to the wardrobe repository, each paired with
 * a figure converted by the figure converter for previews. Outfits can be imported from the game's
 * wardrobe packet, added from the current profile, removed by selection or sent to the game to be
 * worn. Every change to the list is followed by a save of the whole list.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls.Selection;
using HanumanInstitute.MvvmDialogs;
using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>The outfits kept in the wardrobe repository: import, add the current figure, remove, wear.</summary>
public sealed class WardrobePageViewModel : ReactiveObject
{
    private readonly IWardrobeRepository _repository;
    private readonly IFigureConverterService _figures;

    public WardrobePageViewModel(IExtension extension, IDialogService dialogService, IWardrobeRepository wardrobeRepository, IFigureConverterService figureConverterService, IGameStateService gameStateService)
    {
        _repository = wardrobeRepository;
        _figures = figureConverterService;
        // Persisted outfits are converted once here, and the converted figure is stored on each
        // OutfitViewModel.
        Outfits = [.. wardrobeRepository.Load().Select(o => new OutfitViewModel(o.Figure, o.Gender, _figures.ToModernFigure(o.Figure)))];
        Outfits.CollectionChanged += (_, _) => this.RaisePropertyChanged(nameof(EmptyStatus));
        ImportWardrobeCmd = ReactiveCommand.CreateFromTask(async () =>
        {
            // Listening starts before the request goes out so a quick reply is not missed.
            var answer = extension.ReceiveAsync(Direction.In, "Wardrobe", TimeSpan.FromSeconds(10));
            extension.Send(Direction.Out, "GetWardrobe");
            try
            {
                var p = await answer;
                p.ReadInt();
                // Layout as read: a skipped int, an entry count, then for each entry a skipped
                // int, the figure and a gender letter where anything other than "F" is male.
                for (int n = p.ReadInt(); n > 0; n--)
                {
                    p.ReadInt();
                    var figure = p.ReadString();
                    AddFigure(figure, p.ReadString() == "F" ? Gender.Female : Gender.Male);
                }
            }
            catch (TimeoutException)
            {
                await dialogService.ShowMessageBoxAsync(dialogService.DialogManager.GetMainWindow()?.ViewModel ?? this, "The game did not send its wardrobe.", "Import wardrobe");
            }
        });
        AddCurrentFigureCmd = ReactiveCommand.Create(() =>
        {
            if (gameStateService.Profile.UserData is { } user) AddFigure(user.Figure, user.Gender);
        });
        RemoveOutfitsCmd = ReactiveCommand.Create(() =>
        {
            // ToList snapshots the selected items before the list is changed; the whole list is
            // saved once afterwards.
            foreach (var outfit in Selection.SelectedItems.OfType<OutfitViewModel>().ToList()) Outfits.Remove(outfit);
            Save();
        });
        WearFigureCmd = ReactiveCommand.Create<OutfitViewModel>(o => extension.Send(Direction.Out, "UpdateFigureData", o.Gender == Gender.Female ? "F" : "M", o.Figure));
    }

    public ObservableCollection<OutfitViewModel> Outfits { get; }
    public SelectionModel<OutfitViewModel> Selection { get; } = new() { SingleSelect = false };
    public string EmptyStatus => Outfits.Count == 0 ? "No outfits: import the in-game wardrobe or add the current figure" : "";
    public ReactiveCommand<RxVoid, RxVoid> ImportWardrobeCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> AddCurrentFigureCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> RemoveOutfitsCmd { get; }
    public ReactiveCommand<OutfitViewModel, RxVoid> WearFigureCmd { get; }

    public void AddFigure(string figure, Gender gender)
    {
        // Duplicates by exact figure and gender are ignored, so importing twice adds nothing new.
        if (Outfits.Any(o => o.Figure == figure && o.Gender == gender)) return;
        Outfits.Add(new OutfitViewModel(figure, gender, _figures.ToModernFigure(figure)));
        Save();
    }

    private void Save() => _repository.Save(Outfits.Select(o => new Outfit(o.Figure, o.Gender)));
}

/// <summary>An outfit and its preview's direction (0..7).</summary>
public sealed class OutfitViewModel : ReactiveObject
{
    /// <summary>
    /// New previews start facing direction 2.
    /// </summary>
    private int _direction = 2;

    public OutfitViewModel(string figure, Gender gender, string modernFigure)
    {
        (Figure, Gender, ModernFigure) = (figure, gender, modernFigure);
        // Wraps into 0..7 for negative steps too: from 0 with delta -1, (-1 % 8 + 8) % 8 = 7.
        RotateCmd = ReactiveCommand.Create<int>(delta => Direction = ((Direction + delta) % 8 + 8) % 8);
    }

    public string Figure { get; }
    public Gender Gender { get; }
    public string ModernFigure { get; }
    public int Direction { get => _direction; set => this.RaiseAndSetIfChanged(ref _direction, value); }
    public ReactiveCommand<int, RxVoid> RotateCmd { get; }
}
