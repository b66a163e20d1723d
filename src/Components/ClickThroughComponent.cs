namespace Britetia.Components;

public sealed class ClickThroughComponent
{
    public ClickThroughComponent(Britetia.Extension.IExtension extension)
    {
    }

    public bool IsActive { get; set; }
}
