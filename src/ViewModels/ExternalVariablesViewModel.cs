namespace Britetia.ViewModels;

public sealed class ExternalVariablesViewModel : ReactiveUI.ReactiveObject
{
    public ExternalVariablesViewModel(Britetia.Core.GameData.IGameDataManager gameDataManager)
    {
    }
}
