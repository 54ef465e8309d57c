/*
 * Message, button and icon settings plus an AutoResetEvent; it does not derive from IDialog, so it
 * has none of IDialog's events.
 */
using Draverio.Common.MessageBoxs;
using System.Threading;

namespace Draverio.Common.Dialogs
{
    public interface IUnderBox
    {
        string Message { get; set; }
        Enum_MessageBoxButton EnumButton { get; set; }
        Enum_MessageBoxIcon EnumIcon { get; set; }

        AutoResetEvent Event { get; }
    }
}
