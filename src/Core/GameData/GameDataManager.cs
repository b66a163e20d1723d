using Microsoft.Extensions.Logging;

namespace Britetia.Core.GameData;

public sealed class GameDataManager : IGameDataManager
{
    public GameDataManager(IGameDataLoader gameDataLoader, ILoggerFactory loggerFactory)
    {
    }

    public bool IsLoaded { get; private set; }
    public IReadOnlyList<FurniInfo> Furni { get; private set; } = [];
    public IReadOnlyDictionary<string, string> Texts { get; private set; } = new Dictionary<string, string>();
    public IReadOnlyDictionary<string, string> Variables { get; private set; } = new Dictionary<string, string>();
    public FurniInfo? GetFurni(ItemType type, int kind) => null;
    public FurniInfo? GetFurni(string identifier) => null;
    public Task LoadAsync(string host, CancellationToken cancellationToken = default) => Task.CompletedTask;
    public event EventHandler? Loaded;
}
