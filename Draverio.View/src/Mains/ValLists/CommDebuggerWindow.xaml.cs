using Draverio.Common.UI;
using Draverio.Core.Programs.Modbuses;
using Draverio.Dock;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static Draverio.Common.App;

namespace Draverio.View.Mains.ValLists
{
    /// <summary>
    /// 通信デバッガウィンドウ: the dock (id 17) that shows the project's communication debugger
    /// on its port page (CommPortPage).
    /// </summary>
    public partial class CommDebuggerWindow : UserControl, IMDockContent
    {
        /// <summary>コンストラクタ</summary>
        public CommDebuggerWindow()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(CommDebugger), typeof(CommDebuggerWindow),
            new PropertyMetadata(null));
        /// <summary>表示する通信デバッガ (プロジェクトの CDBG)</summary>
        public CommDebugger Core
        {
            get { return (CommDebugger)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        #region IMDockContent

        /// <summary>The dock is titled and drawn as the command that opens it.</summary>
        object IMDockContent.Header
        {
            get { return MC?.GetCommand(Enum_MUICommand.CommDebugger)?.LangText?.ToString(); }
        }
        ImageSource IMDockContent.Icon
        {
            get { return MC?.GetCommand(Enum_MUICommand.CommDebugger)?.GetIcon(); }
        }

        #endregion
    }
}
