/*
 * Serves as the base for the text and variable lists. Each subclass passes a function returning
 * its dictionary from game data. The dictionary is read on the UI thread after each load and
 * filtered on key or value into a new Source list.
 */
using Britetia.Core.GameData;
using Britetia.Services.Abstractions;

using ReactiveUI;

using Splat;

namespace Britetia.ViewModels;

/// <summary>A key/value list of the game data, filtered on key or value; filled on the UI thread when the data loads.</summary>
public abstract class KeyValueListViewModel : ReactiveObject
{
    private IReadOnlyDictionary<string, string> _all = new Dictionary<string, string>();

    protected KeyValueListViewModel(IGameDataManager gameDataManager, Func<IReadOnlyDictionary<string, string>> values)
    {
        var uiContext = Locator.Current.GetService<IUiContext>()!;
        // values is called only at load time, so later changes to the dictionary appear after the
        // next load.
        gameDataManager.Loaded += (_, _) => uiContext.Invoke(() => { _all = values(); Refresh(); });
    }

    public string Filter
    {
        get;
        set { this.RaiseAndSetIfChanged(ref field, value); Refresh(); }
    } = "";

    public IReadOnlyList<KeyValuePair<string, string>> Source { get; private set => this.RaiseAndSetIfChanged(ref field, value); } = [];

    /// <summary>
    /// Matching ignores case, and an empty filter keeps every pair in dictionary order.
    /// </summary>
    private void Refresh() => Source = [.. _all.Where(p => p.Key.Contains(Filter, StringComparison.OrdinalIgnoreCase)
        || p.Value.Contains(Filter, StringComparison.OrdinalIgnoreCase))];
}

public sealed class ExternalTextsViewModel(IGameDataManager gameDataManager) : KeyValueListViewModel(gameDataManager, () => gameDataManager.Texts);

public sealed class ExternalVariablesViewModel(IGameDataManager gameDataManager) : KeyValueListViewModel(gameDataManager, () => gameDataManager.Variables);
