/*
 * Menu and toolbar command contracts. Each IMCommand is a WPF ICommand with property-change
 * notification, identified by an Enum_MUICommand value. It carries light and dark icons, localized
 * header, tooltip and full-name texts, a menu key, usage and placement flags, and input gestures.
 * IMCommander answers CanExecute and performs Execute for any command passed to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using Draverio.Common.Langs;

namespace Draverio.Common.UI
{
    public interface IMCommand : ICommand, INotifyPropertyChanged
    {
        #region Interface Members

        Enum_MUICommand E { get; }
        System.Windows.Media.ImageSource Icon { get; set; }
        System.Windows.Media.ImageSource Icon_Dark { get; set; }
        System.Windows.Media.ImageSource GetIcon();

        string MenuKey { get; set; }

        /// <summary>menu header text</summary>
        LangText LangText { get; set; }
        /// <summary>menu tool tip text</summary>
        LangText ToolTip { get; set; }
        /// <summary>only display when menu item or tool button transform into wizard button</summary>
        LangText FullName { get; set; }

        bool IsUsed { get; }
        bool IsGroup { get; }
        bool IsSystem { get; }
        bool CanHotKey { get; }
        bool CanPlacedInMenuBar { get; }
        InputGestureCollection InputGestures { get; }

        #endregion
    }
    /// <summary>
    /// Takes the command as an argument, so one commander can serve many IMCommand instances.
    /// </summary>
    public interface IMCommander
    {
        #region Interface Members

        bool CanExecute(IMCommand cmd);
        void Execute(IMCommand cmd);

        #endregion
    }
}
