using Britetia.Core;
using Britetia.Services.Abstractions;

using Microsoft.Extensions.Logging;

namespace Britetia.Services;

/// <summary>Modern figures pass through; an Origins figure is returned unchanged, since converting it needs figure data the program lacks.</summary>
public sealed class FigureConverterService(IGameStateService gameStateService, ILoggerFactory loggerFactory) : IFigureConverterService
{
    private readonly ILogger _logger = loggerFactory.CreateLogger<FigureConverterService>();
    private bool _warned;

    public string ToModernFigure(string figure)
    {
        if (gameStateService.Extension.ClientType == ClientType.Shockwave && !_warned)
        {
            _warned = true;
            _logger.LogWarning("Origins figures are shown unconverted: converting them needs the figure data.");
        }
        return figure;
    }
}
