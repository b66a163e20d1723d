namespace Britetia.Services;

public sealed class JsonWardrobeRepository : Britetia.Services.Abstractions.IWardrobeRepository
{
    public JsonWardrobeRepository(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
    {
    }
}
