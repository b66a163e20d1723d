using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;

using Britetia.Extension;
using Britetia.GEarth;
using Britetia.Interceptor;
using Britetia.Messages;

using HanumanInstitute.MvvmDialogs;
using HanumanInstitute.MvvmDialogs.Avalonia;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Splat;

namespace Britetia;

/// <summary>The start's own registrations, made before SplatRegistrations.SetupIOC().</summary>
public static class Bootstrapper
{
    public static void Register(string[] args, Application application)
    {
        var config = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), optional: true)
            .AddCommandLine(args, new Dictionary<string, string>
            {
                ["-p"] = "GEarth:Port", ["-f"] = "GEarth:FileName", ["-c"] = "GEarth:Cookie",
            })
            .Build();
        var loggerFactory = LoggerFactory.Create(b => b.AddConfiguration(config.GetSection("Logging")).AddSimpleConsole(o => o.SingleLine = true));
        var r = Locator.CurrentMutable;
        r.RegisterConstant(loggerFactory);
        r.RegisterConstant<IConfiguration>(config);
        r.RegisterConstant(GEarthOptions.From(config));
        r.RegisterConstant<IMessageManager>(new MessageManager());
        r.RegisterConstant<Core.GameData.IGameDataLoader>(new Core.GameData.HttpGameDataLoader(config, loggerFactory));
        r.Register(() => application.ApplicationLifetime, typeof(IApplicationLifetime));
        r.RegisterConstant(application);
        r.RegisterConstant<IDialogService>(new DialogService(
            new DialogManager(viewLocator: new Avalonia.Framework.ViewLocator(), dialogFactory: new Avalonia.Services.MessageBoxDialogFactory(new DialogFactory())),
            viewModelFactory: t => Locator.Current.GetService(t)));
        foreach (var type in new[] { typeof(IExtension), typeof(IInterceptor), typeof(IRemoteExtension) })
            r.Register(() => Locator.Current.GetService<GEarthExtension>(), type);
    }
}
