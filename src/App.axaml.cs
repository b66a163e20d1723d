using Avalonia;
using Avalonia.Markup.Xaml;

using Britetia.Command;
using Britetia.Components;
using Britetia.Controllers;
using Britetia.Services;
using Britetia.Services.Abstractions;

using Splat;

namespace Britetia;

public partial class App : Application
{
    public override void Initialize() => AvaloniaXamlLoader.Load(this);

    public override void OnFrameworkInitializationCompleted()
    {
#if DEBUG
        Resources["IsDebug"] = true;
#endif
        AsyncImageLoader.ImageLoader.AsyncImageLoader = Avalonia.Services.BritetiaImageLoader.Instance;
        Bootstrapper.Register(Environment.GetCommandLineArgs().Skip(1).ToArray(), this);
        SplatRegistrations.SetupIOC();
        Locator.Current.GetRequiredService<GlobalExceptionHandler>();
        Locator.Current.GetRequiredService<ControllerInitializer>();
        Locator.Current.GetRequiredService<CommandManager>();
        Locator.Current.GetRequiredService<NotificationComponent>();
        Locator.Current.GetRequiredService<IApplicationManager>().Start();
        base.OnFrameworkInitializationCompleted();
    }
}
