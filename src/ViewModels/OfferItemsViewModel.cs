namespace Britetia.ViewModels;

public sealed class OfferItemsViewModel : ReactiveUI.ReactiveObject
{
    public OfferItemsViewModel()
    {
    }
}
