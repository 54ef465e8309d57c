/*
 * A WPF user control that turns a menu tree into the contents of its UI_Menu element and styles
 * that element from application-wide font and colour settings. Each public property is a
 * dependency property whose static change callback checks the sender's type and forwards to a
 * protected virtual hook. The Tree hook builds the menu by creating a MenuBarItemlizeContext over
 * Tree and UI_Menu and calling Create. ApplyConfig restyles on demand, and IvLang rebuilds from
 * the current Tree without any property change. Everything that reads UI_Menu depends on the
 * constructor having run InitializeComponent first.
 */
using Draverio.Common;
using Draverio.Common.UI.ToolBars;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Mains.MenuBars.Itemlize
{
    /// <summary>
    /// 用以显示菜单栏
    /// </summary>
    public partial class MenuBarItemlizeSuit : UserControl
    {
        /// <summary>
        /// The default is null, so OnTreeChanged does not run when the control is created, only
        /// once a tree is set. WPF invokes the callback only when the stored value changes, so
        /// assigning the same tree instance again does not rebuild the menu.
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree", typeof(MenuBarTree), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(null, OnPropertyChanged_Tree));
        /// <summary>
        /// 菜单栏的架构
        /// </summary>
        public MenuBarTree Tree
        {
            set { SetValue(TreeProperty, value); }
            get { return (MenuBarTree)GetValue(TreeProperty); }
        }
        private static void OnPropertyChanged_Tree(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and receives whichever object changed. The type check keeps
            // the cast from failing, then forwards to the instance's virtual hook, which a derived
            // control may override.
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnTreeChanged(e);
        }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // With a null tree nothing is built and this method leaves UI_Menu as it found it,
            // including any items made from an earlier tree.
            if (Tree == null)
                return;
            // A new context is created on every change and dropped after Create returns; this
            // control keeps no reference to it.
            var itz = new MenuBarItemlizeContext(this.Tree, this.UI_Menu);
            itz.Create();
        }


        /// <summary>
        /// Registering this as a dependency property lets it be a binding target. The same
        /// register, forward and hook pattern repeats for each property below.
        /// </summary>
        public static readonly DependencyProperty ToolBarTreeProperty = DependencyProperty.Register(
            "ToolBarTree", typeof(MToolBarTree), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(null, OnPropertyChanged_ToolBarTree));
        /// <summary>
        /// 工具栏组织架构
        /// </summary>
        public MToolBarTree ToolBarTree
        {
            set { SetValue(ToolBarTreeProperty, value); }
            get { return (MToolBarTree)GetValue(ToolBarTreeProperty); }
        }
        private static void OnPropertyChanged_ToolBarTree(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnToolBarTreeChanged(e);
        }
        protected virtual void OnToolBarTreeChanged(DependencyPropertyChangedEventArgs e)
        {


        }


        /// <summary>
        /// IsEditing is the only flag here that defaults to true; IsSimulating, IsCADEditing and
        /// IsCADRouting default to false. Because the callback fires only on real changes, the hook
        /// never sees a change from true to true.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
            "IsEditing", typeof(bool), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(true, OnPropertyChanged_IsEditing));
        /// <summary>
        /// 在编辑状态
        /// </summary>
        public bool IsEditing
        {
            set { SetValue(IsEditingProperty, value); }
            get { return (bool)GetValue(IsEditingProperty); }
        }
        private static void OnPropertyChanged_IsEditing(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnIsEditingChanged(e);
        }
        protected virtual void OnIsEditingChanged(DependencyPropertyChangedEventArgs e)
        {


        }

        public static readonly DependencyProperty SimulateBarTreeProperty = DependencyProperty.Register(
            "SimulateBarTree", typeof(MToolBarTree), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(null, OnPropertyChanged_SimulateBarTree));
        /// <summary>
        /// 模拟编辑工具栏组织架构
        /// </summary>
        public MToolBarTree SimulateBarTree
        {
            set { SetValue(SimulateBarTreeProperty, value); }
            get { return (MToolBarTree)GetValue(SimulateBarTreeProperty); }
        }
        private static void OnPropertyChanged_SimulateBarTree(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnSimulateBarTreeChanged(e);
        }
        protected virtual void OnSimulateBarTreeChanged(DependencyPropertyChangedEventArgs e)
        {


        }



        public static readonly DependencyProperty IsSimulatingProperty = DependencyProperty.Register(
            "IsSimulating", typeof(bool), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(false, OnPropertyChanged_IsSimulating));
        /// <summary>
        /// 在模拟状态
        /// </summary>
        public bool IsSimulating
        {
            set { SetValue(IsSimulatingProperty, value); }
            get { return (bool)GetValue(IsSimulatingProperty); }
        }
        private static void OnPropertyChanged_IsSimulating(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnIsSimulatingChanged(e);
        }
        protected virtual void OnIsSimulatingChanged(DependencyPropertyChangedEventArgs e)
        {


        }



        /// <summary>
        /// CADEditBarTree and CADRouteBarTree, like the other MToolBarTree properties, start null
        /// and change only through SetValue or a binding.
        /// </summary>
        public static readonly DependencyProperty CADEditBarTreeProperty = DependencyProperty.Register(
            "CADEditBarTree", typeof(MToolBarTree), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(null, OnPropertyChanged_CADEditBarTree));
        /// <summary>
        /// CAD编辑状态工具栏
        /// </summary>
        public MToolBarTree CADEditBarTree
        {
            set { SetValue(CADEditBarTreeProperty, value); }
            get { return (MToolBarTree)GetValue(CADEditBarTreeProperty); }
        }
        private static void OnPropertyChanged_CADEditBarTree(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnCADEditBarTreeChanged(e);
        }
        protected virtual void OnCADEditBarTreeChanged(DependencyPropertyChangedEventArgs e)
        {


        }

        public static readonly DependencyProperty IsCADEditingProperty = DependencyProperty.Register(
            "IsCADEditing", typeof(bool), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(false, OnPropertyChanged_IsCADEditing));
        /// <summary>
        /// 在编辑状态
        /// </summary>
        public bool IsCADEditing
        {
            set { SetValue(IsCADEditingProperty, value); }
            get { return (bool)GetValue(IsCADEditingProperty); }
        }
        private static void OnPropertyChanged_IsCADEditing(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnIsCADEditingChanged(e);
        }
        protected virtual void OnIsCADEditingChanged(DependencyPropertyChangedEventArgs e)
        {


        }



        public static readonly DependencyProperty CADRouteBarTreeProperty = DependencyProperty.Register(
            "CADRouteBarTree", typeof(MToolBarTree), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(null, OnPropertyChanged_CADRouteBarTree));
        /// <summary>
        /// CAD布线模式工具栏
        /// </summary>
        public MToolBarTree CADRouteBarTree
        {
            set { SetValue(CADRouteBarTreeProperty, value); }
            get { return (MToolBarTree)GetValue(CADRouteBarTreeProperty); }
        }
        private static void OnPropertyChanged_CADRouteBarTree(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnCADRouteBarTreeChanged(e);
        }
        protected virtual void OnCADRouteBarTreeChanged(DependencyPropertyChangedEventArgs e)
        {


        }




        public static readonly DependencyProperty IsCADRoutingProperty = DependencyProperty.Register(
            "IsCADRouting", typeof(bool), typeof(MenuBarItemlizeSuit),
            new PropertyMetadata(false, OnPropertyChanged_IsCADRouting));
        /// <summary>
        /// 在布线状态
        /// </summary>
        public bool IsCADRouting
        {
            set { SetValue(IsCADRoutingProperty, value); }
            get { return (bool)GetValue(IsCADRoutingProperty); }
        }
        private static void OnPropertyChanged_IsCADRouting(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarItemlizeSuit)
                ((MenuBarItemlizeSuit)d).OnIsCADRoutingChanged(e);
        }
        protected virtual void OnIsCADRoutingChanged(DependencyPropertyChangedEventArgs e)
        {


        }


        /// <summary>
        /// 构造器
        /// </summary>
        public MenuBarItemlizeSuit()
        {
            // InitializeComponent loads the XAML and creates UI_Menu. The Tree hook, ApplyConfig
            // and IvLang all read UI_Menu.
            InitializeComponent();
            WPFExtends.HighestOptimize(this, true);
        }

        /// <summary>
        /// 应用配置
        /// </summary>
        public void ApplyConfig()
        {
            // Font and colour are looked up from the application-wide settings on each call, so
            // calling this again after those settings change restyles the bar. The ?. skips the
            // font step when Submenu/Default has no font entry. The colour entry has no such guard
            // and must exist.
            App.FS[Common.UI.Fonts.Enum_FontUsage.Submenu, Common.UI.Fonts.Enum_FontStatus.Default]?.Apply(
                UI_Menu, Common.UI.Fonts.Enum_ApplyAttribute.All);
            var rsItem = App.RS[
                Common.UI.Colors.Enum_ColorUsage.MenuBar,
                Common.UI.Colors.Enum_ColorStatus.Background];
            // The brush is assigned as a local value, which in WPF takes precedence over a
            // Background coming from a style.
            this.UI_Menu.Background = rsItem.Brush;
        }

        /// <summary>
        /// Rebuilds the menu from the current Tree by the same two steps as OnTreeChanged, but it
        /// runs whether or not Tree changed. That makes it the way to refresh the items while the
        /// tree instance stays the same. Being internal, it can only be called from code in this
        /// assembly.
        /// </summary>
        internal void IvLang()
        {
            var itz = new MenuBarItemlizeContext(this.Tree, this.UI_Menu);
            itz.Create();
        }
    }
}
