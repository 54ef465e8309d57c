/*
 * Drives the add-node part of a menu bar configuration view: a parent node is handed in, the view
 * works out which child node kinds may go under it, shows up to two of them as clickable borders,
 * and lists the commands that fit the chosen kind. The data runs ParentNode, then NodeStatusList,
 * then AddNodeStatus, then CommandList, then SelectedCommand, each step taken in a
 * dependency-property change callback, so setting one property cascades into the rest. The add
 * button creates a child under ParentNode with the chosen kind and command, then leaves adding
 * mode and clears the parent. The import and export buttons forward to application commands.
 */
using Draverio.Common;
using Draverio.Dialogs.Configs.MenuBars;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Draverio.Common.UI;

namespace Draverio.Dialogs.Configs.Views
{
    /// <summary>
    /// MVC3 V1 VIEW
    /// 菜单栏自定义视图
    /// 依赖于配置对象，此对象持有根菜单节点，根菜单节点是一个结构体
    /// 此对象内含有菜单节点删除选项及菜单节点添加选项，点击菜单栏时可以产生弹出菜单及相应动作
    /// 请注意，配置的根菜单节点是易变的
    /// </summary>
    public partial class ConfigMenuBarView : UserControl
    {
        /// <summary>
        /// 配置X操作
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register("Tree", typeof(DemoMenuBarTree), typeof(ConfigMenuBarView), new PropertyMetadata(null));
        public DemoMenuBarTree Tree
        {
            get { return (DemoMenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }

        /// <summary>
        /// 删除标记
        /// 进入删除模式后，菜单栏中显示删除对象选项
        /// 注意：删除模式是在配置视图中被激发的，所以此标记不放在菜单配置中
        /// </summary>
        public static readonly DependencyProperty IsRemovingProperty = DependencyProperty.Register("IsRemoving", typeof(bool), typeof(ConfigMenuBarView), new PropertyMetadata(false));
        public bool IsRemoving
        {
            get { return (bool)GetValue(IsRemovingProperty); }
            set { SetValue(IsRemovingProperty, value); }
        }

        /// <summary>
        /// 添加标记
        /// 进入添加模式后，菜单栏中显示添加对象选项
        /// 注意：添加模式是在配置视图中被激发的，并且可配置添加哪种子菜单，所以此标记和子菜单标记不放在菜单配置中
        /// </summary>
        public static readonly DependencyProperty IsAddingProperty = DependencyProperty.Register("IsAdding", typeof(bool), typeof(ConfigMenuBarView), new PropertyMetadata(false));
        public bool IsAdding
        {
            get { return (bool)GetValue(IsAddingProperty); }
            set { SetValue(IsAddingProperty, value); }
        }

        /// <summary>
        /// 添加标记
        /// 进入添加模式后，菜单栏中显示添加对象选项
        /// 注意：父节点为空时存在两种情况，一为配置对象中的树根节点，父节点为空二为未在添加模式中
        /// </summary>
        public static readonly DependencyProperty ParentNodeProperty = DependencyProperty.Register("ParentNode", typeof(DemoMenuBarTree), typeof(ConfigMenuBarView),
            new PropertyMetadata(null, OnPropertyChanged_ParentNode));
        public DemoMenuBarTree ParentNode
        {
            get { return (DemoMenuBarTree)GetValue(ParentNodeProperty); }
            set { SetValue(ParentNodeProperty, value); }
        }
        private static void OnPropertyChanged_ParentNode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is ConfigMenuBarView c)
            {
                c.OnParentNodeChanged(e);
            }
        }
        /// <summary>
        /// Maps the parent's kind to the child kinds allowed under it. Root gives Top, Top gives
        /// Group, Group gives One or Vertical, and Vertical gives One. Any other kind, or a null
        /// parent, gives ContextMenu. Assigning the new list fires OnNodeStatusListChanged, which
        /// picks AddNodeStatus. UpdateCommandList is still called here because WPF skips the
        /// AddNodeStatus callback when the picked kind equals the old one, and the command list
        /// would then not be rebuilt.
        /// </summary>
        protected virtual void OnParentNodeChanged(DependencyPropertyChangedEventArgs e)
        {
            switch (ParentNode?.E)
            {
                case Enum_DemoMenuBarTreeStatus.Root:
                    NodeStatusList = new List<Enum_DemoMenuBarTreeStatus>() { Enum_DemoMenuBarTreeStatus.Top };
                    break;
                case Enum_DemoMenuBarTreeStatus.Top:
                    NodeStatusList = new List<Enum_DemoMenuBarTreeStatus>() { Enum_DemoMenuBarTreeStatus.Group };
                    break;
                case Enum_DemoMenuBarTreeStatus.Group:
                    NodeStatusList = new List<Enum_DemoMenuBarTreeStatus>() { Enum_DemoMenuBarTreeStatus.One, Enum_DemoMenuBarTreeStatus.Vertical };
                    break;
                case Enum_DemoMenuBarTreeStatus.Vertical:
                    NodeStatusList = new List<Enum_DemoMenuBarTreeStatus>() { Enum_DemoMenuBarTreeStatus.One };
                    break;
                default:
                    NodeStatusList = new List<Enum_DemoMenuBarTreeStatus>() { Enum_DemoMenuBarTreeStatus.ContextMenu };
                    break;
            }
            UpdateCommandList();
        }

        /// <summary>
        /// 可以添加对象状态列表
        /// </summary>
        public static readonly DependencyProperty NodeStatusListProperty = DependencyProperty.Register("NodeStatusList",
            typeof(IList<Enum_DemoMenuBarTreeStatus>), typeof(ConfigMenuBarView),
            new PropertyMetadata(new List<Enum_DemoMenuBarTreeStatus>(), OnPropertyChanged_NodeStatusList));
        public IList<Enum_DemoMenuBarTreeStatus> NodeStatusList
        {
            get { return (IList<Enum_DemoMenuBarTreeStatus>)GetValue(NodeStatusListProperty); }
            set { SetValue(NodeStatusListProperty, value); }
        }
        private static void OnPropertyChanged_NodeStatusList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigMenuBarView c)
            {
                c.OnNodeStatusListChanged(e);
            }
        }
        /// <summary>
        /// Only two slots exist, BD_AddType_0 and BD_AddType_1. The first loop fills and shows a
        /// slot for each entry, and the second collapses the slots past the list's end. For
        /// example, {Top} shows slot 0 and collapses slot 1, while {One, Vertical} shows both.
        /// </summary>
        protected virtual void OnNodeStatusListChanged(DependencyPropertyChangedEventArgs e)
        {
            if (NodeStatusList != null)
            {
                for (int i = 0; i < NodeStatusList.Count(); i++)
                {
                    switch (i)
                    {
                        case 0:
                            UI_AddType_0.E = NodeStatusList[i];
                            BD_AddType_0.Visibility = Visibility.Visible;
                            break;
                        case 1:
                            UI_AddType_1.E = NodeStatusList[i];
                            BD_AddType_1.Visibility = Visibility.Visible;
                            break;
                    }
                }
                for (int i = NodeStatusList.Count(); i < 2; i++)
                {
                    switch (i)
                    {
                        case 0:
                            BD_AddType_0.Visibility = Visibility.Collapsed;
                            break;
                        case 1:
                            BD_AddType_1.Visibility = Visibility.Collapsed;
                            break;
                    }
                }
                // The first kind becomes the default pick; for an empty list FirstOrDefault yields
                // the enum's default value.
                AddNodeStatus = NodeStatusList.FirstOrDefault();
            }
            else
            {
                // With no list, One is chosen, matching the property's registered default.
                AddNodeStatus = Enum_DemoMenuBarTreeStatus.One;
            }
            // Restyles the slots even when AddNodeStatus kept its value and its own callback did
            // not fire.
            UpdateNodeStatusList();
        }

        /// <summary>
        /// 要添加对象的状态
        /// </summary>
        public static readonly DependencyProperty AddNodeStatusProperty = DependencyProperty.Register("AddNodeStatus",
            typeof(Enum_DemoMenuBarTreeStatus), typeof(ConfigMenuBarView),
            new PropertyMetadata(Enum_DemoMenuBarTreeStatus.One, OnPropertyChanged_AddNodeStatus));
        public Enum_DemoMenuBarTreeStatus AddNodeStatus
        {
            get { return (Enum_DemoMenuBarTreeStatus)GetValue(AddNodeStatusProperty); }
            set { SetValue(AddNodeStatusProperty, value); }
        }
        private static void OnPropertyChanged_AddNodeStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigMenuBarView c)
            {
                c.OnAddNodeStatusChanged(e);
            }
        }
        /// <summary>
        /// A new kind changes both which slot is highlighted and which commands qualify, group or
        /// non-group.
        /// </summary>
        protected virtual void OnAddNodeStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateNodeStatusList();
            UpdateCommandList();
        }

        /// <summary>
        /// 可执行是的命令列表
        /// </summary>
        public static readonly DependencyProperty CommandListProperty = DependencyProperty.Register("CommandList", typeof(IList<IMCommand>), typeof(ConfigMenuBarView),
            new PropertyMetadata(new List<IMCommand>(), OnPropertyChanged_CommandList));
        public IList<IMCommand> CommandList
        {
            get { return (IList<IMCommand>)GetValue(CommandListProperty); }
            set { SetValue(CommandListProperty, value); }
        }
        private static void OnPropertyChanged_CommandList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigMenuBarView c)
            {
                c.OnCommandListChanged(e);
            }
        }
        /// <summary>
        /// Keeps the current selection while the new list still contains it; otherwise falls back
        /// to the first command, or null for an empty list.
        /// </summary>
        protected virtual void OnCommandListChanged(DependencyPropertyChangedEventArgs e)
        {
            if (CommandList == null)
            {
                SelectedCommand = null;
            }
            else
            {
                if (SelectedCommand == null || !CommandList.Contains(SelectedCommand))
                {
                    SelectedCommand = CommandList.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// 选中的命令
        /// </summary>
        public static readonly DependencyProperty SelectedCommandProperty = DependencyProperty.Register("SelectedCommand", typeof(IMCommand), typeof(ConfigMenuBarView),
            new PropertyMetadata(null));
        public IMCommand SelectedCommand
        {
            get { return (IMCommand)GetValue(SelectedCommandProperty); }
            set { SetValue(SelectedCommandProperty, value); }
        }

        public ConfigMenuBarView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 开始添加过程
        /// </summary>
        /// <param name="node"></param>
        internal void BeginAdd(DemoMenuBarTree node)
        {
            ParentNode = node;
            IsAdding = true;
        }

        /// <summary>
        /// 视图更新：可选择添加的节点对象
        /// </summary>
        protected void UpdateNodeStatusList()
        {
            if (NodeStatusList == null)
            {
                return;
            }
            int addIndex = NodeStatusList.IndexOf(AddNodeStatus);
            for (int i = 0; i < NodeStatusList.Count(); i++)
            {
                Border border = null;
                switch (i)
                {
                    case 0:
                        border = BD_AddType_0;
                        break;
                    case 1:
                        border = BD_AddType_1;
                        break;
                }
                if (addIndex == i)
                {
                    border.Background = new SolidColorBrush(Color.FromArgb(128, 192, 192, 255));
                    border.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 128, 128, 255));
                    border.BorderThickness = new Thickness(4);
                }
                else
                {
                    if (border.IsMouseOver)
                    {
                        border.Background = new SolidColorBrush(Color.FromArgb(64, 192, 192, 255));
                        border.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 128, 128, 255));
                        border.BorderThickness = new Thickness(1);
                    }
                    else
                    {
                        border.Background = Brushes.Transparent;
                        border.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 192, 192, 192));
                        border.BorderThickness = new Thickness(1);
                    }
                }
            }
        }

        /// <summary>
        /// 视图更新：可选择的命令
        /// </summary>
        protected void UpdateCommandList()
        {
            switch (AddNodeStatus)
            {
                case Enum_DemoMenuBarTreeStatus.Top:
                case Enum_DemoMenuBarTreeStatus.Group:
                case Enum_DemoMenuBarTreeStatus.One:
                    CommandList = App.MC.GetCommands().Where(_cmd => _cmd.IsUsed && _cmd.CanPlacedInMenuBar && !_cmd.IsGroup).ToList();
                    break;
                default:
                    CommandList = App.MC.GetCommands().Where(_cmd => _cmd.IsUsed && _cmd.CanPlacedInMenuBar && _cmd.IsGroup).ToList();
                    break;
            }
        }

        /// <summary>
        /// Hover only changes styling, and UpdateNodeStatusList reads IsMouseOver at call time, so
        /// both enter and leave must re-run it.
        /// </summary>
        private void BD_AddType_0_MouseEnter(object sender, MouseEventArgs e)
        {
            UpdateNodeStatusList();
        }
        private void BD_AddType_0_MouseLeave(object sender, MouseEventArgs e)
        {
            UpdateNodeStatusList();
        }
        /// <summary>
        /// Clicking a slot picks its kind as AddNodeStatus; the guards skip the click when the list
        /// has no entry for this slot.
        /// </summary>
        private void BD_AddType_0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (NodeStatusList == null)
            {
                return;
            }
            if (NodeStatusList.Count < 1)
            {
                return;
            }
            AddNodeStatus = NodeStatusList[0];
        }

        private void BD_AddType_1_MouseEnter(object sender, MouseEventArgs e)
        {
            UpdateNodeStatusList();
        }
        private void BD_AddType_1_MouseLeave(object sender, MouseEventArgs e)
        {
            UpdateNodeStatusList();
        }
        /// <summary>
        /// Same as slot 0 but needs at least two kinds; with {One, Vertical} a click here picks
        /// Vertical.
        /// </summary>
        private void BD_AddType_1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (NodeStatusList == null)
            {
                return;
            }
            if (NodeStatusList.Count < 2)
            {
                return;
            }
            AddNodeStatus = NodeStatusList[1];
        }

        /// <summary>
        /// Does nothing while ParentNode is null. Top, Group and One are created through AddO and
        /// every other kind through AddG. This mirrors the split in UpdateCommandList, so the node
        /// kind and the command's IsGroup agree.
        /// </summary>
        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            if (ParentNode == null)
            {
                return;
            }
            DemoMenuBarTree node = null;
            switch (AddNodeStatus)
            {
                case Enum_DemoMenuBarTreeStatus.Top:
                case Enum_DemoMenuBarTreeStatus.Group:
                case Enum_DemoMenuBarTreeStatus.One:
                    node = ParentNode.AddO();
                    break;
                default:
                    node = ParentNode.AddG();
                    break;
            }
            // Kind and command are written onto the returned node after it is created;
            // SelectedCommand is null when no command qualified.
            node.E = AddNodeStatus;
            node.Command = SelectedCommand;
            IsAdding = false;
            // Clearing ParentNode re-runs OnParentNodeChanged with null, which resets the kinds to
            // ContextMenu and rebuilds the command list.
            ParentNode = null;
        }

        /// <summary>
        /// Import and export are handed to App.MC.Execute, and this view keeps no state for either.
        /// </summary>
        private void BN_Import_Click(object sender, RoutedEventArgs e)
        {
            App.MC.Execute(Enum_MUICommand.ImportAppConfig);
        }

        private void BN_Export_Click(object sender, RoutedEventArgs e)
        {
            App.MC.Execute(Enum_MUICommand.ExportAppConfig);
        }
    }
}
