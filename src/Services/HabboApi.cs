using Britetia.Services.Abstractions;

namespace Britetia.Services;

public sealed class HabboApi : IHabboApi
{
    public Task<string?> GetPhotoUrlAsync(string photoId, CancellationToken cancellationToken = default) => Task.FromResult<string?>(null);
}
