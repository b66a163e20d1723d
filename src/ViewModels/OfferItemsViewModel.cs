using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>One kind to offer: how many of its items (1 to its count).</summary>
public sealed class OfferItemViewModel(InventoryKind kind) : ReactiveObject
{
    private decimal _amount = 1;
    public InventoryKind Kind { get; } = kind;
    public string Name => Kind.Name;
    public string? Icon => Kind.Icon;
    public decimal MinAmount => 1;
    public decimal MaxAmount => Kind.Count;
    public decimal Amount { get => _amount; set => this.RaiseAndSetIfChanged(ref _amount, value); }
}

/// <summary>The offer dialog: an amount per kind.</summary>
public sealed class OfferItemsViewModel : ReactiveObject
{
    public IReadOnlyList<OfferItemViewModel> Items { get; init; } = [];
}
