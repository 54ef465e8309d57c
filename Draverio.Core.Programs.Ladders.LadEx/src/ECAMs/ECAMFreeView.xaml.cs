/*
 * Shows the items of an ECAM `Core` in a data grid with X, Y, K and type columns, and lets the
 * user edit them. Hovering a row sets `MouseItem`, which drives a state machine. A 10 ms
 * dispatcher timer then slides the insert and remove buttons in beside that row and back out
 * again. Each display cell registers itself with its entity on load and on data-context change, so
 * the entity can redraw its own cell. Edited text is parsed as either a plain number or a number
 * followed by a parenthesised register. Right-clicking a type cell opens a menu that either clears
 * the entity's type register or opens an overlay text box; the overlay commits on Enter or on
 * focus loss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    public partial class ECAMFreeView : UserControl
    {
        /// <summary>
        /// Exists only while the control is visible; it is created on show and disposed and nulled
        /// on hide.
        /// </summary>
        DispatcherTimer timer;
        TimerStatus status;
        /// <summary>
        /// `tick` runs from 0 to `tickmax`; the slide fraction `(tickmax - tick) / tickmax` is 1
        /// when the buttons are fully hidden and 0 when they are fully shown.
        /// </summary>
        int tick, tickmax;
        /// <summary>
        /// Top-left corner of the hovered row in `CV_Cover` coordinates, used as the vertical
        /// position of both buttons.
        /// </summary>
        Point mousepos;
        ContextMenu cm_dctrl;
        MenuItem mi_dtype;
        /// <summary>
        /// Entity whose type cell was last right-clicked; `MI_DType_Clicked` acts on it after the
        /// menu closes.
        /// </summary>
        ECAMEntity typedcprepare;

        public ECAMFreeView()
        {
            tick = 0; tickmax = 10;
            status = TimerStatus.None;
            
            cm_dctrl = new ContextMenu();
            mi_dtype = new MenuItem();
            mi_dtype.Header = Draverio.Common.Properties.Resources.ECAM_DControl;
            mi_dtype.Click += MI_DType_Clicked;
            cm_dctrl.Items.Add(mi_dtype);

            InitializeComponent();
        }

        /// <summary>
        /// The change hook only forwards to a virtual method that is empty here.
        /// `Core.Items.Count`, `Insert` and `Remove` are used by the button logic, so `Core` must
        /// be set before the user hovers or clicks.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core", typeof(ECAM), typeof(ECAMFreeView),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        public ECAM Core
        {
            get { return (ECAM)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ECAMFreeView)
                ((ECAMFreeView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Entity under the pointer; assigning it is what starts, reverses or chains the button
        /// animation.
        /// </summary>
        protected static readonly DependencyProperty MouseItemProperty =
            DependencyProperty.Register(
                "MouseItem", typeof(ECAMEntity), typeof(ECAMFreeView),
                new PropertyMetadata(null, OnProperyChanged_MouseItem));
        public ECAMEntity MouseItem
        {
            get { return (ECAMEntity)GetValue(MouseItemProperty); }
            set { SetValue(MouseItemProperty, value); }
        }
        static void OnProperyChanged_MouseItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ECAMFreeView)
                ((ECAMFreeView)d).OnMouseItemChanged(e);
        }
        /// <summary>
        /// `Stay` resets `tick` to the fully shown value and slides out. `MoveIn` reverses from
        /// wherever `tick` is. `MoveOut` is left running, because the timer re-enters `MoveIn` for
        /// the new item once `tick` reaches 0. Example: buttons are shown on row A and the pointer
        /// enters row B, so the state goes to `MoveOut` with `tick` 10. After 10 ticks `MouseItem`
        /// is B, and the buttons jump to B's top and slide in.
        /// </summary>
        protected virtual void OnMouseItemChanged(DependencyPropertyChangedEventArgs e)
        {
            switch (status)
            {
                case TimerStatus.Stay:
                    tick = tickmax = 10;
                    status = TimerStatus.MoveOut;
                    break;
                case TimerStatus.MoveIn:
                    status = TimerStatus.MoveOut;
                    break;
                case TimerStatus.None:
                    if (e.NewValue is ECAMEntity)
                        RowButton_MoveIn();
                    break;
            }
        }
        /// <summary>
        /// Restarts from the fully hidden position (`tick` 0) at the current `mousepos`, so
        /// `mousepos` must already hold the new row's position.
        /// </summary>
        protected void RowButton_MoveIn()
        {
            if (MouseItem == null) return;
            Canvas.SetTop(BN_Insert, mousepos.Y);
            Canvas.SetTop(BN_Remove, mousepos.Y);
            // Insert is hidden for the entity with ID 0.
            BN_Insert.Visibility = MouseItem.ID == 0 ? Visibility.Hidden : Visibility.Visible;
            // Remove is hidden for ID 0 and for an ID equal to `Core.Items.Count - 1`; with 5
            // items that is IDs 0 and 4.
            BN_Remove.Visibility = MouseItem.ID == 0 || MouseItem.ID == Core.Items.Count - 1 ? Visibility.Hidden : Visibility.Visible;
            tick = 0; tickmax = 10;
            status = TimerStatus.MoveIn;
        }

        /// <summary>
        /// Entity whose type register is being typed into `TX_DType`; non-null shows the overlay
        /// and null hides it.
        /// </summary>
        protected static readonly DependencyProperty TypeDCItemProperty =
            DependencyProperty.Register(
                "TypeDCItem", typeof(ECAMEntity), typeof(ECAMFreeView),
                new PropertyMetadata(null, OnProperyChanged_TypeDCItem));
        public ECAMEntity TypeDCItem
        {
            get { return (ECAMEntity)GetValue(TypeDCItemProperty); }
            set { SetValue(TypeDCItemProperty, value); }
        }
        static void OnProperyChanged_TypeDCItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ECAMFreeView)
                ((ECAMFreeView)d).OnTypeDCItemChanged(e);
        }
        protected virtual void OnTypeDCItemChanged(DependencyPropertyChangedEventArgs e)
        {
            TX_DType.Visibility = TypeDCItem != null ? Visibility.Visible : Visibility.Collapsed;
            // The overlay is laid exactly over the entity's type `ComboBox`, by translating the
            // box's origin into `CV_Cover` and copying its actual size. It takes keyboard focus so
            // that Enter or a focus loss can commit it.
            if (TypeDCItem?.UIType is FrameworkElement)
            {
                var dom = (FrameworkElement)TypeDCItem.UIType;
                var point = dom.TranslatePoint(new Point(0, 0), CV_Cover);
                Canvas.SetLeft(TX_DType, point.X);
                Canvas.SetTop(TX_DType, point.Y);
                TX_DType.Width = dom.ActualWidth;
                TX_DType.Height = dom.ActualHeight;
                Keyboard.Focus(TX_DType);
            }
        }

        /// <summary>
        /// `None` means hidden and idle, `MoveIn` is sliding in, `Stay` is fully shown and
        /// clickable, and `MoveOut` is sliding out.
        /// </summary>
        enum TimerStatus
        {
            None, MoveIn, Stay, MoveOut
        }
        private void This_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reacts only to real false-to-true and true-to-false transitions, so the timer is
            // created once per show and disposed once per hide.
            if (!(bool)e.OldValue && (bool)e.NewValue)
            {
                timer = Draverio.Common.App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                timer.Interval = TimeSpan.FromMilliseconds(10.0);
                timer.Tick += OnTimer;
                timer.Start();
                // The menu header is reassigned from resources each time the control becomes
                // visible.
                mi_dtype.Header = Draverio.Common.Properties.Resources.ECAM_DControl;
            }
            else if ((bool)e.OldValue && !(bool)e.NewValue)
            {
                Draverio.Common.App.MW.DisposeDispatcherTimer(timer);
                timer = null;
            }
        }
        /// <summary>
        /// One animation step per tick; in `None` and `Stay` nothing moves. Insert sits at `-W * f`
        /// and Remove at `-2W * f + W`, where `W` is the button width and `f` is the slide
        /// fraction. Example with W = 20: at tick 0 both are at -20; at tick 5 Insert is at -10 and
        /// Remove at 0; at tick 10 Insert is at 0 and Remove at 20, beside it.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            switch(status)
            {
                case TimerStatus.MoveIn:
                    tick++;
                    Canvas.SetLeft(BN_Insert, -BN_Insert.ActualWidth * (tickmax - tick) / tickmax);
                    Canvas.SetLeft(BN_Remove, -2 * BN_Remove.ActualWidth * (tickmax - tick) / tickmax + BN_Remove.ActualWidth);
                    if(tick >= tickmax)
                        status = TimerStatus.Stay;
                    break;
                case TimerStatus.MoveOut:
                    tick--;
                    Canvas.SetLeft(BN_Insert, -BN_Insert.ActualWidth * (tickmax - tick) / tickmax);
                    Canvas.SetLeft(BN_Remove, -2 * BN_Remove.ActualWidth * (tickmax - tick) / tickmax + BN_Remove.ActualWidth);
                    // At the end of a slide-out, if the pointer is already on another row, the
                    // buttons slide in there; otherwise the animation goes idle.
                    if(tick <= 0)
                    {
                        if (MouseItem != null) RowButton_MoveIn();
                        else status = TimerStatus.None;
                    }
                    break;
            }
        }

        /// <summary>
        /// `mousepos` is stored before `MouseItem` is set, because from `None` the setter calls
        /// `RowButton_MoveIn` at once, and that method reads `mousepos`.
        /// </summary>
        private void DataGridRow_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is DataGridRow)) return;
            DataGridRow dom = (DataGridRow)sender;
            if (!(dom.DataContext is ECAMEntity)) return;
            ECAMEntity item = (ECAMEntity)dom.DataContext;
            mousepos = dom.TranslatePoint(new Point(0, 0), CV_Cover);
            MouseItem = item;
        }

        /// <summary>
        /// A leave is ignored while the pointer is still inside the row's rectangle. `MouseItem` is
        /// cleared only if it still holds this row's item, so an item already set by another row's
        /// enter is kept.
        /// </summary>
        private void DataGridRow_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!(sender is DataGridRow)) return;
            DataGridRow dom = (DataGridRow)sender;
            if (!(dom.DataContext is ECAMEntity)) return;
            ECAMEntity item = (ECAMEntity)dom.DataContext;
            var p = e.GetPosition(dom);
            if(p.X < 0 || p.X > dom.ActualWidth || p.Y < 0 || p.Y > dom.ActualHeight)
            {
                if (MouseItem == item) MouseItem = null;
            }
        }

        /// <summary>
        /// Subscribes to `DataContextChanged` before the entity check, so an element loaded without
        /// an entity is still linked once it gets one. The Y, K and type handlers below follow the
        /// same pattern.
        /// </summary>
        private void GD_Data_X_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBlock)) return;
            var dom = (TextBlock)sender;
            dom.DataContextChanged += GD_Data_X_DataContextChanged;
            if (!(dom.DataContext is ECAMEntity)) return;
            var item = (ECAMEntity)dom.DataContext;
            item.UIX = dom;
            item.UpdateUIX();
        }

        private void GD_Data_Y_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBlock)) return;
            var dom = (TextBlock)sender;
            dom.DataContextChanged += GD_Data_Y_DataContextChanged;
            if (!(dom.DataContext is ECAMEntity)) return;
            var item = (ECAMEntity)dom.DataContext;
            item.UIY = dom;
            item.UpdateUIY();
        }

        private void GD_Data_K_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBlock)) return;
            var dom = (TextBlock)sender;
            dom.DataContextChanged += GD_Data_K_DataContextChanged;
            if (!(dom.DataContext is ECAMEntity)) return;
            var item = (ECAMEntity)dom.DataContext;
            item.UIK = dom;
            item.UpdateUIK();
        }

        private void GD_Data_Type_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ComboBox)) return;
            var dom = (ComboBox)sender;
            dom.DataContextChanged += GD_Data_Type_DataContextChanged;
            if (!(dom.DataContext is ECAMEntity)) return;
            var item = (ECAMEntity)dom.DataContext;
            item.UIType = dom;
            item.UpdateUIType();
        }

        /// <summary>
        /// Removes the subscription added on load, so a later reload does not attach the handler
        /// twice.
        /// </summary>
        private void GD_Data_X_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBlock)) return;
            var dom = (TextBlock)sender;
            dom.DataContextChanged -= GD_Data_X_DataContextChanged;
        }

        private void GD_Data_Y_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBlock)) return;
            var dom = (TextBlock)sender;
            dom.DataContextChanged -= GD_Data_Y_DataContextChanged;
        }

        private void GD_Data_K_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBlock)) return;
            var dom = (TextBlock)sender;
            dom.DataContextChanged -= GD_Data_K_DataContextChanged;
        }

        /// <summary>
        /// Seeds the editor with the text of the display `TextBlock`'s inlines rather than with
        /// entity values, so the editor starts from exactly what was shown. `SelectAll` makes
        /// typing replace it.
        /// </summary>
        private void GD_Data_X_Editing_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox)) return;
            var dom = (TextBox)sender;
            if (!(dom.DataContext is ECAMEntity)) return;
            var item = (ECAMEntity)dom.DataContext;
            if (!(item.UIX is TextBlock)) return;
            var tb = (TextBlock)item.UIX;
            var sb = new StringBuilder();
            foreach (Run run in tb.Inlines) sb.Append(run.Text);
            dom.Text = sb.ToString();
            dom.SelectAll();
        }

        private void GD_Data_Y_Editing_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox)) return;
            var dom = (TextBox)sender;
            if (!(dom.DataContext is ECAMEntity)) return;
            var item = (ECAMEntity)dom.DataContext;
            if (!(item.UIY is TextBlock)) return;
            var tb = (TextBlock)item.UIY;
            var sb = new StringBuilder();
            foreach (Run run in tb.Inlines) sb.Append(run.Text);
            dom.Text = sb.ToString();
            dom.SelectAll();
        }

        private void GD_Data_K_Editing_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox)) return;
            var dom = (TextBox)sender;
            if (!(dom.DataContext is ECAMEntity)) return;
            var item = (ECAMEntity)dom.DataContext;
            if (!(item.UIK is TextBlock)) return;
            var tb = (TextBlock)item.UIK;
            var sb = new StringBuilder();
            foreach (Run run in tb.Inlines) sb.Append(run.Text);
            dom.Text = sb.ToString();
            dom.SelectAll();
        }

        private void GD_Data_Type_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ComboBox)) return;
            var dom = (ComboBox)sender;
            dom.DataContextChanged -= GD_Data_Type_DataContextChanged;
        }

        /// <summary>
        /// The old entity's `UIX` is cleared only if it still points at this element, so an entity
        /// that has since been given another element is left alone. The new entity is then pointed
        /// at this element and redrawn.
        /// </summary>
        private void GD_Data_X_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(e.OldValue is ECAMEntity)
            {
                var oitem = (ECAMEntity)e.OldValue;
                if (oitem.UIX == sender) oitem.UIX = null;
            }
            if(e.NewValue is ECAMEntity)
            {
                var nitem = (ECAMEntity)e.NewValue;
                nitem.UIX = (UIElement)sender;
                nitem.UpdateUIX();
            }
        }

        private void GD_Data_Y_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ECAMEntity)
            {
                var oitem = (ECAMEntity)e.OldValue;
                if (oitem.UIY == sender) oitem.UIY = null;
            }
            if (e.NewValue is ECAMEntity)
            {
                var nitem = (ECAMEntity)e.NewValue;
                nitem.UIY = (UIElement)sender;
                nitem.UpdateUIY();
            }
        }

        private void GD_Data_K_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ECAMEntity)
            {
                var oitem = (ECAMEntity)e.OldValue;
                if (oitem.UIK == sender) oitem.UIK = null;
            }
            if (e.NewValue is ECAMEntity)
            {
                var nitem = (ECAMEntity)e.NewValue;
                nitem.UIK = (UIElement)sender;
                nitem.UpdateUIK();
            }
        }

        private void GD_Data_Type_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ECAMEntity)
            {
                var oitem = (ECAMEntity)e.OldValue;
                if (oitem.UIType == sender) oitem.UIType = null;
            }
            if (e.NewValue is ECAMEntity)
            {
                var nitem = (ECAMEntity)e.NewValue;
                nitem.UIType = (UIElement)sender;
                nitem.UpdateUIType();
            }
        }

        /// <summary>
        /// Acts only on a right-button press over a cell whose content is a `ComboBox` bound to an
        /// entity. The check mark mirrors that entity's `IsDType`, and the menu opens at the
        /// pointer.
        /// </summary>
        private void GD_Data_Type_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Right) return;
            if (!(sender is DataGridCell)) return;
            var dom = (DataGridCell)sender;
            if (!(dom.Content is ComboBox)) return;
            var control = (ComboBox)dom.Content;
            if (!(control.DataContext is ECAMEntity)) return;
            typedcprepare = (ECAMEntity)control.DataContext;
            mi_dtype.IsCheckable = true;
            mi_dtype.IsChecked = typedcprepare.IsDType;
            cm_dctrl.Placement = PlacementMode.Mouse;
            cm_dctrl.IsOpen = true;
        }
        /// <summary>
        /// Returns true with `dv` null for a plain number. It also returns true for the form
        /// `number(Dk)`, with `dv` = `"Dk"` and `k` from 0 to 8195. Example: "2(D100)" gives `di`
        /// 1, `dj` 6, `w` "D100", `v` 2 and `dv` "D100". "2(D9000)" fails the range check, "(D5)"
        /// fails because the number part is empty, and text after the last ')' is ignored.
        /// </summary>
        public bool DG_Data_TryParse(string text, out double v, out string dv)
        {
            if (double.TryParse(text, out v))
            {
                dv = null;
                return true;
            }
            int di = text.IndexOf('(');
            int dj = text.LastIndexOf(')');
            if (di < 0 || dj < 0 || di > dj)
            {
                dv = null;
                return false;
            }
            string w = text.Substring(di + 1, dj - di - 1);
            if (!double.TryParse(text.Substring(0, di), out v))
            {
                dv = null;
                return false;
            }
            // The register letter must be an upper-case 'D'; an empty pair of parentheses also
            // fails here.
            if (w.Length == 0 || w[0] != 'D')
            {
                dv = null;
                return false;
            }
            string x = w.Substring(1);
            int k = 0;
            if (!int.TryParse(x, out k))
            {
                dv = null;
                return false;
            }
            if (k < 0 || k >= 8196)
            {
                dv = null;
                return false;
            }
            dv = w;
            return true;
        }
        /// <summary>
        /// A cancelled edit changes nothing. For X, Y and K, a successful parse stores the number
        /// and sets the register flag from `dv`; the register text is overwritten only when a
        /// register was given. A failed parse leaves the entity unchanged. The `UpdateUI` call runs
        /// either way, so the cell shows the entity's values again.
        /// </summary>
        private void GD_Data_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Cancel) return;
            if (e.Column == DGC_X)
            {
                if (!(e.EditingElement is TextBox)) return;
                var dom = (TextBox)e.EditingElement;
                if (!(dom.DataContext is ECAMEntity)) return;
                var item = (ECAMEntity)dom.DataContext;
                double df = item.X;
                string dv = item.DX.Text;
                if (DG_Data_TryParse(dom.Text, out df, out dv)) {
                    item.X = df;
                    item.IsDX = !string.IsNullOrEmpty(dv);
                    if(item.IsDX) { item.DX.Text = dv; }
                }
                item.UpdateUIX();
            }
            else if (e.Column == DGC_Y)
            {
                if (!(e.EditingElement is TextBox)) return;
                var dom = (TextBox)e.EditingElement;
                if (!(dom.DataContext is ECAMEntity)) return;
                var item = (ECAMEntity)dom.DataContext;
                double df = item.Y;
                string dv = item.DY.Text;
                if (DG_Data_TryParse(dom.Text, out df, out dv))
                {
                    item.Y = df;
                    item.IsDY = !string.IsNullOrEmpty(dv);
                    if(item.IsDY) { item.DY.Text = dv; }
                }
                item.UpdateUIY();
            }
            else if (e.Column == DGC_K)
            {
                if (!(e.EditingElement is TextBox)) return;
                var dom = (TextBox)e.EditingElement;
                if (!(dom.DataContext is ECAMEntity)) return;
                var item = (ECAMEntity)dom.DataContext;
                double df = item.K;
                string dv = item.DK.Text;
                if (DG_Data_TryParse(dom.Text, out df, out dv))
                {
                    item.K = df;
                    item.IsDK = !string.IsNullOrEmpty(dv);
                    if(item.IsDK) { item.DK.Text = dv; }
                }
                item.UpdateUIK();
            }
        }

        /// <summary>
        /// Clicks are honoured only in `Stay`, so a click while the buttons are sliding is ignored.
        /// Clearing `MouseItem` afterwards makes the buttons slide out.
        /// </summary>
        private void BN_Insert_Click(object sender, RoutedEventArgs e)
        {
            if (MouseItem == null) return;
            if (status != TimerStatus.Stay) return;
            Core.Insert(MouseItem);
            MouseItem = null;
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (MouseItem == null) return;
            if (status != TimerStatus.Stay) return;
            Core.Remove(MouseItem);
            MouseItem = null;
        }

        /// <summary>
        /// `typedcprepare` is set by the right-click before the menu opens. A checked item clears
        /// the register; an unchecked one opens the overlay editor for that entity.
        /// </summary>
        private void MI_DType_Clicked(object sender, RoutedEventArgs e)
        {
            if (typedcprepare.IsDType)
                typedcprepare.IsDType = false;
            else
                TypeDCItem = typedcprepare;
        }

        /// <summary>
        /// Writes the overlay text into `DType`. `IsDType` is true only if `DType` reports no
        /// error. `TypeDCItem` is then nulled, which hides the overlay. Enter and focus loss both
        /// call this, and a second call returns at the null check.
        /// </summary>
        private void TX_DType_Decide()
        {
            if (TypeDCItem == null) return;
            TypeDCItem.DType.Text = TX_DType.Text;
            TypeDCItem.IsDType = TypeDCItem.DType.Error == null;
            TypeDCItem = null;
        }
        private void TX_DType_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            TX_DType_Decide();
        }

        private void TX_DType_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TX_DType_Decide();
        }
    }
}
