/**
    工业编程器工具箱
*/
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using static Draverio.Common.App;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.TreeViews;
using Draverio.Dock;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Properties;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

namespace Draverio.View.CodeSys.Mains
{
    /// <summary>
    /// CsToolBoxTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class CsToolBoxTreeView : UserControl, IMDockContent
    {
        #region [TreeView] 节点集合
        /// <summary>
        /// Category nodes, each set by InitializeStructure. In CFC mode only treecfc is reassigned.
        /// In other modes every field except treecfc is reassigned. A field not reassigned in the
        /// current mode still holds whatever node the previous build gave it, or null. treepous is
        /// the node that Reset, Add and Remove fill with POU entries.
        /// </summary>
        private MTreeCore treegeneral;
        private MTreeCore treeoperbool;
        private MTreeCore treeopermath;
        private MTreeCore treeoperother;
        private MTreeCore treefuncblock;
        private MTreeCore treeladelem;
        private MTreeCore treepous;
        private MTreeCore treecfc;
        #endregion

        #region 构造函数
        /// <summary>
        /// The structure is built before any Project or Pou is bound, so Pou is null and the
        /// non-CFC branch runs. With no Project, only the general category and the empty category
        /// headers appear.
        /// </summary>
        public CsToolBoxTreeView()
        {
            // 界面初始化
            InitializeComponent();
            // 构造 展示树
            InitializeStructure();
            // 树控件 获得焦点 绑定
            this.FocusBinding(UI_Tree);
        }
        #endregion

        #region 依赖属性 [Project]
        public static readonly DependencyProperty ProjectProperty
            = DependencyProperty.Register("Project", typeof(ICodeSysProject), typeof(CsToolBoxTreeView)
                , new PropertyMetadata(null, OnPropertyChanged_Project));

        public ICodeSysProject Project
        {
            get
            {
                return (ICodeSysProject)this.GetValue(ProjectProperty);
            }
            set
            {
                this.SetValue(ProjectProperty, value);
            }
        }

        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView _this)
                _this.OnProjectChanged(e);
        }

        /// <summary>
        /// Unhooking the old project and hooking the new one means only the current project's POU
        /// collection feeds OnPousChanged. The rebuild clears every node, so Reset must follow to
        /// refill the POU category from the new project.
        /// </summary>
        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ICodeSysProject _oldpro)
                _oldpro.PousChanged -= OnPousChanged;
            if (e.NewValue is ICodeSysProject _newpro)
                _newpro.PousChanged += OnPousChanged;

            InitializeStructure();
            Reset();
        }
        #endregion
        #region 依赖属性 [Pou]
        public static readonly DependencyProperty PouProperty
            = DependencyProperty.Register("Pou", typeof(IPou), typeof(CsToolBoxTreeView)
                , new PropertyMetadata(null, OnPropertyChanged_Pou));

        public IPou Pou
        {
            get
            {
                return (IPou)this.GetValue(PouProperty);
            }
            set
            {
                this.SetValue(PouProperty, value);
            }
        }

        private static void OnPropertyChanged_Pou(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView _this)
                _this.OnPouChanged(e);
        }

        /// <summary>
        /// The program style of the POU decides between the CFC layout and the standard layout, so
        /// the whole tree is rebuilt. Setting CfcCommand to null then runs OnCfcCommandChanged,
        /// which moves the selection back to the neutral CFC entry.
        /// </summary>
        protected virtual void OnPouChanged(DependencyPropertyChangedEventArgs e)
        {
            InitializeStructure();
            Reset();
            CfcCommand = null;
        }
        #endregion
        #region 依赖属性 [IsFreeze]
        public static readonly DependencyProperty IsFreezeProperty
            = DependencyProperty.Register("IsFreeze", typeof(bool), typeof(CsToolBoxTreeView)
                , new PropertyMetadata(false, OnPropertyChanged_IsFreeze));

        public bool IsFreeze
        {
            get
            {
                return (bool)this.GetValue(IsFreezeProperty);
            }
            set
            {
                this.SetValue(IsFreezeProperty, value);
            }
        }

        private static void OnPropertyChanged_IsFreeze(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView _this)
                _this.OnIsFreezeChanged(e);
        }

        /// <summary>
        /// Forwards the flag to the tree control. InitializeStructure sets this property, not the
        /// control, so its freeze and unfreeze both reach the tree through this path.
        /// </summary>
        protected virtual void OnIsFreezeChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Tree.IsFreeze = IsFreeze;
        }
        #endregion
        #region 依赖属性 [CfcCommand]
        public static readonly DependencyProperty CfcCommandProperty
            = DependencyProperty.Register("CfcCommand", typeof(ICommand), typeof(CsToolBoxTreeView)
                , new PropertyMetadata(null, OnPropertyChanged_CfcCommand));

        public ICommand CfcCommand
        {
            get
            {
                return (ICommand)this.GetValue(CfcCommandProperty);
            }
            set
            {
                this.SetValue(CfcCommandProperty, value);
            }
        }

        private static void OnPropertyChanged_CfcCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CsToolBoxTreeView _this)
                _this.OnCfcCommandChanged(e);
        }

        /// <summary>
        /// When the command is cleared while a tool other than CfcNone is selected, the selection
        /// falls back to the CfcNone entry. A selected item whose Command is null also counts,
        /// because null compared to CfcNone is unequal. Each tree node's Data holds the
        /// ToolBoxTreeItem, which is why the search tests node Data and then assigns that item as
        /// the selection. If no CFC node or matching child exists, the ?. chain yields null and the
        /// selection is cleared.
        /// </summary>
        protected virtual void OnCfcCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            if (CfcCommand == null
                && UI_Tree.SelectedItem is ToolBoxTreeItem _item
                && _item.Command?.E != Enum_MUICommand.CfcNone)
            {
                UI_Tree.SelectedItem = treecfc
                    ?.Children
                    ?.FirstOrDefault(_tree => {
                        return (_tree.Data is ToolBoxTreeItem _data)
                            && _data.Command?.E == Enum_MUICommand.CfcNone;
                    })
                    ?.Data;
            }
        }
        #endregion

        #region [interface] IMDockContent
        object IMDockContent.Header { get => Draverio.Common.Properties.Resources.Window_CodeSys_ToolBox; }

        ImageSource IMDockContent.Icon => null;
        #endregion

        #region 构造展示树
        /// <summary>
        /// Freezes the tree, empties the core and adds the category nodes for the current mode. The
        /// tree is unfrozen at the end through the IsFreeze property.
        /// </summary>
        public void InitializeStructure()
        {
            var _treecore = UI_Tree.Core;
            IsFreeze = true;
            _treecore.Clear();
            // A null Pou gives a null ProgStyle, which is not equal to CFC, so the standard layout
            // is built.
            if (Pou?.ProgStyle == Enum_PouProgStyle.CFC)
            {
                // In CFC mode the toolbox holds a single category with fourteen CFC drawing
                // commands, with CfcNone first as the neutral tool.
                treecfc = _treecore.Add(new ToolBoxTreeItem(this) { Data = "CFCs" });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcNone) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcBreakpoint) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcCommentDiagram) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcCommentText) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcConnection) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcDeclaration) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcInputPin) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcJump) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcOutputPin) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcPou) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcReturn) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcReturnPin) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcInOutPin) });
                treecfc.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.CfcLabel) });
            }
            else
            {
                // Seven category nodes are created in this fixed display order. No entries are
                // added to the function-block category here, and the POU category is filled later
                // by Reset.
                treegeneral = _treecore.Add(new ToolBoxTreeItem(this) { Data = "常规" });
                treeoperbool = _treecore.Add(new ToolBoxTreeItem(this) { Data = "布尔操作符" });
                treeopermath = _treecore.Add(new ToolBoxTreeItem(this) { Data = "数学运算符" });
                treeoperother = _treecore.Add(new ToolBoxTreeItem(this) { Data = "其它操作符" });
                treefuncblock = _treecore.Add(new ToolBoxTreeItem(this) { Data = "功能块" });
                treeladelem = _treecore.Add(new ToolBoxTreeItem(this) { Data = "梯形图元素" });
                treepous = _treecore.Add(new ToolBoxTreeItem(this) { Data = "POUs" });

                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.Pointer) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadNetwork) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadComment) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadJump) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadCoil) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadContact) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadBranch) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadPositive) });
                treegeneral.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadReturn) });

                // Operator entries are produced by the project itself, so these categories stay
                // empty until a Project is bound. Several operators appear twice: once from the
                // plain call and once from a call that also passes 3.
                if (Project != null)
                {
                    treeoperbool.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.XOR) });
                    treeoperbool.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.XOR, 3) });
                    treeoperbool.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.OR) });
                    treeoperbool.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.OR, 3) });
                    treeoperbool.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.NOT) });
                }

                if (Project != null)
                {
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.ADD) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.ADD, 3) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.SUB) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.MUL) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.DIV) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.GE) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.LE) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.GT) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.LT) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.EQ) });
                    treeopermath.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.NEQ) });
                }

                if (Project != null)
                {
                    treeoperother.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.SEL) });
                    treeoperother.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.ADR) });
                    treeoperother.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.MOVE) });
                    treeoperother.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.CONTENT) });
                    treeoperother.Add(new ToolBoxTreeItem(this) { Data = Project.CreateOperator(Enum_CsOperatorType.AST) });
                }

                // The ladder-element entries come from MC commands, not from the project. Even so,
                // they are added only when a Project is bound.
                if (Project != null)
                {
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.Pointer) });
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadCoilInvert) });
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadCoilSet) });
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadCoilReset) });
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadContactNC) });
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadRTrig) });
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadFTrig) });
                    treeladelem.Add(new ToolBoxTreeItem(this) { Data = MC.GetCommand(Enum_MUICommand.LadOutput) });
                }
            }
            IsFreeze = false;
        }
        #endregion
        #region 重置
        /// <summary>
        /// Rebuilds the POU category from scratch. It freezes the control directly and afterwards
        /// restores the control to the IsFreeze property value instead of to false. As a result, a
        /// freeze held by a caller stays in effect. In CFC mode the category is only cleared and
        /// left empty.
        /// </summary>
        protected void Reset()
        {
            UI_Tree.IsFreeze = true;

            treepous.Clear();
            if (Pou?.ProgStyle != Enum_PouProgStyle.CFC)
            {
                if (Project != null)
                {
                    foreach (var _next in Project.Pous)
                        Add(_next);
                }
            }
            UI_Tree.IsFreeze = IsFreeze;
        }
        #endregion
        #region 添加
        /// <summary>
        /// Wraps the given POU in a new toolbox item and adds it to the POU category. The call does
        /// nothing while the bound Pou is a CFC program, which keeps that layout free of POU
        /// entries.
        /// </summary>
        protected void Add(IPou pou)
        {
            if (Pou?.ProgStyle == Enum_PouProgStyle.CFC)
                return;
            var _item = new ToolBoxTreeItem(this);
            _item.Data = pou;
            treepous.Add(_item);
        }
        #endregion
        #region 移除
        /// <summary>
        /// Finds the first POU-category node whose item's Pou equals the given POU and detaches it.
        /// If no node matches, nothing happens. If the same POU was added twice, one call removes
        /// only one of the entries.
        /// </summary>
        protected void Remove(IPou pou)
        {
            if (Pou?.ProgStyle == Enum_PouProgStyle.CFC)
                return;
            var _tree = treepous.Children.FirstOrDefault(_next =>
            {
                return _next.Data is ToolBoxTreeItem _item
                    && _item.Pou == pou;
            });
            if (_tree != null)
                treepous.Remove(_tree);
        }
        #endregion

        #region 刷新设置
        /// <summary>
        /// Reads the tree's font and colour settings and pushes them to the control.
        /// </summary>
        public void ApplyConfig()
        {
            var _fontunit = FS[Enum_FontUsage.ToolBoxTreeView];
            // The position of each brush in this list is what UI_Tree.BrushList receives. Slot 0
            // is null, slot 1 is the font foreground, and slots 2 to 6 are the expander, expanded
            // and selected brushes. Slot 7 repeats the expander mouse-over brush from slot 3. Any
            // missing colour entry leaves its slot null through the ?. chain.
            var _brushes = new List<Brush>();
            _brushes.Add(null);
            _brushes.Add(_fontunit.Foreground);
            _brushes.Add(RS[Enum_ColorUsage.ToolBoxTreeViewExpander, Enum_ColorStatus.NormalStaticBrush]?.Brush);
            _brushes.Add(RS[Enum_ColorUsage.ToolBoxTreeViewExpander, Enum_ColorStatus.MouseMovingBrush]?.Brush);
            _brushes.Add(RS[Enum_ColorUsage.ToolBoxTreeViewExpanded, Enum_ColorStatus.NormalStaticBrush]?.Brush);
            _brushes.Add(RS[Enum_ColorUsage.ToolBoxTreeViewExpanded, Enum_ColorStatus.MouseMovingBrush]?.Brush);
            _brushes.Add(RS[Enum_ColorUsage.ToolBoxTreeView, Enum_ColorStatus.SelectedBrush]?.Brush);
            _brushes.Add(RS[Enum_ColorUsage.ToolBoxTreeViewExpander, Enum_ColorStatus.MouseMovingBrush]?.Brush);
            UI_Tree.Background = RS[Enum_ColorUsage.ToolBoxTreeView, Enum_ColorStatus.NormalStaticBrush]?.Brush;
            UI_Tree.FontSize = _fontunit.FontSize;
            UI_Tree.FontFamily = _fontunit.Family;
            UI_Tree.FontStyle = _fontunit.Style;
            UI_Tree.FontStretch = _fontunit.Stretch;
            UI_Tree.FontWeight = _fontunit.Weight;
            UI_Tree.BrushList = _brushes;
            // The new brushes and font only appear once the control is forced to repaint.
            UI_Tree.InvalidateVisual();
        }
        #endregion
        #region 通知主题变化
        /// <summary>
        /// Only the route icons are refreshed on a theme change. Fonts and colours are reapplied
        /// separately through ApplyConfig.
        /// </summary>
        public void NoticeThemeChanged()
        {
            UI_Tree.InvalidateRouteIcons();
        }
        #endregion

        #region 响应 Pous 改变
        /// <summary>
        /// Keeps the POU category in step with the project's POU collection.
        /// </summary>
        private void OnPousChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset notification carries no item lists, so the whole category is rebuilt from
            // Project.Pous.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
            }
            else
            {
                // Removals run before additions. A Replace notification therefore drops the old
                // POU before adding the new one. A Move notification carries the same POU in both
                // lists, so its entry is removed and then added again.
                if (e.OldItems != null)
                {
                    foreach (IPou _next in e.OldItems)
                        Remove(_next);
                }
                if (e.NewItems != null)
                {
                    foreach (IPou _next in e.NewItems)
                        Add(_next);
                }
            }
        }
        #endregion
    }
}
