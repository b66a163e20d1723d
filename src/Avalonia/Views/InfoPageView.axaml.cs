using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class InfoPageView : UserControl
{
    public InfoPageView() => InitializeComponent();
}
