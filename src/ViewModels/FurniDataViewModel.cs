/*
 * Collects every furni type from game data each time it loads, on the UI thread. It exposes Furni
 * as a new filtered array whenever the data or FilterText changes.
 */
using Britetia.Core;
using Britetia.Core.GameData;
using Britetia.Extension;
using Britetia.Services.Abstractions;

using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>The furni data list, filtered by name or identifier.</summary>
public sealed class FurniDataViewModel : ReactiveObject
{
    private IReadOnlyList<FurniInfoViewModel> _all = [];

    public FurniDataViewModel(IExtension extension, IUiContext uiContext, IGameDataManager gameDataManager) =>
        gameDataManager.Loaded += (_, _) => uiContext.Invoke(() =>
        {
            // _all is replaced wholesale on every load rather than merged.
            _all = [.. gameDataManager.Furni.Select(f => new FurniInfoViewModel(f))];
            Refresh();
        });

    public string FilterText
    {
        get;
        set { this.RaiseAndSetIfChanged(ref field, value); Refresh(); }
    } = "";

    public IReadOnlyList<FurniInfoViewModel> Furni { get; private set => this.RaiseAndSetIfChanged(ref field, value); } = [];

    /// <summary>
    /// Matches a case-insensitive substring of the name or the identifier; an empty filter keeps
    /// everything. A new list is assigned, so bindings see a property change rather than item
    /// changes.
    /// </summary>
    private void Refresh() => Furni = [.. _all.Where(f => f.Name.Contains(FilterText, StringComparison.OrdinalIgnoreCase)
        || f.Identifier.Contains(FilterText, StringComparison.OrdinalIgnoreCase))];
}

/// <summary>One furni type as the list shows it.</summary>
public sealed class FurniInfoViewModel(FurniInfo info)
{
    public string Name => info.Name;
    public string Identifier => info.Identifier;
    public ItemType Type => info.Type;
    public int Kind => info.Kind;
    public string Line => info.Line;
    public string Category => info.Category;
}
