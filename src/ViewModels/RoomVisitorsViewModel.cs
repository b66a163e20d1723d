/*
 * Records users who show up in the current room, keeping one VisitorViewModel per user id in _all
 * with entry and leave times and a visit count. Those matching FilterText are shown in Visitors.
 * Avatar events from the room manager are applied on the UI context, and entering or leaving a
 * room wipes the record.
 */
using System.Collections.ObjectModel;

using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Services.Abstractions;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>A user seen in the room since the user entered it.</summary>
public sealed class VisitorViewModel(long id, string name) : ReactiveObject
{
    private DateTime? _lastEntered, _lastLeft;
    private int _visits;

    public long Id => id;
    public string Name => name;
    public DateTime? LastEntered { get => _lastEntered; set => this.RaiseAndSetIfChanged(ref _lastEntered, value); }
    public DateTime? LastLeft { get => _lastLeft; set => this.RaiseAndSetIfChanged(ref _lastLeft, value); }
    public int Visits { get => _visits; set => this.RaiseAndSetIfChanged(ref _visits, value); }
}

/// <summary>Everyone who entered or left the room since the user entered it; cleared on leaving.</summary>
public sealed class RoomVisitorsViewModel : ReactiveObject
{
    private readonly Dictionary<long, VisitorViewModel> _all = [];
    private string _filterText = "";

    public RoomVisitorsViewModel(IHostApplicationLifetime hostApplicationLifetime, ILoggerFactory loggerFactory, IUiContext uiContext, IExtension extension, ProfileManager profileManager, RoomManager roomManager)
    {
        roomManager.AvatarsAdded += (_, list) => uiContext.Invoke(() =>
        {
            // Only user avatars count, and the user's own avatar is skipped by comparing with the
            // profile's id.
            foreach (var a in list.Where(a => a.Type == AvatarType.User && a.Id != profileManager.UserData?.Id))
            {
                if (!_all.TryGetValue(a.Id, out var v))
                {
                    // A new visitor is listed right away if it passes the current filter; known
                    // visitors are already listed or filtered out.
                    _all[a.Id] = v = new(a.Id, a.Name);
                    if (Matches(v)) Visitors.Add(v);
                }
                v.LastEntered = DateTime.Now;
                // Every arrival, first or repeat, bumps the count and the entry time.
                v.Visits++;
            }
        });
        roomManager.AvatarRemoved += (_, a) => uiContext.Invoke(() =>
        {
            // Departures of users never recorded are ignored.
            if (_all.TryGetValue(a.Id, out var v)) v.LastLeft = DateTime.Now;
        });
        roomManager.Entering += (_, _) => uiContext.Invoke(Clear);
        roomManager.Left += (_, _) => uiContext.Invoke(Clear);
    }

    public ObservableCollection<VisitorViewModel> Visitors { get; } = [];

    public string FilterText
    {
        get => _filterText;
        set
        {
            this.RaiseAndSetIfChanged(ref _filterText, value);
            // Rebuilds the visible list from scratch on each filter change.
            Visitors.Clear();
            foreach (var v in _all.Values.Where(Matches)) Visitors.Add(v);
        }
    }

    /// <summary>
    /// Same rule as the ban list: a case-insensitive name substring or an exact id; an empty filter
    /// matches everyone.
    /// </summary>
    private bool Matches(VisitorViewModel v) => v.Name.Contains(FilterText, StringComparison.OrdinalIgnoreCase) || v.Id.ToString() == FilterText;

    private void Clear()
    {
        _all.Clear();
        Visitors.Clear();
    }
}
