/*
 * Groups the three game data lists for the Game data page's tabs, returning each injected view
 * model unchanged.
 */
namespace Britetia.ViewModels;

/// <summary>The Game data page: furni, texts and variables tabs.</summary>
public sealed class GameDataPageViewModel(FurniDataViewModel furniDataViewModel, ExternalTextsViewModel externalTextsViewModel, ExternalVariablesViewModel externalVariablesViewModel) : ReactiveUI.ReactiveObject
{
    public FurniDataViewModel Furni => furniDataViewModel;
    public ExternalTextsViewModel Texts => externalTextsViewModel;
    public ExternalVariablesViewModel Variables => externalVariablesViewModel;
}
