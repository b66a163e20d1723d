namespace Britetia.Services.Abstractions;

public sealed record Outfit(string Figure, Gender Gender);

/// <summary>Keeps the user's outfits across runs.</summary>
public interface IWardrobeRepository
{
    IReadOnlyList<Outfit> Load();
    void Save(IEnumerable<Outfit> outfits);
}
