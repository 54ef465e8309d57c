/*
 * Handles the window's system commands: close hides all content of the attached tree instead of
 * closing the window, while maximize and restore go to the standard SystemCommands helpers.
 */
using System.Windows;
using System.Windows.Input;

namespace Draverio.Dock
{
    /// <summary>
    /// 固定指定浮动窗口.Command（部分类）
    /// </summary>
    public partial class MDockAdorFloatWindow : MDockFloatWindow
    {
        #region 命令
        protected virtual void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == SystemCommands.CloseWindowCommand)
            {
                // With no tree attached, the close command does nothing.
                if (Tree != null) Tree.IsVisibleAll = false;
            }
            if (e.Command == SystemCommands.MaximizeWindowCommand) SystemCommands.MaximizeWindow(this);
            if (e.Command == SystemCommands.RestoreWindowCommand) SystemCommands.RestoreWindow(this);
        }
        /// <summary>
        /// Every command routed here is reported as executable.
        /// </summary>
        protected virtual void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = true; }
        #endregion
    }
}
