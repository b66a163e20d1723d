/*
 * Logs otherwise unhandled exceptions from the app domain and from unobserved tasks, once this
 * object has been constructed.
 */
using Microsoft.Extensions.Logging;

namespace Britetia.Services;

/// <summary>Logs unhandled exceptions: the app domain's and unobserved tasks'.</summary>
public sealed class GlobalExceptionHandler
{
    public GlobalExceptionHandler(ILoggerFactory loggerFactory)
    {
        var logger = loggerFactory.CreateLogger<GlobalExceptionHandler>();
        AppDomain.CurrentDomain.UnhandledException += (_, e) => logger.LogError((Exception)e.ExceptionObject, "Unhandled exception.");
        // After logging, SetObserved marks the task's exception as observed.
        TaskScheduler.UnobservedTaskException += (_, e) => { logger.LogError(e.Exception, "Unhandled exception."); e.SetObserved(); };
    }
}
