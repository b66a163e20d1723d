using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class ChatPageView : UserControl
{
    public ChatPageView() => InitializeComponent();
}
