using System.ComponentModel;

using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Extension;

namespace Britetia.Services.Abstractions;

/// <summary>The program's window and run: shown at the start, the extension run in the background.</summary>
public interface IApplicationManager
{
    /// <summary>Shows the main window and runs the extension until the proxy closes the connection.</summary>
    void Start();
    void BringToFront();
    /// <summary>Asks for the user's attention (flashes the window).</summary>
    void Flash();
}

/// <summary>Runs code on the UI thread.</summary>
public interface IUiContext
{
    /// <summary>Runs the action now when on the UI thread, else posts it there.</summary>
    void Invoke(Action action);
    Task InvokeAsync(Action action);
}

public interface IClipboardService
{
    Task SetTextAsync(string text);
}

public interface ILauncherService
{
    /// <summary>Opens the URL in the user's browser.</summary>
    void Launch(string url);
}

public interface IAppPathProvider
{
    /// <summary>The program's data folder (created when missing).</summary>
    string AppDataPath { get; }
}

/// <summary>Holds a settings object, loaded at start and saved when the program stops.</summary>
public interface IConfigProvider<T>
{
    T Value { get; }
    void Load();
    void Save();
}

/// <summary>The hotel's web API.</summary>
public interface IHabboApi
{
    /// <summary>The image URL of a photo, by the photo id its furni data names; null when it can't be had.</summary>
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

/// <summary>Runs one cancellable operation at a time, with a status text; cancelled when the program stops.</summary>
public interface IOperationManager : INotifyPropertyChanged
{
    bool IsRunning { get; }
    string Status { get; set; }

    /// <summary>Runs the work unless another operation is running (then says so and returns false).</summary>
    Task<bool> RunAsync(string name, Func<CancellationToken, Task> work);

    /// <summary>Cancels the running operation; false when none runs.</summary>
    bool Cancel();
}
