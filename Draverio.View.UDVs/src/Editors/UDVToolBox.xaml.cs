/*
 * Dockable tool palette that shows one button per tool item, placed in one of three category grids
 * at three buttons per row. The constructor fills Items with one UDVToolItem for each
 * Enum_UDVToolItem value. Assigning Items subscribes to its change notifications and rebuilds
 * everything through Reset; later additions and removals go through Add and Remove. Screen is
 * bound one way to the editor's active item. While it is null, a mask and a notice cover the
 * palette. Clicking a button hands its item to App.MC.UDVToolExecute.
 */
using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Editors;
using Draverio.Dock;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors
{
    /// <summary>
    /// UDVToolBox.xaml 的交互逻辑
    /// </summary>
    public partial class UDVToolBox : UserControl, IMDockContent, INotifyPropertyChanged
    {
        /// <summary>
        /// UDV屏幕 属性
        /// </summary>
        public static readonly DependencyProperty ScreenProperty =
            DependencyProperty.Register("Screen", typeof(IUDVScreen),
                typeof(UDVToolBox), new PropertyMetadata(null, OnPropertyChanged_Screen));
        /// <summary>
        /// 工具列表 属性
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(IList<IUDVToolItem>),
                typeof(UDVToolBox), new PropertyMetadata(null, OnPropertyChanged_Items));

        /// <summary>
        /// Both lists are indexed by category id. Position k in cateitems[i] always matches child k
        /// of categrids[i], and Add and Remove rely on that pairing.
        /// </summary>
        private List<Grid> categrids;
        private List<List<IUDVToolItem>> cateitems;

        /// <summary>
        /// 创建 UDV工具箱
        /// </summary>
        public UDVToolBox()
        {
            #region Init

            this.categrids = new List<Grid>();
            this.cateitems = new List<List<IUDVToolItem>>();

            // The named grids GD_0 to GD_2 exist only after InitializeComponent, so it must run
            // before they are collected below.
            this.InitializeComponent();

            // The order of the grids fixes the category mapping: the grid at index n receives
            // items whose Category casts to n.
            this.categrids.Add(this.GD_0);
            this.categrids.Add(this.GD_1);
            this.categrids.Add(this.GD_2);
            this.cateitems.Add(new List<IUDVToolItem>());
            this.cateitems.Add(new List<IUDVToolItem>());
            this.cateitems.Add(new List<IUDVToolItem>());

            #endregion

            #region Items

            // Setting Items runs OnItemsChanged first, which subscribes and resets while the
            // collection is still empty. Each Add in the loop then raises CollectionChanged, which
            // creates that item's button.
            this.Items = new ObservableCollection<IUDVToolItem>();
            foreach (Enum_UDVToolItem e in Enum.GetValues(typeof(Enum_UDVToolItem)))
            {
                UDVToolItem item = new UDVToolItem(e);
                this.Items.Add(item);
            }

            #endregion

            #region Screen Bind

            // Screen follows App.UDVEditor.ActivedItem.Core. When there is no active item, it
            // becomes null and the mask appears.
            BindingOperations.SetBinding(this, ScreenProperty,
                new Binding("ActivedItem.Core")
                {
                    Source = App.UDVEditor,
                    Mode = BindingMode.OneWay
                });

            #endregion
        }

        #region Property

        #region UDV屏幕

        /// <summary>
        /// UDV屏幕
        /// </summary>
        public IUDVScreen Screen
        {
            get { return (IUDVScreen)this.GetValue(ScreenProperty); }
            set { this.SetValue(ScreenProperty, value); }
        }

        private static void OnPropertyChanged_Screen(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVToolBox)
                ((UDVToolBox)d).OnScreenChanged(e);
        }

        /// <summary>
        /// 引发 Screen 属性发生值的改变
        /// </summary>
        /// <param name="e">一个 DependencyPropertyChangedEventArgs </param>
        protected virtual void OnScreenChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null screen shows the mask and the message so that no tool can be used without a
            // target screen.
            if (this.Screen == null)
            {
                this.BD_Mask.Visibility = Visibility.Visible;
                this.TL_NotScreen.Visibility = Visibility.Visible;
            }
            else
            {
                this.BD_Mask.Visibility = Visibility.Collapsed;
                this.TL_NotScreen.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region 工具列表

        /// <summary>
        /// 工具列表
        /// </summary>
        public IList<IUDVToolItem> Items
        {
            get { return (IList<IUDVToolItem>)this.GetValue(ItemsProperty); }
            private set { this.SetValue(ItemsProperty, value); }
        }

        private static void OnPropertyChanged_Items(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVToolBox)
                ((UDVToolBox)d).OnItemsChanged(e);
        }

        /// <summary>
        /// 引发 Items 属性发生值的改变
        /// </summary>
        /// <param name="e">一个 DependencyPropertyChangedEventArgs </param>
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            // The handler is detached from the old collection so that it no longer adds or removes
            // buttons here.
            if (e.OldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)e.OldValue).CollectionChanged -=
                    this.OnItemsCollectionChanged;
            if (e.NewValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)e.NewValue).CollectionChanged +=
                    this.OnItemsCollectionChanged;
            // A full rebuild is needed because the new collection's contents are unrelated to the
            // buttons already shown.
            this.Reset();
        }

        #endregion

        #endregion

        #region IMDockContent Members

        object IMDockContent.Header
        {
            // The dock shows this localized resource string as the panel title.
            get { return Common.Properties.Resources.Window_UDVToolBox; }
        }

        ImageSource IMDockContent.Icon
        {
            get { return null; }
        }

        #endregion

        #region Reset

        /// <summary>
        /// 重置
        /// </summary>
        protected void Reset()
        {
            #region 重置按钮列表

            foreach (Grid grid in this.categrids)
            {
                // The loop variable is cast to UDVToolButton, so the grids must hold only buttons
                // created by Add. Handlers are detached so that discarded buttons do not keep
                // calling back into this control.
                foreach (UDVToolButton child in grid.Children)
                {
                    child.DataContext = null;
                    child.Click -= this.OnToolButtonClick;
                }
                grid.Children.Clear();
                // The first row definition is kept because Add copies its sizes when it creates
                // new rows.
                while (grid.RowDefinitions.Count > 1)
                    grid.RowDefinitions.RemoveAt(grid.RowDefinitions.Count - 1);
            }
            foreach (var item in this.cateitems)
            {
                item.Clear();
            }

            #endregion
            #region 添加新按钮

            if (this.Items != null)
            {
                foreach (var item in this.Items)
                {
                    this.Add(item);
                }
            }

            #endregion
        }

        /// <summary>
        /// 添加 元素
        /// </summary>
        /// <param name="item">工具箱元素</param>
        protected void Add(IUDVToolItem item)
        {
            int cateid = (int)item.Category;
            // Items whose category has no grid get no button and are not tracked in cateitems.
            if (cateid < 0 || cateid >= this.categrids.Count())
                return;
            Grid grid = this.categrids[cateid];
            List<IUDVToolItem> items = this.cateitems[cateid];
            UDVToolButton toolbutton = new UDVToolButton();
            toolbutton.DataContext = item;
            toolbutton.Click += this.OnToolButtonClick;
            // The button's slot comes from the count before the item is added: the fourth item
            // (count 3) lands at row 1, column 0.
            Grid.SetRow(toolbutton, items.Count() / 3);
            Grid.SetColumn(toolbutton, items.Count() % 3);
            // Rows are added until the grid has count/3+1 rows. Every new row copies row 0's
            // height limits, so the grid must define at least one row.
            while (grid.RowDefinitions.Count < items.Count() / 3 + 1)
            {
                RowDefinition src = grid.RowDefinitions[0];
                RowDefinition def = new RowDefinition()
                {
                    Height = src.Height,
                    MinHeight = src.MinHeight,
                    MaxHeight = src.MaxHeight,
                };
                grid.RowDefinitions.Add(def);
            }
            items.Add(item);
            grid.Children.Add(toolbutton);
        }
        /// <summary>
        /// 移除元素
        /// </summary>
        /// <param name="item">工具箱元素</param>
        protected void Remove(IUDVToolItem item)
        {
            int cateid = (int)item.Category;
            if (cateid < 0 || cateid >= this.categrids.Count())
                return;
            Grid grid = this.categrids[cateid];
            List<IUDVToolItem> items = this.cateitems[cateid];
            // IndexOf finds the first equal entry. An item that is not tracked is ignored.
            int itemid = items.IndexOf(item);
            if (itemid < 0)
                return;
            // The child at the same index is the item's button, because Add appends to both lists
            // together.
            UDVToolButton toolbutton = grid.Children[itemid] as UDVToolButton;
            if (toolbutton == null)
                return;

            toolbutton.DataContext = null;
            toolbutton.Click -= this.OnToolButtonClick;

            items.RemoveAt(itemid);
            grid.Children.RemoveAt(itemid);
            // When the last item leaves, the row definitions are left as they are.
            if (items.Count() == 0)
                return;
            // Rows are trimmed to fit the remaining items: 4 items need (4-1)/3+1 = 2 rows.
            while (grid.RowDefinitions.Count > (items.Count() - 1) / 3 + 1)
                grid.RowDefinitions.RemoveAt(grid.RowDefinitions.Count - 1);
            // Later buttons each move back one slot. After removing index 1 from 5 items, the old
            // index 2 becomes row 0, column 1, and the old index 4 becomes row 1, column 0.
            for (int i = itemid; i < items.Count(); i++)
            {
                UIElement child = grid.Children[i];
                Grid.SetRow(child, i / 3);
                Grid.SetColumn(child, i % 3);
            }
        }

        #endregion

        #region ApplyConfig

        /// <summary>
        /// 应用配置
        /// </summary>
        public void ApplyConfig()
        {
            // Takes the toolbar font and background color from the application's font and color
            // sets. A missing color entry sets Background to null.
            var font = App.FS[Common.UI.Fonts.Enum_FontUsage.ToolBar,
                    Common.UI.Fonts.Enum_FontStatus.Default];
            this.Background = App.RS[Common.UI.Colors.Enum_ColorUsage.ToolBar,
                Common.UI.Colors.Enum_ColorStatus.Background]?.Brush;
            this.Foreground = font.Foreground;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// 引发属性更改 通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 刷新属性通知
        /// </summary>
        /// <param name="name">属性名称</param>
        protected void IvProp(string name)
        {
            // Nothing in this control calls it. It only raises PropertyChanged for the given name.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
        #region Items Event

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset notification carries no item lists, so all buttons are rebuilt from Items.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.Reset();
                return;
            }
            // Old items are removed before new ones are added. A Replace or Move therefore removes
            // the button and re-adds it at the end of its category.
            if (e.OldItems != null)
            {
                foreach (var single in e.OldItems)
                {
                    this.Remove((IUDVToolItem)single);
                }
            }
            if (e.NewItems != null)
            {
                foreach (var single in e.NewItems)
                {
                    this.Add((IUDVToolItem)single);
                }
            }
        }
        private void OnToolButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is UDVToolButton))
                return;
            UDVToolButton tb = (UDVToolButton)sender;
            // Only the concrete UDVToolItem type is passed on. Other IUDVToolItem implementations
            // get a button that does nothing when clicked.
            if (!(tb.DataContext is UDVToolItem))
                return;
            UDVToolItem item = (UDVToolItem)tb.DataContext;
            App.MC.UDVToolExecute(item);
        }

        #endregion
    }
}
