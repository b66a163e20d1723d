using Britetia.Core.GameData;

namespace Britetia.Command.Modules;

/// <summary>/fx wears an effect by id or by its name in the external texts; /dfx takes it off.</summary>
public sealed class EffectCommands(IGameDataManager gameDataManager) : CommandModule
{
    protected override void Register()
    {
        Command("fx", "<id|name>", args =>
        {
            if (args.Length == 0) return false;
            var name = string.Join(' ', args);
            if (!int.TryParse(name, out var id))
            {
                var text = gameDataManager.Texts.FirstOrDefault(t => t.Key.StartsWith("fx_") && t.Value.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (text.Key is null || !int.TryParse(text.Key[3..], out id))
                {
                    Reply($"No effect is named {name}.");
                    return true;
                }
            }
            Send("AvatarEffectSelected", id);
            return true;
        });
        Command("dfx", "", _ => { Send("AvatarEffectSelected", -1); return true; });
    }
}
