using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>Named by the object graph; no page shows it.</summary>
public sealed class ProfilePageViewModel : ReactiveObject;
