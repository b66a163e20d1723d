using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class MainWindow : Window
{
    public MainWindow() => InitializeComponent();
}
