using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;

using Britetia.ViewModels;

namespace Britetia.Avalonia.Views;

public class WardrobePageView : UserControl
{
#pragma warning disable IDE0051
#pragma warning disable CS0169
    #region Generated Design Code
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.1.3.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }

        WardrobePageViewRoot = this.FindNameScope()?.Find<global::Avalonia.Controls.UserControl>("WardrobePageViewRoot");
    }
    [System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.1.3.0")]
internal global::Avalonia.Controls.UserControl WardrobePageViewRoot;
    #endregion
#pragma warning restore IDE0051
#pragma warning restore CS0169

    public WardrobePageView()
    {
        InitializeComponent();
    }
}
