/*
 * Wraps a room Furni with a name, description, variant and icon, all resolved once from game data
 * at construction. Only IsHidden changes afterwards, and only when Update copies it from the
 * Furni.
 */
using Britetia.Core;
using Britetia.Core.GameData;

using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>A room furni with its game data name, description and icon.</summary>
public sealed class FurniViewModel : ReactiveObject
{
    private bool _isHidden;

    public FurniViewModel(Furni furni, IGameDataManager gameData)
    {
        Furni = furni;
        var info = gameData.GetFurni(furni.Type, furni.Kind);
        Identifier = info?.Identifier ?? "";
        // Without a name, the identifier is used, then type and kind. For example, with no info
        // for floor kind 12 the name is "Floor 12".
        Name = info is { Name.Length: > 0 } ? info.Name : Identifier is "" ? $"{furni.Type} {furni.Kind}" : Identifier;
        Description = info?.Description ?? "";
        // The variant is the text after the first asterisk; for example, identifier a*3 gives 3.
        // An identifier without an asterisk gives an empty variant.
        Variant = Identifier.Contains('*') ? Identifier[(Identifier.IndexOf('*') + 1)..] : "";
        Icon = IconUrl(gameData, info);
        _isHidden = furni.IsHidden;
    }

    public Furni Furni { get; }
    public long Id => Furni.Id;
    public int Kind => Furni.Kind;
    public string Owner => Furni.OwnerName;
    public long OwnerId => Furni.OwnerId;
    public string Name { get; }
    public string Description { get; }
    public string Identifier { get; }
    public string Variant { get; }
    public string? Icon { get; }
    public bool IsHidden { get => _isHidden; private set => this.RaiseAndSetIfChanged(ref _isHidden, value); }

    public void Update() => IsHidden = Furni.IsHidden;

    /// <summary>
    /// Returns null without info or without a non-empty flash.dynamic.download.url variable.
    /// Otherwise it joins the base, the revision and the identifier with * replaced by _; for
    /// example, base b/, revision 7 and a*3 give b/7/a_3_icon.png.
    /// </summary>
    public static string? IconUrl(IGameDataManager gameData, FurniInfo? info) =>
        info is null || !gameData.Variables.TryGetValue("flash.dynamic.download.url", out var b) || b == "" ? null
        : $"{b.TrimEnd('/')}/{info.Revision}/{info.Identifier.Replace('*', '_')}_icon.png";
}
