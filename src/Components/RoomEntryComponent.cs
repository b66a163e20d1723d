using System.Text.Json;
using Avalonia.Threading;
using Britetia.Configuration;
using Britetia.Extension;
using Britetia.Messages;
using Britetia.Services.Abstractions;
using HanumanInstitute.MvvmDialogs;
using HanumanInstitute.MvvmDialogs.FrameworkDialogs;
using Microsoft.Extensions.Logging;

namespace Britetia.Components;

/// <summary>Remembers room passwords (asking first) in room-passwords.json and fills in a known one when entering with none.</summary>
public sealed class RoomEntryComponent : Component
{
    private readonly string _path;
    private readonly Dictionary<int, string> _passwords;

    public RoomEntryComponent(IExtension extension, ILoggerFactory loggerFactory, IConfigProvider<AppConfig> config, IAppPathProvider appPathProvider, IDialogService dialogService) : base(config)
    {
        var logger = loggerFactory.CreateLogger<RoomEntryComponent>();
        _path = Path.Combine(appPathProvider.AppDataPath, "room-passwords.json");
        _passwords = File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<int, string>>(File.ReadAllText(_path)) ?? [] : [];
        extension.Intercept(Direction.Out, "OpenFlatConnection", e =>
        {
            int roomId = e.Packet.ReadInt();
            var password = e.Packet.ReadString();
            var known = _passwords.GetValueOrDefault(roomId, "");
            if (!IsActive || password == known) return;
            if (password == "")
            {
                e.Packet.Position = 4;
                e.Packet.ReplaceString(known);
            }
            else if (password != known) Dispatcher.UIThread.Post(async () =>
            {
                if (dialogService.DialogManager.GetMainWindow()?.ViewModel is not { } owner || await dialogService.ShowMessageBoxAsync(owner,
                    $"Remember the password for room {roomId}?", "Room password", MessageBoxButton.YesNo) != true) return;
                _passwords[roomId] = password;
                File.WriteAllText(_path, JsonSerializer.Serialize(_passwords));
                logger.LogInformation("Saved the password for room {Id}", roomId);
            });
        });
    }
}
