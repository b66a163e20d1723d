namespace Britetia.ViewModels;

public sealed class FurniDataViewModel : ReactiveUI.ReactiveObject
{
    public FurniDataViewModel(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IUiContext uiContext, Britetia.Core.GameData.IGameDataManager gameDataManager)
    {
    }
}
