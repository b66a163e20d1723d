using HanumanInstitute.MvvmDialogs.Avalonia;

namespace Britetia.Avalonia.Framework;

/// <summary>Finds a view model's view: Britetia.ViewModels.XViewModel shows as Britetia.Avalonia.Views.XView, else XPage or X.</summary>
public sealed class ViewLocator : ViewLocatorBase
{
    protected override string GetViewName(object viewModel)
    {
        var name = viewModel.GetType().Name;
        name = name.EndsWith("ViewModel") ? name[..^"ViewModel".Length] : name;
        var type = new[] { name + "View", name + "Page", name }
            .Select(n => typeof(ViewLocator).Assembly.GetType("Britetia.Avalonia.Views." + n))
            .FirstOrDefault(t => t is not null);
        return type?.FullName ?? "Britetia.Avalonia.Views." + name + "View";
    }
}
