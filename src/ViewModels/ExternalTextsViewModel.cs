namespace Britetia.ViewModels;

public sealed class ExternalTextsViewModel : ReactiveUI.ReactiveObject
{
    public ExternalTextsViewModel(Britetia.Core.GameData.IGameDataManager gameDataManager)
    {
    }
}
