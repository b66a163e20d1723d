namespace Britetia.Services;

public sealed class PlacementFactory : Britetia.Services.Abstractions.IPlacementFactory
{
    public PlacementFactory(Britetia.Extension.IExtension extension, Britetia.Components.XabbotComponent xabbotComponent)
    {
    }
}
