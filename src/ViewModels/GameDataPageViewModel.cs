namespace Britetia.ViewModels;

public sealed class GameDataPageViewModel : ReactiveUI.ReactiveObject
{
    public GameDataPageViewModel(Britetia.ViewModels.FurniDataViewModel furniDataViewModel, Britetia.ViewModels.ExternalTextsViewModel externalTextsViewModel, Britetia.ViewModels.ExternalVariablesViewModel externalVariablesViewModel)
    {
    }
}
