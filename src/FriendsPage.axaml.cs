/*
 * Code-behind for a user control whose constructor only loads its markup and adds no behaviour of
 * its own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

using Britetia.Avalonia.Controls;

using FluentAvalonia.UI.Controls;
using FluentIcons.Common;
using FluentIcons.Avalonia.Fluent.Markup;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Britetia.Avalonia.Views;

public partial class FriendsPage : UserControl
{
    public FriendsPage()
    {
        // Passing true has the generated method load the XAML, so named controls exist before the
        // control is used.
        InitializeComponent(true);
    }
}
