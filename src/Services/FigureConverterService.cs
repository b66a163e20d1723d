using Britetia.Core;
using Britetia.Services.Abstractions;

using Microsoft.Extensions.Logging;

namespace Britetia.Services;

/// <summary>Modern figures pass through; an Origins figure is returned unchanged, since converting it needs figure data the program lacks.</summary>
public sealed class FigureConverterService(IGameStateService gameStateService, ILoggerFactory loggerFactory) : IFigureConverterService
{
    private readonly ILogger _logger = loggerFactory.CreateLogger<FigureConverterService>();

    public string ToModernFigure(string figure)
    {
        if (gameStateService.Extension.ClientType == ClientType.Shockwave)
            _logger.LogDebug("Origins figure {Figure} shown unconverted: that needs the figure data.", figure);
        return figure;
    }
}
