using System.Text.Json;
using Avalonia.Threading;
using HanumanInstitute.MvvmDialogs;
using HanumanInstitute.MvvmDialogs.FrameworkDialogs;
using Microsoft.Extensions.Logging;

namespace Britetia.Components;

/// <summary>Remembers room passwords (asking first) in room-passwords.json and fills in a known one when entering with none.</summary>
public sealed class RoomEntryComponent : Component
{
    public RoomEntryComponent(IExtension extension, ILoggerFactory loggerFactory, IConfigProvider<AppConfig> config, IAppPathProvider appPathProvider, IDialogService dialogService) : base(config)
    {
        var logger = loggerFactory.CreateLogger<RoomEntryComponent>();
        var path = Path.Combine(appPathProvider.AppDataPath, "room-passwords.json");
        Dictionary<int, string> passwords = [];
        try { if (File.Exists(path)) passwords = JsonSerializer.Deserialize<Dictionary<int, string>>(File.ReadAllText(path)) ?? []; }
        catch (Exception ex) when (ex is JsonException or IOException) { logger.LogWarning("Could not read {Path}: {Error}", path, ex.Message); }
        extension.Intercept(Direction.Out, "OpenFlatConnection", e =>
        {
            int roomId = e.Packet.ReadInt();
            var password = e.Packet.ReadString();
            var known = passwords.GetValueOrDefault(roomId, "");
            if (!IsActive || password == known) return;
            if (password == "")
            {
                e.Packet.Position = 4;
                e.Packet.ReplaceString(known);
            }
            else Dispatcher.UIThread.Post(async () =>
            {
                if (dialogService.DialogManager.GetMainWindow()?.ViewModel is not { } owner || await dialogService.ShowMessageBoxAsync(owner,
                    $"Remember the password for room {roomId}?", "Room password", MessageBoxButton.YesNo) != true) return;
                passwords[roomId] = password;
                File.WriteAllText(path, JsonSerializer.Serialize(passwords));
                logger.LogInformation("Saved the password for room {Id}", roomId);
            });
        });
    }
}
