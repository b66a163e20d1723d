using Britetia.Services.Abstractions;

namespace Britetia.Services;

/// <summary>The app data folder: Britetia under the user's config folder.</summary>
public sealed class AppPathService : IAppPathProvider
{
    public string AppDataPath => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Britetia")).FullName;
}
