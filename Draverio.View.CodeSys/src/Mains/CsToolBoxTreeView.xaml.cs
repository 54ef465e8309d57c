/*
 * Drives a dockable toolbox tree for the CodeSys editor. The Project and Pou dependency properties
 * decide what the tree shows, and each change rebuilds the group nodes and then refills the POU
 * list. When the selected POU uses the CFC style, only a CFC group of editor commands is built;
 * otherwise it builds general commands, operator groups created by the project, ladder commands
 * and a list of the project's POUs. The control subscribes to the current project's PousChanged
 * event, so POUs added or removed later are mirrored one by one. IsFreeze is forwarded to the
 * inner tree to hold back refreshes while nodes are rebuilt, and ApplyConfig restyles the tree
 * from the application font and color settings.
 */
namespace Draverio.View.CodeSys.Mains
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Draverio.Common;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.UI;
    using Draverio.Common.UI.Fonts;
    using Draverio.Common.UI.TreeViews;
    using Draverio.Dock;
    /// <summary>
    /// CsToolBoxTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class CsToolBoxTreeView : UserControl, IMDockContent
    {
        /// <summary>
        /// Each of these four properties routes its change through a static callback to a virtual
        /// instance method. WPF only invokes the callback when the stored value actually changes,
        /// so assigning the same value again triggers no rebuild.
        /// </summary>
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register("Project", typeof(ICodeSysProject), typeof(CsToolBoxTreeView), new PropertyMetadata(null, OnPropertyChanged_Project));
        public static readonly DependencyProperty PouProperty = DependencyProperty.Register("Pou", typeof(IPou), typeof(CsToolBoxTreeView), new PropertyMetadata(null, OnPropertyChanged_Pou));
        public static readonly DependencyProperty IsFreezeProperty = DependencyProperty.Register("IsFreeze", typeof(Boolean), typeof(CsToolBoxTreeView), new PropertyMetadata(false, OnPropertyChanged_IsFreeze));
        public static readonly DependencyProperty CfcCommandProperty = DependencyProperty.Register("CfcCommand", typeof(ICommand), typeof(CsToolBoxTreeView), new PropertyMetadata(null, OnPropertyChanged_CfcCommand));

        /// <summary>
        /// 所选工程
        /// </summary>
        public ICodeSysProject Project
        {
            set { this.SetValue(ProjectProperty, value); }
            get { return (ICodeSysProject)this.GetValue(ProjectProperty); }
        }
        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView)
                ((CsToolBoxTreeView)d).OnProjectChanged(e);
        }
        /// <summary>
        /// Moves the PousChanged subscription from the old project to the new one, so only the
        /// current project feeds this tree, then rebuilds the groups and the POU list. Operator and
        /// ladder entries need a project, so a null project leaves those groups empty.
        /// </summary>
        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ICodeSysProject)
                ((ICodeSysProject)e.OldValue).PousChanged -= this.OnPousChanged;
            if (e.NewValue is ICodeSysProject)
                ((ICodeSysProject)e.NewValue).PousChanged += this.OnPousChanged;
            this.InitializeStructure();
            this.Reset();
        }

        /// <summary>
        /// 所选工程Pou
        /// </summary>
        public IPou Pou
        {
            set { this.SetValue(PouProperty, value); }
            get { return (IPou)this.GetValue(PouProperty); }
        }
        private static void OnPropertyChanged_Pou(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView)
                ((CsToolBoxTreeView)d).OnPouChanged(e);
        }
        /// <summary>
        /// Rebuilds because the style of the new POU picks between the CFC layout and the general
        /// layout. Clearing CfcCommand afterwards fires OnCfcCommandChanged only if it held a
        /// command, and that may move the selection to the CFC pointer entry.
        /// </summary>
        protected virtual void OnPouChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeStructure();
            this.Reset();
            this.CfcCommand = null;
        }

        /// <summary>
        /// 冷冻? (不进行任何刷新)
        /// </summary>
        public Boolean IsFreeze
        {
            set { this.SetValue(IsFreezeProperty, value); }
            get { return (Boolean)this.GetValue(IsFreezeProperty); }
        }
        private static void OnPropertyChanged_IsFreeze(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView)
                ((CsToolBoxTreeView)d).OnIsFreezeChanged(e);
        }
        protected virtual void OnIsFreezeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only forwards the flag. Reset also writes UI_Tree.IsFreeze directly and then
            // restores it from this property.
            this.UI_Tree.IsFreeze = this.IsFreeze;
        }

        /// <summary>
        /// CFC 命令
        /// </summary>
        public ICommand CfcCommand
        {
            set { this.SetValue(CfcCommandProperty, value); }
            get { return (ICommand)this.GetValue(CfcCommandProperty); }
        }
        private static void OnPropertyChanged_CfcCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView)
                ((CsToolBoxTreeView)d).OnCfcCommandChanged(e);
        }
        /// <summary>
        /// Acts only when CfcCommand becomes null. If the selected node holds a ToolBoxTreeItem
        /// whose command is missing or is not CodeSysV3_CfcMouse, the selection moves to the first
        /// CFC child carrying that command. If no CFC group has been built, treecfc is null and the
        /// selection is set to null. Setting a non-null command changes nothing here.
        /// </summary>
        protected virtual void OnCfcCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.CfcCommand == null && this.UI_Tree.SelectedItem?.Data is ToolBoxTreeItem)
            {
                var cmd = ((ToolBoxTreeItem)this.UI_Tree.SelectedItem.Data).Command;
                if ((cmd == null) || (cmd.E != Enum_MUICommand.CodeSysV3_CfcMouse))
                {
                    this.UI_Tree.SelectedItem = this.treecfc?.Children?.FirstOrDefault(_tree =>
                    {
                        if (_tree.Data is ToolBoxTreeItem) return (((ToolBoxTreeItem)_tree.Data).Command?.E == Enum_MUICommand.CodeSysV3_CfcMouse);
                        return false;
                    });
                }
            }
        }
        #region IMDockContent 成员
        /// <summary>
        /// The dock tab title comes from the localized resources, and no icon is supplied.
        /// </summary>
        Object IMDockContent.Header { get { return Common.Properties.Resources.Window_CodeSys_ToolBox; } }
        ImageSource IMDockContent.Icon { get { return null; } }
        #endregion

        /// <summary>
        /// Group nodes are kept so later calls can add children to them. Only the CFC build assigns
        /// treecfc, and only the general build assigns the others; treefuncblock gets no children
        /// in this class.
        /// </summary>
        MTreeCore treegeneral;
        MTreeCore treeoperbool;
        MTreeCore treeopermath;
        MTreeCore treeoperother;
        MTreeCore treefuncblock;
        MTreeCore treeladelem;
        MTreeCore treepous;
        MTreeCore treecfc;

        /// <summary>
        /// InitializeComponent must run first because InitializeStructure and the focus binding use
        /// UI_Tree, which is created from XAML. Pou is still null here, so the general layout is
        /// built and treepous exists before any Reset needs it.
        /// </summary>
        public CsToolBoxTreeView()
        {
            this.InitializeComponent();
            this.InitializeStructure();
            KeyboardExtension.FocusBinding(this, this.UI_Tree);
        }

        public void InitializeStructure()
        {
            var core = this.UI_Tree.Core;
            // Setting IsFreeze freezes UI_Tree through its callback, so the clear and the many Add
            // calls below do not refresh the tree one by one. The flag is set back to false at the
            // end, so the control is unfrozen after every rebuild.
            this.IsFreeze = true;

            // Clear drops every group, so all nodes built earlier are discarded and recreated
            // below.
            core.Clear();
            // A null Pou does not match CFC, so it gets the general layout.
            if (this.Pou?.ProgStyle == Enum_PouProgStyle.CFC)
            {
                // Group nodes take a plain string as Data for their caption, and leaves take a
                // command object from App.MC, shown in the order they are added.
                this.treecfc = core.Add(new ToolBoxTreeItem(this) { Data = "CFCs" });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_CfcMouse) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_CfcJump) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_CfcConnectLabel) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_CfcReturn) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_CFC_MACRO) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_CfcComment) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_CFC_IN_LABEL) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_CfcInput) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_CFC_IN_CONSTANT) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_CFC_OUT_LABEL) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_CfcOutput) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_CFC_OUT_CONSTANT) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_CFC_INOUT_LABEL) });
                this.treecfc.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_CFC_INOUT_VARIABLE) });
            }
            else
            {
                // Seven groups are created in this order. The POUs group is filled by Reset, not
                // here.
                this.treegeneral = core.Add(new ToolBoxTreeItem(this) { Data = "常规" });
                this.treeoperbool = core.Add(new ToolBoxTreeItem(this) { Data = "布尔操作符" });
                this.treeopermath = core.Add(new ToolBoxTreeItem(this) { Data = "数学运算符" });
                this.treeoperother = core.Add(new ToolBoxTreeItem(this) { Data = "其它操作符" });
                this.treefuncblock = core.Add(new ToolBoxTreeItem(this) { Data = "功能块" });
                this.treeladelem = core.Add(new ToolBoxTreeItem(this) { Data = "梯形图元素" });
                this.treepous = core.Add(new ToolBoxTreeItem(this) { Data = "POUs" });

                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.Open) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.Close) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.Save) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.SaveAs) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.Compile) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_POU_PROPERTY) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_POU_VARIABLE) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_POU_COMMENT) });
                this.treegeneral.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.Print) });

                // Operator entries are objects the project creates for an operator type. The
                // overload with a second argument creates a variant of the same operator, so AND,
                // OR and ADD each appear twice.
                if (this.Project != null)
                {
                    this.treeoperbool.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.AND) });
                    this.treeoperbool.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.AND, 3) });
                    this.treeoperbool.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.OR) });
                    this.treeoperbool.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.OR, 3) });
                    this.treeoperbool.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.XOR) });
                }

                if (this.Project != null)
                {
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.ADD) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.ADD, 3) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.SUB) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.MUL) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.MOD) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.DIV) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.EXPT) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.MOVE) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.NEG) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.NOT) });
                    this.treeopermath.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.CPCOMP) });

                }
                if (this.Project != null)
                {
                    this.treeoperother.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.JMP) });
                    this.treeoperother.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.RET) });
                    this.treeoperother.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.CAL) });
                    this.treeoperother.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.SEL) });
                    this.treeoperother.Add(new ToolBoxTreeItem(this) { Data = this.Project.CreateOperator(Enum_CsOperatorType.JMPC) });
                }

                // The ladder commands also require a non-null Project, even though they come from
                // App.MC.
                if (this.Project != null)
                {
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.Open) });
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.InsertNetwork) });
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_LAD_NETWORK_COMMENT) });
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertLabel) });
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertContact) });
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertBranch) });
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_LAD_BRANCHP) });
                    this.treeladelem.Add(new ToolBoxTreeItem(this) { Data = App.MC.GetCommand(Enum_MUICommand.CODES_LAD_BRANCHN) });
                }
            }
            this.IsFreeze = false;
        }

        /// <summary>
        /// Rebuilds the POU list from scratch. It freezes UI_Tree directly and empties treepous; in
        /// CFC mode it stops there because no POU list is shown. Otherwise every POU of the project
        /// is passed to Add. On both paths UI_Tree.IsFreeze is restored to the control's IsFreeze,
        /// so a freeze set from outside stays in force.
        /// </summary>
        protected void Reset()
        {
            this.UI_Tree.IsFreeze = true;
            this.treepous.Clear();
            if (this.Pou?.ProgStyle == Enum_PouProgStyle.CFC)
            {
                this.UI_Tree.IsFreeze = this.IsFreeze;
                return;
            }
            if (this.Project != null)
                foreach (var next in this.Project.Pous)
                    this.Add(next);
            this.UI_Tree.IsFreeze = this.IsFreeze;
        }
        /// <summary>
        /// Appends one node whose ToolBoxTreeItem carries the POU as Data. It is skipped in CFC
        /// mode, so project events do not fill a list that is not shown.
        /// </summary>
        protected void Add(IPou pou)
        {
            if (this.Pou?.ProgStyle == Enum_PouProgStyle.CFC)
                return;
            var treeitem = new ToolBoxTreeItem(this);
            treeitem.Data = pou;
            this.treepous.Add(treeitem);
        }
        /// <summary>
        /// Removes the first child whose ToolBoxTreeItem.Pou is the same object as the given POU;
        /// == on the interface type compares references. If nothing matches, the list is unchanged,
        /// and if there are duplicates only one node is removed.
        /// </summary>
        protected void Remove(IPou pou)
        {
            if (this.Pou?.ProgStyle == Enum_PouProgStyle.CFC)
                return;
            var treechild = this.treepous.Children.FirstOrDefault(_next => (_next.Data is ToolBoxTreeItem) && (((ToolBoxTreeItem)_next.Data).Pou == pou));
            if (treechild != null)
                this.treepous.Remove(treechild);
        }

        /// <summary>
        /// Restyles the tree from the default TreeView font and the ProjTree colors. The brush list
        /// is positional: 0 is null, 1 is the font foreground, 2–3 the normal gradient, 4–5 the
        /// selected gradient, 6 mouse-over, and 7 the normal Gradient1 again. When a color lookup
        /// returns null, its entry is null because of the ?. operator. InvalidateVisual forces a
        /// redraw with the new settings.
        /// </summary>
        public void ApplyConfig()
        {
            var font = App.FS[Enum_FontUsage.TreeView, Enum_FontStatus.Default];
            var brushlist = new List<Brush>();
            brushlist.Add(null);
            brushlist.Add(font.Foreground);
            brushlist.Add(App.RS[Common.UI.Colors.Enum_ColorUsage.ProjTree, Common.UI.Colors.Enum_ColorStatus.Gradient0]?.Brush);
            brushlist.Add(App.RS[Common.UI.Colors.Enum_ColorUsage.ProjTree, Common.UI.Colors.Enum_ColorStatus.Gradient1]?.Brush);
            brushlist.Add(App.RS[Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected, Common.UI.Colors.Enum_ColorStatus.Gradient0]?.Brush);
            brushlist.Add(App.RS[Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected, Common.UI.Colors.Enum_ColorStatus.Gradient1]?.Brush);
            brushlist.Add(App.RS[Common.UI.Colors.Enum_ColorUsage.ProjTree, Common.UI.Colors.Enum_ColorStatus.MouseOver]?.Brush);
            brushlist.Add(App.RS[Common.UI.Colors.Enum_ColorUsage.ProjTree, Common.UI.Colors.Enum_ColorStatus.Gradient1]?.Brush);
            this.UI_Tree.Background = App.RS[Common.UI.Colors.Enum_ColorUsage.ProjTree, Common.UI.Colors.Enum_ColorStatus.Background]?.Brush;
            this.UI_Tree.FontSize = font.FontSize;
            this.UI_Tree.FontFamily = font.Family;
            this.UI_Tree.FontStyle = font.Style;
            this.UI_Tree.FontStretch = font.Stretch;
            this.UI_Tree.FontWeight = font.Weight;
            this.UI_Tree.BrushList = brushlist;
            this.UI_Tree.InvalidateVisual();
        }
        /// <summary>
        /// A theme change refreshes only the route icons; fonts and brushes are set by ApplyConfig.
        /// </summary>
        public void NoticeThemeChanged()
        {
            this.UI_Tree.InvalidateRouteIcons();
        }

        /// <summary>
        /// Mirrors changes to the project's POU collection. A Reset event carries no item lists, so
        /// it rebuilds the whole list. Other actions remove old items before adding new ones, so
        /// Replace becomes remove-then-add and Move re-adds the moved POU. Each item is cast to
        /// IPou, so an item of another type throws InvalidCastException.
        /// </summary>
        private void OnPousChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.Reset();
                return;
            }
            if (e.OldItems != null)
                foreach (IPou next in e.OldItems)
                    this.Remove(next);
            if (e.NewItems != null)
                foreach (IPou next in e.NewItems)
                    this.Add(next);
        }
    }
}
