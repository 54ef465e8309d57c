/*
 * A key binding entry for one IMCommand with a settable KeyGesture, NewKey, and support for
 * property-change notification.
 */
using Draverio.Common.UI;
using System.ComponentModel;
using System.Windows.Input;

namespace Draverio.Common.Configs.Keys
{
    public interface IConfigKeyItem : INotifyPropertyChanged
    {
        IMCommand Command { get; }
        KeyGesture NewKey { get; set; }
    }
}
