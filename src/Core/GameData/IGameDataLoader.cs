namespace Britetia.Core.GameData;

/// <summary>Downloads one of the hotel's game data files as text.</summary>
public interface IGameDataLoader
{
    Task<string> GetAsync(string host, string file, CancellationToken cancellationToken = default);
}
