using ReactiveUI;

namespace Britetia.Components;

/// <summary>A feature that acts only while switched on; given the config, its switch is kept there by type name.</summary>
public abstract class Component(IConfigProvider<AppConfig>? config = null) : ReactiveObject
{
    private bool _isActive;

    public bool IsActive
    {
        get => config is null ? _isActive : config.Value.Components.Active.GetValueOrDefault(GetType().Name);
        set
        {
            if (value == IsActive) return;
            if (config is null) _isActive = value;
            else config.Value.Components.Active[GetType().Name] = value;
            this.RaisePropertyChanged();
        }
    }
}
