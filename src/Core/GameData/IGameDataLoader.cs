namespace Britetia.Core.GameData;

public interface IGameDataLoader
{
}
