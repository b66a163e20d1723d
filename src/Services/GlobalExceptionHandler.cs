using Microsoft.Extensions.Logging;

namespace Britetia.Services;

/// <summary>Logs unhandled exceptions: the app domain's and unobserved tasks'.</summary>
public sealed class GlobalExceptionHandler
{
    private readonly ILogger _logger;

    public GlobalExceptionHandler(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<GlobalExceptionHandler>();
        AppDomain.CurrentDomain.UnhandledException += (_, e) => OnNext((Exception)e.ExceptionObject);
        TaskScheduler.UnobservedTaskException += (_, e) => { OnNext(e.Exception); e.SetObserved(); };
    }

    private void OnNext(Exception value) => _logger.LogError(value, "Unhandled exception.");
}
