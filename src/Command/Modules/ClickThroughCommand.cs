using Britetia.Components;

namespace Britetia.Command.Modules;

/// <summary>/ct switches click-through on or off.</summary>
public sealed class ClickThroughCommand(ClickThroughComponent clickThroughComponent) : CommandModule
{
    protected override void Register() => Command("ct", "", _ =>
    {
        clickThroughComponent.IsActive = !clickThroughComponent.IsActive;
        Reply($"Click-through is {(clickThroughComponent.IsActive ? "on" : "off")}.");
        return true;
    });
}
