using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;

using Britetia.ViewModels;

namespace Britetia.Avalonia.Views;

public partial class WardrobePageView : UserControl
{

    public WardrobePageView()
    {
        InitializeComponent();
    }
}
