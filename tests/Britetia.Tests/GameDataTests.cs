/*
 * Loads game data over HTTP and shows it through the game data page's view models. A first load
 * from a base URL where nothing answers must leave the manager loaded but every list empty. A
 * second load, after the configuration is pointed at a local HttpListener serving stubs/gamedata,
 * must fill the lists, and the filter properties must then narrow them.
 */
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
    [Fact]
    public async Task FailedDownloadLeavesListsEmpty_ServedFilesFillThePage_FiltersNarrow()
    {
        await using var h = await Harness.StartAsync();
        // Binding a TcpListener to port 0 and stopping it at once yields a free port for the
        // HttpListener prefix.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/";
        tcp.Stop();
        using var server = new HttpListener { Prefixes = { url } };
        server.Start();
        // Serves the stub file whose relative path matches each request's URL path, until the
        // server stops listening.
        _ = Task.Run(async () =>
        {
            while (server.IsListening)
            {
                var c = await server.GetContextAsync();
                await c.Response.OutputStream.WriteAsync(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/gamedata", c.Request.Url!.AbsolutePath.TrimStart('/'))));
                c.Response.Close();
            }
        });
        Locator.CurrentMutable.RegisterConstant<IUiContext>(new Fakes());
        // Port 1 on loopback is used for the first load, which the test expects to fail.
        var config = new ConfigurationBuilder().AddInMemoryCollection([new("GameData:BaseUrl", "http://127.0.0.1:1")]).Build();
        var manager = new GameDataManager(new HttpGameDataLoader(config, h.LoggerFactory), h.LoggerFactory);
        var page = new GameDataPageViewModel(new FurniDataViewModel(h.Extension, new Fakes(), manager),
            new ExternalTextsViewModel(manager), new ExternalVariablesViewModel(manager));
        await manager.LoadAsync(h.Extension.Host);
        Assert.True(manager.IsLoaded && h.Extension.IsConnected);
        Assert.Empty(page.Furni.Furni);
        Assert.Empty(page.Texts.Source);

        // The configuration value is changed in place; the second load picks up the new URL
        // without a new loader.
        config["GameData:BaseUrl"] = url;
        await manager.LoadAsync(h.Extension.Host);
        Assert.Equal(8, page.Furni.Furni.Count);
        Assert.Equal("roomdimmer", manager.GetFurni(ItemType.Wall, 2001)?.Identifier);
        Assert.Equal(1004, manager.GetFurni("trophy_gold")?.Kind);
        Assert.Equal("Ghost", manager.Texts["fx_5"]);
        // "mood" finds roomdimmer and "present" finds the furni named Gift, so the furni filter
        // searches more than the name.
        page.Furni.FilterText = "mood";
        Assert.Equal("roomdimmer", Assert.Single(page.Furni.Furni).Identifier);
        page.Furni.FilterText = "present";
        Assert.Equal("Gift", Assert.Single(page.Furni.Furni).Name);
        page.Texts.Filter = "fx_";
        Assert.Equal(5, page.Texts.Source.Count);
        // "hover" narrows to key fx_2, so the texts filter matches values as well as keys.
        page.Texts.Filter = "hover";
        Assert.Equal("fx_2", Assert.Single(page.Texts.Source).Key);
        page.Variables.Filter = "imaging";
        Assert.Equal("avatar.imaging.url", Assert.Single(page.Variables.Source).Key);
    }
}
