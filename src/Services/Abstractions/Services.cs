using System.ComponentModel;

using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Extension;

namespace Britetia.Services.Abstractions;

/// <summary>The program's window and run: Start shows the main window and runs the extension until the proxy closes the connection.</summary>
public interface IApplicationManager
{
    void Start();
    void BringToFront();
    void Flash();
}

/// <summary>Runs code on the UI thread (Invoke: now when on it, else posted).</summary>
public interface IUiContext
{
    void Invoke(Action action);
    Task InvokeAsync(Action action);
}

public interface IClipboardService
{
    Task SetTextAsync(string text);
}

/// <summary>Opens a URL in the user's browser.</summary>
public interface ILauncherService
{
    void Launch(string url);
}

/// <summary>The program's data folder (created when missing).</summary>
public interface IAppPathProvider
{
    string AppDataPath { get; }
}

/// <summary>Holds a settings object, loaded at start and saved when the program stops.</summary>
public interface IConfigProvider<T>
{
    T Value { get; }
    void Load();
    void Save();
}

/// <summary>The hotel's web API: a photo's image URL by its furni data id, null when it can't be had.</summary>
public interface IHabboApi
{
    Task<string?> GetPhotoUrlAsync(string photoId, CancellationToken cancellationToken = default);
}

/// <summary>Turns a figure string into one the hotel's imaging service draws.</summary>
public interface IFigureConverterService
{
    string ToModernFigure(string figure);
}

/// <summary>One place that holds the game state for the view models.</summary>
public interface IGameStateService
{
    IExtension Extension { get; }
    IGameDataManager GameData { get; }
    ProfileManager Profile { get; }
    FriendManager Friends { get; }
    InventoryManager Inventory { get; }
    RoomManager Room { get; }
    TradeManager Trade { get; }
}

/// <summary>Runs one cancellable operation at a time (RunAsync is false when one runs), with a status text; cancelled when the program stops.</summary>
public interface IOperationManager : INotifyPropertyChanged
{
    bool IsRunning { get; }
    string Status { get; set; }
    Task<bool> RunAsync(string name, Func<CancellationToken, Task> work);
    bool Cancel();
}
