using System.Net;
using System.Net.Sockets;

using Britetia.Core;
using Britetia.Core.GameData;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

using Microsoft.Extensions.Configuration;

using Splat;

using Xunit;

namespace Britetia.Tests;

public sealed class GameDataTests
{
    private static HttpListener Serve(out int port)
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        var dir = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/gamedata");
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var c = await listener.GetContextAsync();
                await c.Response.OutputStream.WriteAsync(File.ReadAllBytes(Path.Combine(dir, c.Request.Url!.AbsolutePath.TrimStart('/'))));
                c.Response.Close();
            }
        });
        return listener;
    }

    private static async Task<(GameDataManager, GameDataPageViewModel)> LoadAsync(Harness h, int port)
    {
        Locator.CurrentMutable.RegisterConstant<IUiContext>(new InlineUi());
        var config = new ConfigurationBuilder().AddInMemoryCollection([new("GameData:BaseUrl", $"http://127.0.0.1:{port}")]).Build();
        var manager = new GameDataManager(new HttpGameDataLoader(config, h.LoggerFactory), h.LoggerFactory);
        var page = new GameDataPageViewModel(new FurniDataViewModel(h.Extension, new InlineUi(), manager),
            new ExternalTextsViewModel(manager), new ExternalVariablesViewModel(manager));
        await manager.LoadAsync(h.Extension.Host);
        return (manager, page);
    }

    [Fact]
    public async Task PageFillsFromServedFilesAndFiltersNarrow()
    {
        await using var h = await Harness.StartAsync();
        using var server = Serve(out var port);
        var (manager, page) = await LoadAsync(h, port);

        Assert.Equal(10, page.Furni.Furni.Count);
        Assert.Equal("roomdimmer", manager.GetFurni(ItemType.Wall, 2001)?.Identifier);
        Assert.Equal(1004, manager.GetFurni("trophy_gold")?.Kind);
        Assert.Equal("Ghost", manager.Texts["fx_5"]);
        page.Furni.FilterText = "mood";
        Assert.Equal("roomdimmer", Assert.Single(page.Furni.Furni).Identifier);
        page.Furni.FilterText = "present";
        Assert.Equal("Gift", Assert.Single(page.Furni.Furni).Name);
        page.Texts.Filter = "fx_";
        Assert.Equal(5, page.Texts.Source.Count);
        page.Texts.Filter = "hover";
        Assert.Equal("fx_2", Assert.Single(page.Texts.Source).Key);
        page.Variables.Filter = "imaging";
        Assert.Equal("avatar.imaging.url", Assert.Single(page.Variables.Source).Key);
    }

    [Fact]
    public async Task FailedDownloadLeavesListsEmpty()
    {
        await using var h = await Harness.StartAsync();
        var (manager, page) = await LoadAsync(h, 1);

        Assert.True(manager.IsLoaded);
        Assert.Empty(page.Furni.Furni);
        Assert.Empty(page.Texts.Source);
        Assert.True(h.Extension.IsConnected);
    }
}
