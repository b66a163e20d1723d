namespace Britetia.ViewModels;

public sealed class NavigatorPageViewModel : ReactiveUI.ReactiveObject
{
    public NavigatorPageViewModel()
    {
    }
}
