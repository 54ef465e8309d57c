/*
 * Hosts a set of demo views and shows only the one selected by E, collapsing the rest. Update
 * passes the same configuration to every child view whether or not it is visible, so switching E
 * later shows a view that is already styled.
 */
using Draverio.Common.Configs;
using Draverio.Common.Configs.Demos;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoSuit.xaml 的交互逻辑
    /// </summary>
    public partial class DemoSuit : UserControl
    {

        #region DependencyObjects

        /// <summary>
        /// Selects the visible demo; the default None does not trigger the change callback, so
        /// until E is first set the children keep the visibility they were created with.
        /// </summary>
        public static readonly DependencyProperty EProperty =
            DependencyProperty.Register(
                nameof(E), typeof(Enum_DemoView), typeof(DemoSuit),
                new PropertyMetadata(Enum_DemoView.None, OnPropertyChanged_Core));

        public Enum_DemoView E
        {
            get { return (Enum_DemoView)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSuit) { (d as DemoSuit).OnEChanged(e); } }
        /// <summary>
        /// Each view is compared with E on its own, so a value that matches none of the twelve
        /// cases collapses them all.
        /// </summary>
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Topline.Visibility = (E == Enum_DemoView.Topline) ? Visibility.Visible : Visibility.Collapsed;
            UI_ToplineModern.Visibility = (E == Enum_DemoView.Topline_Modern) ? Visibility.Visible : Visibility.Collapsed;
            UI_ToolBar.Visibility = (E == Enum_DemoView.ToolBar) ? Visibility.Visible : Visibility.Collapsed;
            UI_Lad.Visibility = (E == Enum_DemoView.Lad) ? Visibility.Visible : Visibility.Collapsed;
            UI_LadRuler.Visibility = (E == Enum_DemoView.LadRuler) ? Visibility.Visible : Visibility.Collapsed;
            UI_Stl.Visibility = (E == Enum_DemoView.Stl) ? Visibility.Visible : Visibility.Collapsed;
            UI_Fbd.Visibility = (E == Enum_DemoView.Fbd) ? Visibility.Visible : Visibility.Collapsed;
            UI_Sfc.Visibility = (E == Enum_DemoView.Sfc) ? Visibility.Visible : Visibility.Collapsed;
            UI_FuncBlock.Visibility = (E == Enum_DemoView.FuncBlock) ? Visibility.Visible : Visibility.Collapsed;
            UI_ProjTree.Visibility = (E == Enum_DemoView.ProjTree) ? Visibility.Visible : Visibility.Collapsed;
            UI_EleTable.Visibility = (E == Enum_DemoView.ElementTable) ? Visibility.Visible : Visibility.Collapsed;
            UI_Printer.Visibility = (E == Enum_DemoView.Printer) ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// Calls Update on all twelve child views in a fixed order; E plays no part, so hidden
        /// views are refreshed too.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            UI_Topline.Update(cfg); UI_ToplineModern.Update(cfg); 
            UI_Lad.Update(cfg); UI_LadRuler.Update(cfg); 
            UI_Stl.Update(cfg); 
            UI_Fbd.Update(cfg); UI_Sfc.Update(cfg);
            UI_FuncBlock.Update(cfg);
            UI_ProjTree.Update(cfg);
            UI_EleTable.Update(cfg);
            UI_ToolBar.Update(cfg);
            UI_Printer.Update(cfg);
        }

        /// <summary>
        /// InitializeComponent creates the named child views that OnEChanged and Update touch, so
        /// they must not be used before this constructor finishes.
        /// </summary>
        public DemoSuit()
        {
            InitializeComponent();
        }
    }
}
