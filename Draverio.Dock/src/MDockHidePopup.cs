/*
 * Shows a dock tree's content in a child Win32 window and lets the user resize it along the dock
 * axis. Assigning Core subscribes to that tree's Post events, takes its Ador as Child, and sets
 * visibility, edge alignment and size from it. Later property posts repeat only the matching step.
 * Child and a thin resize strip share one DockPanel, which is the HwndSource's root visual.
 * Dragging the strip changes Width or Height as the mouse moves, and releasing it writes the new
 * extent back into the tree's Rect and RectIn.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Converters;
using System.Windows.Media.Effects;

namespace Draverio.Dock
{
    public class MDockHidePopup : HwndHost
    {
        /// <summary>
        /// Thickness of the resize strip, shared by every instance. It is added to the tree's
        /// extent in Core2Size and subtracted again in Size2Core.
        /// </summary>
        public static double ResizeMargin = 8.0;

        public MDockHidePopup()
        {
            dp_main = new DockPanel()
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            // The strip is added before any Child. Because DockPanel fills the remaining space
            // with its last child, a Child added later fills what the strip leaves.
            bd_resize = new Border()
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = Brushes.White,
                BorderBrush = Brushes.Transparent,
                BorderThickness = new Thickness(0.0),
                Cursor = Cursors.SizeWE
            };
            DockPanel.SetDock(bd_resize, System.Windows.Controls.Dock.Left);
            bd_resize.MouseLeftButtonDown += BD_Resize_MouseLeftButtonDown;
            bd_resize.MouseLeftButtonUp += BD_Resize_MouseLeftButtonUp;
            bd_resize.MouseMove += BD_Resize_MouseMove;
            dp_main.Children.Add(bd_resize);
            // Stays hidden until a Core with IsAutoShow set arrives.
            Visibility = Visibility.Collapsed;
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Clearing Core runs OnCoreChanged, which unhooks Post and removes Child from the
            // panel. Invoke sets the property on the dispatcher's thread.
            Dispatcher.Invoke(() => Core = null);
        }

        //Core可见性变化事件

        public MDockTree Core
        {
            get { return (MDockTree)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(MDockTree), typeof(MDockHidePopup), new PropertyMetadata(null, OnPropertyChnaged_Core));
        private static void OnPropertyChnaged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is MDockHidePopup) ((MDockHidePopup)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            //绑定
            if(e.OldValue is MDockTree) ((MDockTree)e.OldValue).Post -= OnCoreReceived;
            // Events are hooked on e.OldValue and e.NewValue, so a tree is unhooked even after it
            // has been replaced. A null Core gives a null Child and Collapsed; the two
            // switch-based updates then leave layout unchanged.
            if(e.NewValue is MDockTree) ((MDockTree)e.NewValue).Post += OnCoreReceived;
            Child = Core?.Ador as Visual;
            Visibility = Core?.IsAutoShow ?? false ? Visibility.Visible : Visibility.Collapsed;
            UpdateDirection();
            Core2Size();
        }

        //Child可见性变化事件

        public Visual Child
        {
            get { return (Visual)GetValue(ChildProperty); }
            set { SetValue(ChildProperty, value); }
        }

        public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child", typeof(Visual), typeof(MDockHidePopup), new PropertyMetadata(null, OnPropertyChnaged_Child));
        private static void OnPropertyChnaged_Child(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is MDockHidePopup) ((MDockHidePopup)d).OnChildChanged(e);
        }

        /// <summary>
        /// The panel holds at most one Child beside the strip, because the old element is removed
        /// before the new one is added.
        /// </summary>
        protected virtual void OnChildChanged(DependencyPropertyChangedEventArgs e)
        {
            //保证只有一个Child存在，当Visibility变化的时候需要检查Child是否变化
            if(e.OldValue is UIElement)
            {
                UIElement oldui = (UIElement)e.OldValue;
                oldui.IsVisibleChanged -= OnChildIsVisibleChanged;
                dp_main.Children.Remove(oldui);
            }
            if(e.NewValue is UIElement)
            {
                UIElement newui = (UIElement)e.NewValue;
                newui.IsVisibleChanged += OnChildIsVisibleChanged;
                dp_main.Children.Add(newui);
            }
        }

        //Direction to layout

        protected void UpdateDirection()
        {
            // Puts the strip on the edge that faces away from the docked side. For example, a Left
            // tree hugs the left edge, stretches vertically, and has the strip on its right. A
            // null Core or any other value changes nothing.
            switch(Core?.E)
            {
                case Enum_MDock.Left:
                case Enum_MDock.Right:
                    DockPanel.SetDock(bd_resize, Core.E == Enum_MDock.Left ? System.Windows.Controls.Dock.Right : System.Windows.Controls.Dock.Left);
                    bd_resize.Width = ResizeMargin;
                    bd_resize.Height = double.NaN;
                    bd_resize.Cursor = Cursors.SizeWE;
                    VerticalAlignment = VerticalAlignment.Stretch;
                    HorizontalAlignment = Core.E == Enum_MDock.Left ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                    break;
                case Enum_MDock.Up:
                case Enum_MDock.Down:
                    DockPanel.SetDock(bd_resize, Core.E == Enum_MDock.Up ? System.Windows.Controls.Dock.Bottom : System.Windows.Controls.Dock.Top);
                    bd_resize.Width = double.NaN;
                    bd_resize.Height = ResizeMargin;
                    bd_resize.Cursor = Cursors.SizeNS;
                    VerticalAlignment = Core.E == Enum_MDock.Up ? VerticalAlignment.Top : VerticalAlignment.Bottom;
                    HorizontalAlignment = HorizontalAlignment.Stretch;
                    break;
            }
        }
        /// <summary>
        /// Only the dock-axis extent is fixed; the other axis is NaN, so it stretches. For example,
        /// an Up tree with a Rect height of 150 gives a Height of 158.
        /// </summary>
        protected void Core2Size()
        {
            switch(Core?.E)
            {
                case Enum_MDock.Left:
                case Enum_MDock.Right:
                    Width = Core.Rect.Width + ResizeMargin;
                    Height = double.NaN;
                    break;
                case Enum_MDock.Up:
                case Enum_MDock.Down:
                    Width = double.NaN;
                    Height = Core.Rect.Height + ResizeMargin;
                    break;
            }
        }
        /// <summary>
        /// This is the inverse of Core2Size, with a floor of 16. The origin is reset to 0,0, and
        /// only the dock-axis extent changes. For example, a Left popup with an ActualWidth of 238
        /// stores a width of 230.
        /// </summary>
        protected void Size2Core()
        {
            switch(Core?.E)
            {
                case Enum_MDock.Left:
                case Enum_MDock.Right:
                    Core.RectIn = Core.Rect = new Rect(0, 0, Math.Max(16, ActualWidth - ResizeMargin), Core.Rect.Height);
                    break;
                case Enum_MDock.Up:
                case Enum_MDock.Down:
                    Core.RectIn = Core.Rect = new Rect(0, 0, Core.Rect.Width, Math.Max(16, ActualHeight - ResizeMargin));
                    break;
            }
        }

        private HwndSource hsrc;
        private IntPtr parenthandle;
        private DockPanel dp_main;
        private Border bd_resize;
        private bool isresizing;
        private Point startpos;
        private bool contentrendered;

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            parenthandle = hwndParent.Handle;
            hsrc = new HwndSource(new HwndSourceParameters("static")
            {
                ParentWindow = hwndParent.Handle,
                WindowStyle = 0x56000000,
                Width = 0, //Width and Height are specified in pixels when the HwndSource instance is created.
                Height = 0
            });
            // The flag set on first render lets WndProc skip the raise before any content exists.
            hsrc.ContentRendered += OnContentRendered;
            hsrc.RootVisual = dp_main;
            AddVisualChild(dp_main);
            return new HandleRef(this, hsrc.Handle);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            Win32Helper.DestroyWindow(hsrc.Handle);
        }
        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //解决Win7上第一次显示tooltip的时候出现在后面的问题
            //在win10上不不需要
            //tooltip触发时会查找顶层窗口
            //所以这种问题一般是没有找到上层窗口导致的
            const int WM_WINDOWPOSCHANGING = 0x0046;
            if(msg == WM_WINDOWPOSCHANGING)
            {
                // Only messages for this host's own window count, and only once content has
                // rendered and a Child is present.
                if(hwnd == Handle && contentrendered && Child != null)
                {
                    Win32Helper.BringWindowToTop(hsrc.Handle);
                }
            }
            return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }
        private void OnContentRendered(object sender, EventArgs e)
        {
            contentrendered = true;
        }

        //layout
        protected override System.Windows.Size MeasureOverride(Size constraint)
        {
            // The host takes dp_main's desired size, so the Width or Height set by Core2Size or a
            // drag passes through to the panel.
            dp_main.Measure(constraint);
            return dp_main.DesiredSize;
        }
        protected override System.Windows.Size ArrangeOverride(Size finalSize)
        {
            dp_main.Arrange(new Rect(finalSize));
            return finalSize;
        }

        private void OnCoreReceived(object sender, MDockEventArgs e)
        {
            // Post may carry events for other trees, so only events for the current Core are
            // handled. Only E, Ador and IsAutoShow are handled; other property changes, Rect
            // included, do not resize the popup.
            if(e.Tree != Core) return;
            switch(e.E)
            {
                case Enum_MDockEvent.PropChanged:
                    switch(e.PropName)
                    {
                        case nameof(MDockTree.E):
                            UpdateDirection();
                            Core2Size();
                            break;
                        case nameof(MDockTree.Ador):
                            Child = Core.Ador as Visual;
                            break;
                        case nameof(MDockTree.IsAutoShow):
                            Visibility = Core.IsAutoShow ? Visibility.Visible : Visibility.Collapsed;
                            break;
                    }
                    break;
            }
        }

        //resize

        private void BD_Resize_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.startpos = e.GetPosition(bd_resize);
            isresizing = true;
            // Capturing the mouse keeps move and up events coming when the pointer leaves the thin
            // strip.
            bd_resize.CaptureMouse();
        }
        private void BD_Resize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.startpos = new Point();
            isresizing = false;
            bd_resize.ReleaseMouseCapture();
            // The tree is updated only on release; moves change only this element's size.
            Size2Core();
        }
        private void BD_Resize_MouseMove(object sender, MouseEventArgs e)
        {
            if(!isresizing) return;
            // The offset is measured against the strip, which moves as the size changes, so each
            // move adds only the change since the last layout. For example, a Left popup 208 wide
            // dragged 30 right becomes 238.
            Vector pos = e.GetPosition(bd_resize) - startpos;
            switch(Core?.E)
            {
                case Enum_MDock.Left:
                    Width = Math.Max(16, Width + pos.X);
                    break;
                case Enum_MDock.Right:
                    // For Right and Down, the popup grows toward the opposite edge, so a drag with
                    // a negative offset enlarges it.
                    Width = Math.Max(16, Width - pos.X);
                    break;
                case Enum_MDock.Up:
                    Height = Math.Max(16, Height + pos.Y);
                    break;
                case Enum_MDock.Down:
                    Height = Math.Max(16, Height - pos.Y);
                    break;
            }
        }
        
        private void OnChildIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(!(sender is UIElement)) return;
            UIElement child = (UIElement)sender;
            // Focus goes to the child only when it becomes visible, not when it is hidden.
            if(!child.IsVisible) return;
            Keyboard.Focus(child);
        }
    }
}
