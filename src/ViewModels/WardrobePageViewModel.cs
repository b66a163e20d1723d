namespace Britetia.ViewModels;

public sealed class WardrobePageViewModel : ReactiveUI.ReactiveObject
{
    public WardrobePageViewModel(Britetia.Extension.IExtension extension, HanumanInstitute.MvvmDialogs.IDialogService dialogService, Britetia.Services.Abstractions.IWardrobeRepository wardrobeRepository, Britetia.Services.Abstractions.IFigureConverterService figureConverterService, Britetia.Services.Abstractions.IGameStateService gameStateService)
    {
    }
}
