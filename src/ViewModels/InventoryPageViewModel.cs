namespace Britetia.ViewModels;

public sealed class InventoryPageViewModel : ReactiveUI.ReactiveObject
{
    public InventoryPageViewModel(Britetia.ViewModels.InventoryViewModel inventoryViewModel)
    {
    }
}
