namespace Britetia.Components;

public sealed class AntiHcGiftNotificationComponent
{
    public AntiHcGiftNotificationComponent(Britetia.Extension.IExtension extension)
    {
    }
}
