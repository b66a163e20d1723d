namespace Britetia.Services.Abstractions;

public interface IPlacementFactory
{
}
