/*
 * Finds the photos among inventory items by parsing each item's data as JSON and reading its id.
 * It then fetches each photo's URL one at a time, so the list appears before the images. Offering
 * passes the selected items to the callback given at construction.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using Avalonia.Controls.Selection;
using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>A photo in the inventory: its item, its photo id and image URL.</summary>
public sealed class PhotoViewModel(InventoryItem item, string id) : ReactiveObject
{
    private string? _url;
    public InventoryItem Item { get; } = item;
    public string Id { get; } = id;
    /// <summary>
    /// Null until UpdateAsync sets the fetched URL.
    /// </summary>
    public string? Url { get => _url; set => this.RaiseAndSetIfChanged(ref _url, value); }
}

/// <summary>The photos among the inventory's items (their data JSON names the photo id); offers the selected in the trade.</summary>
public sealed class InventoryPhotosViewModel : ReactiveObject
{
    private readonly IHabboApi _habboApi;

    public InventoryPhotosViewModel(IHabboApi habboApi, Func<IEnumerable<InventoryItem>, Task> offer)
    {
        _habboApi = habboApi;
        OfferPhotosCmd = ReactiveCommand.CreateFromTask(() => offer([.. Selection.SelectedItems.Select(p => p!.Item)]));
    }

    public ObservableCollection<PhotoViewModel> Photos { get; } = [];
    public SelectionModel<PhotoViewModel> Selection { get; } = new() { SingleSelect = false };
    /// <summary>
    /// Recomputed for bindings only when UpdateAsync raises it, not on every collection change.
    /// </summary>
    public string EmptyText => Photos.Count == 0 ? "No photos to show" : "";
    public ReactiveCommand<RxVoid, RxVoid> OfferPhotosCmd { get; }

    public async Task UpdateAsync(IEnumerable<InventoryItem> items)
    {
        Photos.Clear();
        foreach (var item in items)
            if (PhotoId(item) is { } id) Photos.Add(new(item, id));
        this.RaisePropertyChanged(nameof(EmptyText));
        // Iterating a copy keeps this loop valid if Photos is cleared by a later call. The fetches
        // run in sequence.
        foreach (var photo in Photos.ToList()) photo.Url = await _habboApi.GetPhotoUrlAsync(photo.Id);
    }

    private static string? PhotoId(InventoryItem item)
    {
        // Only data starting with { is tried as JSON, and malformed JSON yields null. A non-string
        // id gives its raw text; for example, 42 gives "42".
        if (!item.Data.Value.StartsWith('{')) return null;
        try
        {
            using var json = JsonDocument.Parse(item.Data.Value);
            return json.RootElement.TryGetProperty("id", out var id) ? id.ToString() : null;
        }
        catch (JsonException) { return null; }
    }
}
