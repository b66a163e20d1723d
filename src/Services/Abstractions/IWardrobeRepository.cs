namespace Britetia.Services.Abstractions;

public interface IWardrobeRepository
{
}
