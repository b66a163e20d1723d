namespace Britetia.ViewModels;

public sealed class FriendsPageViewModel : ReactiveUI.ReactiveObject
{
    public FriendsPageViewModel(Britetia.Services.Abstractions.IUiContext uiContext, HanumanInstitute.MvvmDialogs.IDialogService dialogService, Britetia.Interceptor.IInterceptor interceptor, Britetia.Services.Abstractions.IFigureConverterService figureConverterService, Britetia.Core.Game.FriendManager friendManager)
    {
    }
}
