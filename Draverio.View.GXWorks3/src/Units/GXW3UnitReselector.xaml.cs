/*
 * Provides a pop-up picker of unit types that places itself next to a target rectangle. Assigning
 * UnitTypeList resets UnitType to the list's first entry. Setting PlacementRectange moves the
 * control through UpdateLocation, which uses Canvas attached coordinates that take effect only
 * inside a Canvas parent. A mouse-up on a list item stores that item's unit type in UnitType and
 * then raises Yes.
 */
using Draverio.View.GXWorks3.Lines;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// GXW3UnitReselector.xaml 的交互逻辑
    /// </summary>
    public partial class GXW3UnitReselector : UserControl
    {
        // 依赖属性
        public static readonly DependencyProperty UnitTypeListProperty =
            DependencyProperty.Register(
                nameof(UnitTypeList),
                typeof(IList<GXW3LadTextLineUnitType>),
                typeof(GXW3UnitReselector),
                new PropertyMetadata(
                    new List<GXW3LadTextLineUnitType>(),
                    OnPropertyChanged_UnitTypeList));
        //
        public static readonly DependencyProperty UnitTypeProperty =
            DependencyProperty.Register(
                nameof(UnitType),
                typeof(GXW3LadTextLineUnitType),
                typeof(GXW3UnitReselector),
                new PropertyMetadata(
                    null,
                    OnPropertyChanged_UnitType));
        //
        public static readonly DependencyProperty PlacementRectangeProperty =
            DependencyProperty.Register(
                nameof(PlacementRectange),
                typeof(Rect),
                typeof(GXW3UnitReselector),
                new PropertyMetadata(
                    default(Rect),
                    OnPropertyChanged_PlacementRectange));
        
        /// <summary>
        /// 单元类型列表
        /// </summary>
        public IList<GXW3LadTextLineUnitType> UnitTypeList
        {
            get { return (IList<GXW3LadTextLineUnitType>)GetValue(UnitTypeListProperty); }
            set { SetValue(UnitTypeListProperty, value); } 
        }
        private static void OnPropertyChanged_UnitTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each static property callback forwards to a virtual instance method so that derived
            // controls can override the reaction.
            if (d is GXW3UnitReselector)
                ((GXW3UnitReselector)d).OnUnitTypeListChanged(e);
        }
        protected virtual void OnUnitTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null or empty list leaves UnitType null; otherwise the list's first element
            // becomes the selection.
            UnitType = UnitTypeList?.FirstOrDefault();
        }
        /// <summary>
        /// 选择的单元类型
        /// </summary>
        public GXW3LadTextLineUnitType UnitType
        {
            get { return (GXW3LadTextLineUnitType)GetValue(UnitTypeProperty); }
            set { SetValue(UnitTypeProperty, value); } 
        }
        private static void OnPropertyChanged_UnitType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3UnitReselector)
                ((GXW3UnitReselector)d).OnUnitTypeChanged(e);
        }
        /// <summary>
        /// This is an empty hook, so the base control does nothing when the selection changes.
        /// </summary>
        protected virtual void OnUnitTypeChanged(DependencyPropertyChangedEventArgs e)
        { }
        /// <summary>
        /// 预期放置位置
        /// </summary>
        public Rect PlacementRectange
        {
            get { return (Rect)GetValue(PlacementRectangeProperty); }
            set { SetValue(PlacementRectangeProperty, value); }
        }
        private static void OnPropertyChanged_PlacementRectange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3UnitReselector)
                ((GXW3UnitReselector)d).OnPlacementRectangeChanged(e);
        }
        protected virtual void OnPlacementRectangeChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateLocation();
        }
        /// <summary>
        /// 更新位置
        /// </summary>
        public void UpdateLocation()
        {
            // Without a FrameworkElement parent there is no size to test, so the control opens
            // below the rectangle's left edge.
            if (!(Parent is FrameworkElement))
            {
                Canvas.SetLeft(this, PlacementRectange.Left);
                Canvas.SetTop(this, PlacementRectange.Bottom);
                return;
            }
            var prt = (FrameworkElement)Parent;
            // wi is the room to the right of the rectangle's left edge, and hi is the room below
            // its bottom edge.
            var wi = prt.ActualWidth - PlacementRectange.Left;
            var hi = prt.ActualHeight - PlacementRectange.Bottom;
            // With at least 400 of room the control stays left-aligned with the rectangle;
            // otherwise its right edge lines up with the rectangle's right edge. For example, a
            // parent width of 1000 and a Left of 700 give wi = 300, so the control right-aligns.
            if (wi >= 400)
                Canvas.SetLeft(this, PlacementRectange.Left);
            else
                Canvas.SetLeft(this, PlacementRectange.Right - ActualWidth);
            // In the same way, less than 320 of room below moves the control to sit above the
            // rectangle's top edge.
            if (hi >= 320)
                Canvas.SetTop(this, PlacementRectange.Bottom);
            else
                Canvas.SetTop(this, PlacementRectange.Top - ActualHeight);
        }


        // 事件
        public event RoutedEventHandler Yes;

        // 构造函数
        public GXW3UnitReselector()
        {
            InitializeComponent();
        }

        // 事件触发
        private void ListBoxItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks from senders that are not elements, or whose data is not a unit type, are
            // ignored.
            if (!(sender is FrameworkElement))
                return;
            var el = (FrameworkElement)sender;
            if (!(el.DataContext is GXW3LadTextLineUnitType))
                return;
            var x = (GXW3LadTextLineUnitType)el.DataContext;
            UnitType = x;
            // Yes fires after UnitType is set and passes on the mouse event args, so handlers
            // already see the chosen type.
            Yes?.Invoke(this, e);
        }
    }
}
