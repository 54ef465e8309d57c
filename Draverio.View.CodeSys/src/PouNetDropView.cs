/*
 * Overlay canvas that, while a drop command is pending, places drop-target markers over a
 * network's drawn objects so a dragged command can be dropped at a chosen spot. On Loaded its
 * Command is bound to the DropCommand of the enclosing PouGraphicView, and on Unloaded that
 * binding is cleared; the overlay is visible only while Command is non-null. Any change of Core,
 * Command or render size calls Update. Update disposes and removes the previous markers, then
 * walks the object tree from Core[0] and adds markers at positions taken from each view's judge
 * zones. A marker reports a drop through IvDrop, which passes it with Core to the parent view.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.View.CodeSys.Drops;

namespace Draverio.View.CodeSys
{
    /// <summary>
    /// 图表对象拖拽附加层
    /// </summary>
    public class PouNetDropView : Canvas
    {

        #region -------------  构造和附加属性  -------------
        /// <summary>
        /// 构造拖拽画接口
        /// </summary>
        public PouNetDropView()
        {
            // The insert-up, insert-down and start-here markers are created once and survive every
            // rebuild; Update adds them back after clearing Children.
            this.netup = new NetworkInsertUp();
            this.netdown = new NetworkInsertDown();
            this.starthere = new StartHere();
            this.drops = new List<DropBase>();
            this.Children.Add(netup);
            this.Children.Add(netdown);
            this.Children.Add(starthere);
            // Starts collapsed; OnCommandChanged makes it visible once a non-null command arrives.
            this.Visibility = Visibility.Collapsed;
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// 获得或设置核心块节点对象
        /// </summary>
        public IPouNet Core
        {
            get { return (IPouNet)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Core is the network whose objects receive markers; any change to it triggers a full
        /// rebuild through OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPouNet), typeof(PouNetDropView), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check keeps the shared static callback from acting on any other kind of
            // DependencyObject.
            if (d is PouNetDropView)
                ((PouNetDropView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        /// <summary>
        /// 注释 : 命令
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }
        /// <summary>
        /// Command is the pending drop command; its enum value decides which kinds of markers
        /// Update creates.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(PouNetDropView), new PropertyMetadata(null, OnPropertyChanged_Command));
        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouNetDropView)
                ((PouNetDropView)d).OnCommandChanged(e);
        }
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null command collapses the overlay. Update then returns early, so the old markers
            // stay in Children, hidden, until the next rebuild with a command.
            this.Visibility = this.Command == null ? Visibility.Collapsed : Visibility.Visible;
            this.Update();
        }
        #endregion

        /// <summary>
        /// 绘制拖曳效果层
        /// </summary>
        public void Update()
        {
            // Nothing is rebuilt without a network, a command, or a command that MCommand.Get can
            // resolve; in those cases the previous markers are left as they are.
            if (this.Core == null)
                return;
            if (this.Command == null)
                return;
            IMCommand cmd = MCommand.Get(this.Command);
            if (cmd == null)
                return;
            double actHeight = this.ActualHeight;
            // The start-here marker shows only on an empty network, and only when the pending
            // command is not PouInsertStartHere itself.
            this.starthere.Visibility = 
                this.Core.Count == 0 && cmd.E != Enum_MUICommand.PouInsertStartHere ? Visibility.Visible : Visibility.Collapsed;
            Canvas.SetTop(netup, 0);
            Canvas.SetLeft(netup, 0);
            // Insert-down is pinned to the bottom edge using the current ActualHeight values.
            // Before layout these may be zero; OnRenderSizeChanged runs Update again once real
            // sizes are known.
            Canvas.SetTop(netdown, actHeight - netdown.ActualHeight);
            Canvas.SetLeft(netdown, 0);
            Canvas.SetTop(starthere, (actHeight - starthere.ActualHeight)/2);
            // Start-here is centred vertically and placed 8 units right of the left button strip
            // plus the content margin.
            Canvas.SetLeft(starthere, PouNetView.LeftButtonWidth + PouNetView.ContentMargin.Left + 8);
            // pt is the origin of the network content inside this overlay: left button width plus
            // left margin across, and top margin down. Every marker position is offset from it.
            Point pt = new Point();
            pt.X += PouNetView.LeftButtonWidth;
            pt.X += PouNetView.ContentMargin.Left;
            pt.Y += PouNetView.ContentMargin.Top;
            // 先析构原子对象
            foreach (var drop in this.drops)
                drop.Dispose();
            this.drops.Clear();
            // Clearing Children also removes the three fixed markers, which is why they are added
            // again right after.
            this.Children.Clear();
            this.Children.Add(netup);
            this.Children.Add(netdown);
            this.Children.Add(starthere);
            // 再更新子对象
            this.Update(pt, this.Core[0]);
        }
        /// <summary>
        /// Recursive step in which p is the top-left of obj's view within the overlay. It adds
        /// markers for obj's own judge zones, then visits sequence members, unit members or an
        /// argument's Ex, adding each child view's Rect offset to p, so positions accumulate down
        /// the tree.
        /// </summary>
        protected void Update(Point p, IPouObj obj)
        {
            if (obj == null)
                return;
            if (this.Command == null)
                return;
            IMCommand cmd = MCommand.Get(this.Command);
            if (cmd == null)
                return;

            // Only views of type PouViewObject expose judge zones; other views get no markers of
            // their own, but their children are still visited below.
            if (obj.View is PouViewObject)
            {
                foreach (var jz in ((PouViewObject)obj.View).JudgeZones)
                {
                    switch (jz.E)
                    {
                        case Enum_PouJudgeZone.Down:
                        case Enum_PouJudgeZone.Up:
                            // Up and Down zones count only when they name obj itself; zones naming
                            // another object are skipped here. The DropLine sits at the zone
                            // centre: for p.X = 40 and a zone at X = 10 with Width = 20, its left
                            // is 40 + 10 + 10 = 60.
                            if (jz.Obj == obj && cmd.E != Enum_MUICommand.PouInsertStartHere)
                            {
                                var drop = new DropLine() { Core = obj };
                                if (jz.E == Enum_PouJudgeZone.Up)
                                    drop.Location = Enum_PouCaret.Up;
                                if (jz.E == Enum_PouJudgeZone.Down)
                                    drop.Location = Enum_PouCaret.Down;
                                Canvas.SetLeft(drop, p.X + jz.Rect.X + jz.Rect.Width / 2);
                                Canvas.SetTop(drop, p.Y + jz.Rect.Y + jz.Rect.Height / 2);
                                this.Children.Add(drop);
                                this.drops.Add(drop);
                            }
                            break;
                        case Enum_PouJudgeZone.Ex:
                            // Every Ex zone gets a DropArgument at its centre, targeting the
                            // zone's object rather than obj, unless the command is
                            // PouInsertStartHere.
                            if (cmd.E != Enum_MUICommand.PouInsertStartHere)
                            {
                                var drop = new DropArgument() { Core = jz.Obj };
                                Canvas.SetLeft(drop, p.X + jz.Rect.X + jz.Rect.Width / 2);
                                Canvas.SetTop(drop, p.Y + jz.Rect.Y + jz.Rect.Height / 2);
                                this.Children.Add(drop);
                                this.drops.Add(drop);
                            }
                            break;
                        case Enum_PouJudgeZone.Center:
                            if (cmd.E != Enum_MUICommand.PouInsertStartHere && jz.Obj is IPouUnit)
                            {
                                IPouUnit unit = (IPouUnit)jz.Obj;
                                // For insert-up or insert-down, two markers are stacked at the
                                // zone centre, DropUp 8 units above it and DropDown 1 unit below;
                                // other commands fall through to the base-logic checks.
                                if (cmd.E == Enum_MUICommand.PouInsertUp || cmd.E == Enum_MUICommand.PouInsertDown)
                                {
                                    DropUp up = new DropUp() { Core = unit };
                                    Canvas.SetLeft(up, p.X + jz.Rect.X + jz.Rect.Width / 2);
                                    Canvas.SetTop(up, p.Y + jz.Rect.Y + jz.Rect.Height / 2 - 8);
                                    this.Children.Add(up);
                                    this.drops.Add(up);
                                    DropDown down = new DropDown() { Core = unit };
                                    Canvas.SetLeft(down, p.X + jz.Rect.X + jz.Rect.Width / 2);
                                    Canvas.SetTop(down, p.Y + jz.Rect.Y + jz.Rect.Height / 2 + 1);
                                    this.Children.Add(down);
                                    this.drops.Add(down);
                                }
                                else if (unit.LDBaseLogic.E == Enum_LDBaseLogic.NormalBox)
                                {
                                    // 这意味着这是一个普通的LD功能块
                                    // 在它的正常区域, 可以用来拖拽常开和常闭
                                    DropContact con = new DropContact() { Core = unit };
                                    // Contact markers sit 1 unit inside the zone's top-left corner
                                    // rather than at its centre; a unit whose base logic is
                                    // neither NormalBox nor ProgressLR gets no centre marker.
                                    Canvas.SetLeft(con, p.X + jz.Rect.X + 1);
                                    Canvas.SetTop(con, p.Y + jz.Rect.Y + 1);
                                    this.Children.Add(con);
                                    this.drops.Add(con);
                                }
                                else if (unit.LDBaseLogic.E == Enum_LDBaseLogic.ProgressLR)
                                {
                                    // 这是一个普通的顺序程序块
                                    // 可以用于替换普通功能
                                    ReplaceUnit substitute = new ReplaceUnit() { Core = unit };
                                    // ReplaceUnit is centred by subtracting a 48 by 20 size from
                                    // the zone; for example, a zone 100 wide at X = 0 puts its
                                    // left at p.X + 26.
                                    Canvas.SetLeft(substitute, p.X + jz.Rect.X + (jz.Rect.Width - 48) / 2);
                                    Canvas.SetTop(substitute, p.Y + jz.Rect.Y + (jz.Rect.Height - 20) / 2);
                                    this.Children.Add(substitute);
                                    this.drops.Add(substitute);
                                }
                            }
                            break;
                    }
                }
            }
            // Members of sequences and units are visited in index order; a null member, or one
            // without a view, is skipped along with its whole subtree.
            if (obj is IPouSequ)
            {
                IPouSequ seq = (IPouSequ)obj;
                for (int i = 0; i < seq.Count; i++)
                {
                    IPouObj item = seq[i];
                    if (item == null)
                        continue;
                    IPouViewObject view = item.View;
                    if (view == null)
                        continue;
                    Update(new Point(p.X + view.Rect.X, p.Y + view.Rect.Y), item);
                }
            }
            if (obj is IPouUnit)
            {
                IPouUnit seq = (IPouUnit)obj;
                for (int i = 0; i < seq.Count; i++)
                {
                    IPouObj item = seq[i];
                    if (item == null)
                        continue;
                    IPouViewObject view = item.View;
                    if (view == null)
                        continue;
                    Update(new Point(p.X + view.Rect.X, p.Y + view.Rect.Y), item);
                }
            }
            if (obj is IPouArg)
            {
                IPouArg arg = (IPouArg)obj;
                // An argument's Ex is visited only when it has a view, and its position is offset
                // by that view's Rect.
                if (arg.Ex?.View != null)
                {
                    Update(new Point(p.X + arg.Ex.View.Rect.X, p.Y + arg.Ex.View.Rect.Y), arg.Ex);
                }
            }
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Binds Command one way to the ancestor's DropCommand, so each change there reaches
            // OnCommandChanged; without such an ancestor no binding is made and Command keeps its
            // current value.
            parent = this.FindAncestor<PouGraphicView>();
            if (parent != null)
            {
                Binding bind = new Binding("DropCommand");
                bind.Source = this.parent;
                bind.Mode = BindingMode.OneWay;
                BindingOperations.SetBinding(this, CommandProperty, bind);
            }
        }
        /// <summary>
        /// 卸载完成
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.parent = null;
            // Clearing the binding lets Command fall back to its null default, which collapses the
            // overlay through OnCommandChanged.
            BindingOperations.ClearBinding(this, CommandProperty);
        }

        /// <summary>
        /// 控制控件区域发生变化时刷新
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Marker positions depend on ActualHeight and on the child views, so every size change
            // rebuilds them.
            base.OnRenderSizeChanged(sizeInfo);
            this.Update();
        }
        /// <summary>
        /// Forwards a marker's drop, together with this overlay's Core, to the parent view; when no
        /// PouGraphicView ancestor was found, the drop is ignored.
        /// </summary>
        internal void IvDrop(DropBase drop, DragEventArgs e)
        {
            if (this.parent != null)
                this.parent.IvDrop(this.Core, drop, e);
        }
        private PouGraphicView parent;
        private NetworkInsertUp netup;
        private NetworkInsertDown netdown;
        private StartHere starthere;
        /// <summary>
        /// Holds the markers added by the last Update so the next one can dispose them; the three
        /// fixed markers are not in this list.
        /// </summary>
        private List<DropBase> drops;
    }
}
