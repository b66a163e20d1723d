namespace Britetia.ViewModels;

/// <summary>The Inventory page: its items and photos.</summary>
public sealed class InventoryPageViewModel(InventoryViewModel inventoryViewModel) : ReactiveUI.ReactiveObject
{
    public InventoryViewModel Inventory { get; } = inventoryViewModel;
}
