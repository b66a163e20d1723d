using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;

using HanumanInstitute.MvvmDialogs;
using HanumanInstitute.MvvmDialogs.Avalonia;
using HanumanInstitute.MvvmDialogs.FrameworkDialogs;

namespace Britetia.Avalonia.Services;

/// <summary>Shows MessageBoxSettings as a small modal window (MvvmDialogs' own factory has no message box); other dialogs go down the chain.</summary>
public sealed class MessageBoxDialogFactory(IDialogFactory? chain = null) : DialogFactoryBase(chain)
{
    public override async Task<object?> ShowDialogAsync<TSettings>(IView owner, TSettings settings) =>
        settings is MessageBoxSettings s ? await ShowAsync((Window)owner.RefObj, s) : await base.ShowDialogAsync(owner, settings);

    private static async Task<bool?> ShowAsync(Window owner, MessageBoxSettings s)
    {
        bool? result = null;
        var window = new Window { Title = s.Title, SizeToContent = SizeToContent.WidthAndHeight, CanResize = false, WindowStartupLocation = WindowStartupLocation.CenterOwner };
        Button Add(string text, bool? value)
        {
            var b = new Button { Content = text, MinWidth = 80 };
            b.Click += (_, _) => { result = value; window.Close(); };
            return b;
        }
        Button[] buttons = s.Button switch
        {
            MessageBoxButton.YesNo => [Add("Yes", true), Add("No", false)],
            MessageBoxButton.YesNoCancel => [Add("Yes", true), Add("No", false), Add("Cancel", null)],
            MessageBoxButton.OkCancel => [Add("OK", true), Add("Cancel", false)],
            _ => [Add("OK", true)],
        };
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right };
        row.Children.AddRange(buttons);
        window.Content = new StackPanel { Margin = new(20), Spacing = 16, Children = { new TextBlock { Text = s.Content, MaxWidth = 400, TextWrapping = TextWrapping.Wrap }, row } };
        await window.ShowDialog(owner);
        return result;
    }
}
