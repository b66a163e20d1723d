namespace Britetia.Configuration;

public sealed partial class AppConfig
{
    public ComponentsConfig Components { get; set; } = new();
}

public enum ClickToAction { Mute, Kick, Ban, Bounce }

/// <summary>The General page's switches (by component type name) and options; AntiIdleInterval is in seconds.</summary>
public sealed class ComponentsConfig : ConfigObject
{
    public Dictionary<string, bool> Active { get; set; } = [];
    public ClickToAction ClickToAction { get; set => Set(ref field, value); }
    public bool ClickToSkipFriends { get; set => Set(ref field, value); } = true;
    public bool ChatBlockPets { get; set => Set(ref field, value); } = true;
    public bool ChatBlockBots { get; set => Set(ref field, value); } = true;
    public bool ChatBlockWired { get; set => Set(ref field, value); } = true;
    public int AntiIdleInterval { get; set => Set(ref field, value); } = 60;
}
