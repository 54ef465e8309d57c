/*
 * Hosts floating dock content in a top-level window and feeds the window's native move loop into
 * drag and drop on root. On Loaded it hooks the window procedure. Entering a size/move loop marks
 * this content's tree as root.MouseDrag, each move records position and size and reports the mouse
 * point, and leaving the loop drops the node and clears the drag. IsToDragging lets a caller hand
 * a drag over: once the window is active, a simulated caption press starts the native move.
 * Activation also moves keyboard focus, after a delay, to the last-focused or first visible node.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Interop;
using Microsoft.Win32;
using Draverio.Common;
using System.Windows.Input;

namespace Draverio.Dock
{
    /// <summary>
    /// 浮动窗口
    /// </summary>
    public class MDockFloatWindow : Window, IDisposable, INotifyPropertyChanged
    {
        protected MDockPanel root;
        protected HwndSource hwndsrc;
        protected HwndSourceHook hwndsrchook;
        public MDockFloatWindow() : base()
        {
            this.MinWidth = 150;
            this.MinHeight = 60;
            ShowActivated = true;
            ShowInTaskbar = false;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            if(App.MW is Window)
            {
                Window mw = (Window)App.MW;
		        // 当主窗口显示时需要再把子窗口依赖到上面,不然会显示不全
                if (mw.IsVisible)
                {
                    Owner = mw;
                }
                else
                {
                    // The handler unsubscribes itself after setting Owner, so it runs only once.
                    mw.IsVisibleChanged += MainWindow_IsVisibleChanged;
                }
            }
        }
        /// <summary>
        /// Releases the hook the same way OnUnloaded does. It also detaches Loaded and Unloaded, so
        /// a later load does not hook the window again.
        /// </summary>
        public void Dispose()
        {
            if (hwndsrc != null)
            {
                hwndsrc.RemoveHook(hwndsrchook);
                hwndsrc.Dispose();
                hwndsrc = null;
            }
            root = null;
            Loaded -= OnLoaded;
            Unloaded -= OnUnloaded;
        }
        /// <summary>
        /// 是否移动窗体触发
        /// </summary>
        public static readonly DependencyProperty IsToDraggingProperty = DependencyProperty.Register(
            "IsToDragging", typeof(bool), typeof(MDockFloatWindow), new PropertyMetadata(
                false, new PropertyChangedCallback(OnPropertyChanged_IsToDragging)
            )
        );
        /// <summary>
        /// 是否移动窗体触发
        /// </summary>
        public bool IsToDragging
        {
            get { return (bool)GetValue(IsToDraggingProperty); }
            set { SetValue(IsToDraggingProperty, value); }
        }
        private static void OnPropertyChanged_IsToDragging(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockFloatWindow)
            {
                ((MDockFloatWindow)d).OnIsToDraggingChanged(e);
            }
        }
        /// <summary>
        /// Acts only while the window is active. Otherwise OnActivated starts the pending drag once
        /// the window gains activation.
        /// </summary>
        protected virtual void OnIsToDraggingChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsActive)
            {
                Win32ApiMouseDownEvent();
            }
        }

        public MDockPanel Root
        {
            get { return root; }
            set { root = value; IvProp("Root"); }
        }

        protected void Win32ApiMouseDownEvent()
        {
            if (!IsToDragging)
            {
                return;
            }
            // The flag is cleared before anything else. Clearing it re-enters
            // OnIsToDraggingChanged, which calls back in here and now returns at the check above.
            IsToDragging = false;
            // 发送鼠标消息
            var windowHandle = new WindowInteropHelper(this).Handle;
            Point p = this.PointToScreenDPI(Mouse.GetPosition(this));
            // Packs X into the low 16 bits and Y into the high 16 bits. For example, (300,200)
            // gives 300 | (200 << 16) = 13107500.
            IntPtr lParam = new IntPtr(((int)p.X) & 0xFFFF | ((int)p.Y) << 16);
            // Waits 20 ms on a worker thread, then sends on the UI thread through
            // Dispatcher.Invoke. WM_NCLBUTTONDOWN with HTCAPTION (2) makes Windows start moving
            // the window as if its caption had been pressed. The handle is read earlier, on the UI
            // thread.
            Task.Factory.StartNew(() => 
            {
                Thread.Sleep(20);
                this.Dispatcher.Invoke(() => 
                {
                    try
                    {
                        Win32Helper.SendMessage(windowHandle, 0xA1 /*WM_NCLBUTTONDOWN*/, new IntPtr(0x0002 /* CAPTION*/), lParam);
                    }
                    // 存在偶发性错误,应该为windows的相关设计缺陷
                    catch (Exception e) { }
                });
            });
        }

        /// <summary>
        /// 获取内容的DockTree
        /// </summary>
        /// <returns></returns>
        public MDockTree GetContentDockTree()
        {
            // Content is expected to be either an MDockPanel or an MDockAdor. Anything else yields
            // null.
            if (Content is MDockPanel)
            {
                return ((MDockPanel)Content).Tree;
            }
            if (Content is MDockAdor)
            {
                return ((MDockAdor)Content).Tree;
            }
            return null;
        }
        /// <summary>
        /// 获取内容的DockTree,如果多个目标
        /// </summary>
        /// <returns></returns>
        public MDockTree GetContentDockTreeLastFocus()
        {
            // Falls back in steps: the last-focused tree if it is visible, then the first visible
            // node in a depth-first search, then the panel's root tree.
            if (Content is MDockPanel)
            {
                MDockPanel md = ((MDockPanel)Content);
                MDockTree start = md.LastFocusTree;
                if (start == null || !start.IsVisible)
                {
                    start = GetFirstVisible(md.Tree);
                }
                if (start == null)
                {
                    start = md.Tree;
                }
                return start;
            }
            return GetContentDockTree();
        }
        /// <summary>
        /// 获取第一个显示出来的节点
        /// </summary>
        /// <returns></returns>
        public MDockTree GetFirstVisible(MDockTree tree)
        {
            // Searches depth-first, checking each node before its children. An auto-hide node
            // qualifies only while IsAutoShow is set, and any other node only while IsVisible is
            // true. A node that fails its test still has its children searched.
            if (tree.IsAutoHide)
            {
                if (tree.IsAutoShow)
                {
                    return tree;
                }
            }
            else if(tree.IsVisible)
            {
                return tree;
            }
            foreach (MDockTree _tree in tree.Children)
            {
                MDockTree result = GetFirstVisible(_tree);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// 记录当前位置与大小
        /// </summary>
        protected void RecordPosAndSize()
        {
            // Stores the size in tree.Rect with its origin at (0,0) and the window's screen
            // top-left in FloatPos. When the content is an MDockPanel, the panel's size is used
            // instead of the window's.
            MDockTree tree = GetContentDockTree();
            Point p = PointToScreen(new Point(0, 0));
            double width = ActualWidth;
            double height = ActualHeight;
            if (Content is MDockPanel)
            {
                MDockPanel mdp = (MDockPanel)(Content);
                width = mdp.ActualWidth;
                height = mdp.ActualHeight;
            }
            if (tree != null)
            {
                tree.Rect = new Rect(0, 0, width, height);
                tree.FloatPos = p;
                if (tree.Panel == null)
                {
			        // 当不是MDockPanel时要设这个避免已经位置改变却计算不了接近方向
                    tree.RectIn = tree.Rect;
                }
            }
        }
        
        /// <summary>
        /// 属性改变触发事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 手动触发属性改变事件
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp(string name)
        {
            // Raises PropertyChanged by name. The Root setter calls it with "Root".
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // The root panel is told about the activation before focus is restored.
            if (root != null)
            {
                root.IvWindowActivited(this);
            }
            // After 200 ms the work returns to the UI thread and gives up if the window has lost
            // activation in the meantime. Focus moves only when the current focus is not already
            // inside the target, so a focused child keeps its focus. If that check throws, the
            // target is focused anyway.
            Task.Factory.StartNew(() => 
            {
                Thread.Sleep(200);
                this.Dispatcher.Invoke(() => 
                {
                    if (!IsActive)
                    {
                        return;
                    }
                    MDockTree t = GetContentDockTreeLastFocus();
                    if (t == null)
                    {
                        return;
                    }
                    if (t.Content is UIElement)
                    {
                        var uie = (UIElement)t.Content;
                        try
                        {
			                // 避免子对象无法获得焦点
                            if (!(Keyboard.FocusedElement is DependencyObject) || !uie.IsAncestorOf(Keyboard.FocusedElement as DependencyObject))
                            {
                                Keyboard.Focus(uie);
                            }
                        }
                        catch (Exception _e)
                        {
                            Keyboard.Focus(uie);
                        }
                    }
			        // 窗口停靠时已经由Panel.GotFocus处理
                    else if (t.Ador != null)
                    {
                        try
                        {
                            if (!(Keyboard.FocusedElement is DependencyObject) ||
                                !(t.Ador is UIElement) ||
                                !((UIElement)t.Ador).IsAncestorOf(Keyboard.FocusedElement as DependencyObject))
                            {
                                Keyboard.Focus(t.Ador);
                            }
                        }
                        catch (Exception _e)
                        {
                            Keyboard.Focus(t.Ador);
                        }
                    }
                });
            });
            // Handles a drag that was requested while the window was inactive.
            if (IsToDragging)
            {
                Win32ApiMouseDownEvent();
                IsToDragging = false;
            }
        }
        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The hook receives every message of this window. FilterMessage only observes them.
            hwndsrc = PresentationSource.FromDependencyObject(this) as HwndSource;
            hwndsrchook = FilterMessage;
            hwndsrc.AddHook(hwndsrchook);
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (hwndsrc != null)
            {
                hwndsrc.RemoveHook(hwndsrchook);
                hwndsrc.Dispose();
                hwndsrc = null;
            }
        }
        protected virtual IntPtr FilterMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // handled stays false and IntPtr.Zero is returned, so each message still reaches
            // default processing.
            handled = false;
            MDockPanel mdp = root;
            switch (msg)
            {
                case 0x0231: // WM_ENTERSIZEMOVE
                    if (mdp != null)
                    {
                        // Marks this window's tree as the one being dragged. WM_MOVING and
                        // WM_EXITSIZEMOVE act only while MouseDrag still equals this tree.
                        mdp.MouseDrag = GetContentDockTree();
                    }
                    break;
                case 0x0216: // WM_MOVING
                    if (mdp != null)
                    {
                        MDockTree tree = GetContentDockTree();
                        // Position and size are refreshed before the mouse point is reported, so
                        // the panel works with this window's current bounds.
                        RecordPosAndSize();
                        if (mdp.MouseDrag == tree)
                        {
                            mdp.IvMouseDragging(this.GetMouseWorldPointFromApi());
                        }
                    }
                    break;
                case 0x0232: // WM_EXITSIZEMOVE
                    if (mdp != null)
                    {
                        MDockTree droptree = GetContentDockTree();
                        RecordPosAndSize();
                        // On release the panel performs the drop, the drag is cleared, and
                        // arrangement is invalidated so the layout is rebuilt.
                        if (mdp.MouseDrag == droptree)
                        {
                            mdp.IvMouseDrop();
                            mdp.MouseDrag = null;
                            mdp.InvalidateArrange();
                        }
                    }
                    break;
            }
            return IntPtr.Zero;
        }
       
        /// <summary>
        /// 主窗口显示时需要再把子窗口依赖到上面
        /// </summary>
        private void MainWindow_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is Window))
            {
                return;
            }
            Window win = (Window)sender;
            if (!win.IsVisible)
            {
                return;
            }
            // Unsubscribing before setting Owner keeps the handler from running again.
            win.IsVisibleChanged -= MainWindow_IsVisibleChanged;
            Owner = win;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Keeps the recorded size in step with every resize, not only with moves.
            RecordPosAndSize();
        }
    }
}
