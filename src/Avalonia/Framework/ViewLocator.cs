using HanumanInstitute.MvvmDialogs.Avalonia;

namespace Britetia.Avalonia.Framework;

/// <summary>Finds a view model's view: Britetia.ViewModels.XViewModel shows as Britetia.Avalonia.Views.XView, else XPage or X.</summary>
public sealed class ViewLocator : ViewLocatorBase
{
    protected override string GetViewName(object viewModel)
    {
        var name = viewModel.GetType().Name;
        name = "Britetia.Avalonia.Views." + (name.EndsWith("ViewModel") ? name[..^"ViewModel".Length] : name);
        return new[] { name + "View", name + "Page", name }.FirstOrDefault(n => typeof(ViewLocator).Assembly.GetType(n) is not null) ?? name + "View";
    }
}
