/*
 * Code-behind for the chat waiting control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// LLM_ChatsWaiting.xaml 的交互逻辑
    /// </summary>
    public partial class LLM_ChatsWaiting : UserControl
    {
        public LLM_ChatsWaiting()
        {
            InitializeComponent();
        }
    }
}
