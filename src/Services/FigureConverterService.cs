using Britetia.Services.Abstractions;
using Microsoft.Extensions.Logging;

namespace Britetia.Services;

public sealed class FigureConverterService : IFigureConverterService
{
    public FigureConverterService(IGameStateService gameStateService, ILoggerFactory loggerFactory)
    {
    }

    public string ToModernFigure(string figure) => figure;
}
