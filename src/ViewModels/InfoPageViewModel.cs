namespace Britetia.ViewModels;

/// <summary>The Info page: the program's name and version from its assembly.</summary>
public sealed class InfoPageViewModel : ReactiveUI.ReactiveObject
{
    private static readonly System.Reflection.AssemblyName Assembly = typeof(InfoPageViewModel).Assembly.GetName();
    public string Name => Assembly.Name!;
    public string Version => Assembly.Version!.ToString(3);
}
