using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class GeneralPageView : UserControl
{
    public GeneralPageView() => InitializeComponent();
}
