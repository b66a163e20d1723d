namespace Britetia.Command.Modules;

public sealed class EffectCommands : Britetia.Command.CommandModule
{
    public EffectCommands(Britetia.Core.GameData.IGameDataManager gameDataManager)
    {
    }
}
