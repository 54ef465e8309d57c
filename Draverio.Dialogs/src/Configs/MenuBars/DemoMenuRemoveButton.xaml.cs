using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary> 大メニューで使った項目を消す用 </summary>
    public partial class DemoMenuRemoveButton : Button
    {
        /// <summary> コンストラクタ </summary>
        public DemoMenuRemoveButton()
        {
            // All appearance comes from the XAML. No behaviour is added here.
            this.InitializeComponent();
        }
    }
}
