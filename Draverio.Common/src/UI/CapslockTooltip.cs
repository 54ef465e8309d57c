/*
 * A ToolTip whose content is a text block showing the localized Caps Lock warning from the project
 * resources.
 */
namespace Draverio.Common.UI
{
    using System.Windows.Controls;
    using Properties;

    /// <summary>
    ///    パスワード入力テキストボックスで、CapsLock通知用のツールチップ
    /// </summary>
    public class CapslockTooltip : ToolTip
    {
        public CapslockTooltip()
        {
            this.Content = new TextBlock { Text = Properties.Resources.Tooltip_CapslockIsOpened };
        }
    }
}
