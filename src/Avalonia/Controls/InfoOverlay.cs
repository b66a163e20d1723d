using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;

namespace Britetia.Avalonia.Controls;

/// <summary>A centered, semi-transparent text shown over a list, e.g. when it is empty.</summary>
public class InfoOverlay : TextBlock
{
    public InfoOverlay()
    {
        HorizontalAlignment = HorizontalAlignment.Center;
        VerticalAlignment = VerticalAlignment.Center;
        TextAlignment = TextAlignment.Center;
        TextWrapping = TextWrapping.Wrap;
        FontSize = 16;
        Opacity = 0.5;
        IsHitTestVisible = false;
    }
}
