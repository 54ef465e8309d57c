/*
 * A dialog that adds a Cancel event to IDialog's Yes and No, with a settable icon, button set and
 * object message.
 */
using Draverio.Common.MessageBoxs;
using System.Windows;

namespace Draverio.Common.Dialogs
{
    public interface IMessageBox : IDialog
    {
        event RoutedEventHandler Cancel;
        Enum_MessageBoxIcon EnumIcon { get; set; }
        Enum_MessageBoxButton EnumButton { get; set; }
        object Message { get; set; }
    }
}
