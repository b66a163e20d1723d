/*
 * Loads the current room's ban list on request by sending a request packet and awaiting the
 * matching reply. It keeps the full list in _all and shows the entries matching Filter in
 * BanTable. Show is the one place that replaces the list, reapplies the filter and updates
 * IsEmpty. Loading, unbanning, filter changes and room changes all go through it on the UI
 * context, and entering or leaving a room empties the list and resets the loaded flag.
 */
using System.Collections;
using System.Collections.ObjectModel;

using Britetia.Controllers;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Messages;
using Britetia.Services.Abstractions;

using HanumanInstitute.MvvmDialogs;

using Microsoft.Extensions.Logging;

using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

public sealed record BannedUser(long UserId, string Name);

/// <summary>The room's ban list, loaded on demand; unbans the selected users one by one.</summary>
public sealed class RoomBansViewModel : ReactiveObject
{
    /// <summary>
    /// Every ban from the last load; BanTable holds only the filtered subset.
    /// </summary>
    private readonly List<BannedUser> _all = [];
    private string _filter = "";
    /// <summary>
    /// _loaded tells "never loaded" apart from "loaded and empty", so IsEmpty stays false until a
    /// reply has arrived.
    /// </summary>
    private bool _isEmpty, _isLoading, _loaded;

    public RoomBansViewModel(ILoggerFactory loggerFactory, IUiContext uiContext, IDialogService dialogService, IOperationManager operationManager, IExtension extension, RoomManager roomManager, RoomModerationController roomModerationController)
    {
        var logger = loggerFactory.CreateLogger<RoomBansViewModel>();
        LoadCommand = ReactiveCommand.CreateFromTask(async () =>
        {
            IsLoading = true;
            try
            {
                // The wait starts before the request is sent, so a fast reply cannot arrive
                // unobserved; it fails after ten seconds.
                var answer = extension.ReceiveAsync(Direction.In, "BannedUsersFromRoom", TimeSpan.FromSeconds(10));
                extension.Send(Direction.Out, "GetBannedUsersFromRoom", (int)roomManager.CurrentRoomId);
                var p = await answer;
                // Reply layout as read here: a leading int that is skipped, a count, then that
                // many pairs of user id and name.
                p.ReadInt();
                var bans = Enumerable.Range(0, p.ReadInt()).Select(_ => new BannedUser(p.ReadInt(), p.ReadString())).ToList();
                uiContext.Invoke(() => { _loaded = true; Show(bans); });
            }
            catch (Exception e) when (e is TimeoutException or OperationCanceledException)
            {
                logger.LogWarning("The room's bans did not arrive: {Error}", e.Message);
            }
            finally { IsLoading = false; }
        });
        // Each unbanned id triggers the callback, which drops that user from the list on the UI
        // context.
        UnbanSelectedCommand = ReactiveCommand.CreateFromTask<IList>(selected => roomModerationController.Unban(
            selected.OfType<BannedUser>().Select(b => b.UserId).ToList(),
            id => uiContext.Invoke(() => Show(_all.Where(b => b.UserId != id).ToList()))));
        void Clear() => uiContext.Invoke(() => { _loaded = false; Show([]); });
        roomManager.Entering += (_, _) => Clear();
        roomManager.Left += (_, _) => Clear();
    }

    public ObservableCollection<BannedUser> BanTable { get; } = [];
    public bool IsEmpty { get => _isEmpty; private set => this.RaiseAndSetIfChanged(ref _isEmpty, value); }
    public bool IsLoading { get => _isLoading; private set => this.RaiseAndSetIfChanged(ref _isLoading, value); }
    public ReactiveCommand<RxVoid, RxVoid> LoadCommand { get; }
    public ReactiveCommand<IList, RxVoid> UnbanSelectedCommand { get; }

    public string Filter
    {
        get => _filter;
        set
        {
            this.RaiseAndSetIfChanged(ref _filter, value);
            // Passes a copy because Show clears _all before refilling it from its argument.
            Show([.. _all]);
        }
    }

    private void Show(List<BannedUser> bans)
    {
        _all.Clear();
        _all.AddRange(bans);
        BanTable.Clear();
        // An empty filter matches everyone, since every name contains the empty string; otherwise
        // a case-insensitive name match or an exact id is needed, e.g. "123" matches only user
        // 123.
        foreach (var b in bans.Where(b => b.Name.Contains(Filter, StringComparison.OrdinalIgnoreCase) || b.UserId.ToString() == Filter))
            BanTable.Add(b);
        IsEmpty = _loaded && _all.Count == 0;
    }
}
