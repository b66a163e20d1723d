namespace Britetia.Configuration;

public sealed partial class AppConfig
{
    public ComponentsConfig Components { get; set; } = new();
}

public enum ClickToAction { Mute, Kick, Ban, Bounce }

/// <summary>The General page's switches (by component type name) and options.</summary>
public sealed class ComponentsConfig : ConfigObject
{
    private ClickToAction _clickTo;
    private bool _skipFriends = true;
    private int _antiIdleInterval = 60;
    public Dictionary<string, bool> Active { get; set; } = [];
    public ClickToAction ClickToAction { get => _clickTo; set => Set(ref _clickTo, value); }
    public bool ClickToSkipFriends { get => _skipFriends; set => Set(ref _skipFriends, value); }
    /// <summary>Seconds between AntiIdle's expressions.</summary>
    public int AntiIdleInterval { get => _antiIdleInterval; set => Set(ref _antiIdleInterval, value); }
}
