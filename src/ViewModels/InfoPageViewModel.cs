namespace Britetia.ViewModels;

public sealed class InfoPageViewModel : ReactiveUI.ReactiveObject
{
    public InfoPageViewModel()
    {
    }
}
