using Draverio.Common.CAD.Shapes.Commands;
using System.Windows;

namespace Draverio.View.CAD.Tables
{
    /// <summary>
    /// 存放 CAD 的通用属性。
    /// </summary>
    public interface ICADSubmittedControl
    {
        /// <summary>
        /// 命令。
        /// </summary>
        ICADCommand Command { get; }

        /// <summary>
        /// Raised when the control submits its Command.
        /// </summary>
        event RoutedEventHandler Submitted;
    }
}
