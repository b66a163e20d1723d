/*
 * Checks the GEarthExtension protocol against GEarthHost and against a raw TCP peer. The tests
 * cover the handshake, including the reported host, client type and header lookup. They also cover
 * handler chains that block or rewrite packets, sending, shutdown when the host closes, and
 * skipping an unrecognised incoming frame.
 */
using System.Net;
using System.Net.Sockets;
using Britetia.Core;
using Britetia.GEarth;
using Britetia.Messages;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Britetia.Tests;

public class GEarthTests
{
    /// <summary>
    /// The upper limit for each wait in these tests.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

    [Theory]
    [InlineData("FLASH", ClientType.Flash)]
    [InlineData("ORIGINS?", ClientType.Unknown)]
    public async Task HandshakeConnectsWithMessageNamesAndClientType(string announced, ClientType expected)
    {
        await using var h = await Harness.StartAsync(announced);
        Assert.Equal("Britetia", h.Host.ExtensionTitle);
        Assert.True(h.Extension.IsConnected);
        Assert.Equal(("game-us.habbo.com", expected), (h.Extension.Host, h.Extension.ClientType));
        Assert.True(h.Extension.Messages.TryGetHeader(Direction.Out, "Chat", out var header));
        Assert.Equal(3000, header.Value);
    }

    [Fact]
    public async Task HandlersBlockAndChangeAndOthersAreEchoed()
    {
        await using var h = await Harness.StartAsync();
        h.Extension.Intercept(Direction.Out, "Chat", e => e.Block());
        // This handler throws, yet the handler registered after it still rewrites the packet, as
        // the next assertion shows.
        h.Extension.Intercept(Direction.In, "Chat", _ => throw new InvalidOperationException());
        // The int is read first so that the packet's position sits on the string that
        // ReplaceString swaps.
        h.Extension.Intercept(Direction.In, "Chat", e => { e.Packet.ReadInt(); e.Packet.ReplaceString("bye"); });
        // ReceiveAsync is started before the send so that it catches the rewritten packet; reading
        // it yields 1 and "bye".
        var received = h.Extension.ReceiveAsync(Direction.In, "Chat");
        Assert.Equal("blocked {out:Chat}{s:\"hi\"}", await h.SendAsync("{out:Chat}{s:\"hi\"}"));
        Assert.Equal("forwarded changed {in:Chat}{i:1}{s:\"bye\"}{i:2}", await h.SendAsync("{in:Chat}{i:1}{s:\"hi\"}{i:2}"));
        // Shout has no handler, so it comes back forwarded with no change.
        Assert.Equal("forwarded {in:Shout}{i:1}{s:\"hi\"}", await h.SendAsync("{in:Shout}{i:1}{s:\"hi\"}"));
        var packet = await received;
        Assert.Equal((1, "bye"), (packet.ReadInt(), packet.ReadString()));
        // No further in-bound Chat arrives, so a 50 ms wait must end in TimeoutException.
        await Assert.ThrowsAsync<TimeoutException>(() => h.Extension.ReceiveAsync(Direction.In, "Chat", TimeSpan.FromMilliseconds(50)));
    }

    [Fact]
    public async Task SendReachesGEarth()
    {
        await using var h = await Harness.StartAsync();
        // A non-ASCII string checks that text makes the round trip through the host unchanged.
        h.Extension.Send(Direction.Out, "Chat", "hé", 0, -1);
        var r = (await h.NextSentAsync("Chat")).Reader();
        Assert.Equal(("hé", 0, -1), (r.ReadString(), r.ReadInt(), r.ReadInt()));
    }

    [Fact]
    public async Task ClosingGEarthEndsTheRun()
    {
        await using var h = await Harness.StartAsync();
        var disconnected = false;
        h.Extension.Disconnected += (_, _) => disconnected = true;
        // Closing the host must both end Run and raise Disconnected.
        h.Host.Close();
        await h.Run.WaitAsync(Wait);
        Assert.True(disconnected);
    }

    [Fact]
    public async Task UnknownMessageIdIsSkipped()
    {
        // A bare listener on port 0 takes the host's place, so the test controls the exact bytes
        // that reach the extension.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var run = new GEarthExtension(new GEarthOptions { Port = ((IPEndPoint)listener.LocalEndpoint).Port }, new MessageManager(), NullLoggerFactory.Instance).RunAsync();
        using (var client = await listener.AcceptTcpClientAsync())
        {
            await client.GetStream().WriteAsync(new byte[] { 0, 0, 0, 3, 0, 99, 7, 0, 0, 0, 2, 0, 2 });
            var head = new byte[6];
            await client.GetStream().ReadExactlyAsync(head).AsTask().WaitAsync(Wait);
            // Any reply at all shows that the read loop kept going after the frame it skipped; its
            // sixth byte must be 1.
            Assert.Equal(1, head[5]);
        }
        // Disposing the client closes the connection, and that is what lets RunAsync end.
        await run.WaitAsync(Wait);
        listener.Stop();
    }
}
