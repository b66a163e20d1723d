namespace Britetia.ViewModels;

public sealed class ProfilePageViewModel : ReactiveUI.ReactiveObject
{
    public ProfilePageViewModel()
    {
    }
}
