/*
 * Edits the page list and title settings of a paged UDV panel assigned to Core. When Core changes,
 * OnCoreChanged first commits the edits made for the previous panel into that panel's replace
 * collection. It then loads the new panel's title margin, title style and replace entries into the
 * padding, style and Pages properties. While a panel is loaded, the padding and style handlers
 * write each edit straight back to its TitleLayout and TitleStyle. Page edits stay in Pages,
 * NewPages and DiscardPages until Core changes again; the button handlers add, remove and reorder
 * entries in those lists, and UpdateButtonEnabled keeps the buttons in step with the grid
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Draverio.Common;
using Draverio.Common.IO;
using Draverio.Common.Maths;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.UDVs.Objects;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV界面选项卡的分页部分的设置界面
    /// </summary>
    public partial class UDVPagesSetting : UserControl
    {
        /// <summary>
        /// UDV界面选项卡的分页部分的设置界面
        /// </summary>
		public UDVPagesSetting()
        {
            this.InitializeComponent();

            // Each instance gets its own collections here. Otherwise every instance would read the
            // single List given as the default value in the property metadata, and edits made in
            // one control would show up in all others.
            this.Pages = new ObservableCollection<IUDVPagesPanelReplace>();
            this.NewPages = new ObservableCollection<IUDVPagesPanelReplace>();
            this.DiscardPages = new ObservableCollection<IUDVPagesPanelReplace>();
        }

        /// <summary>
        /// Raised while OnCoreChanged copies values from the new panel into the padding and style
        /// properties. Their change handlers then return early instead of writing the same values
        /// back to the panel.
        /// </summary>
        private Boolean _padding_loading = false,
            _titlestyle_loading = false;

        /// <summary>
        /// 设置界面的核
        /// 如果<see cref="Core"/>不是<see cref="IUDVPagesPanel"/>，则相当于设置了无效界面
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            (
                "Core", typeof(IUDVObject), typeof(UDVPagesSetting),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );

        /// <summary>
        /// 设置界面的核
        /// 如果<see cref="Core"/>不是<see cref="IUDVPagesPanel"/>，则相当于设置了无效界面
        /// </summary>
        public IUDVObject Core
        {
            get
            {
                return (IUDVObject) this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        /// <summary>
        /// Static WPF callback that forwards to the overridable instance method; every property
        /// callback in this class follows the same pattern.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnCoreChanged(e);
        }

        /// <summary>
        /// 当<see cref="Core"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The outgoing panel is handled before the new one is loaded, because loading clears
            // Pages, NewPages and DiscardPages, which still hold the edits made for the old panel.
            if (e.OldValue is IUDVPagesPanel)
            {
                IUDVPanelReplaceCollection d =
                    (((IUDVPagesPanel) e.OldValue) as IUDVPanel)?.ReplaceCollection;

                // It only becomes visible again in the branch below, so leaving a pages panel for
                // a Core that is null or not a pages panel keeps the control collapsed.
                this.Visibility = Visibility.Collapsed;

                if (d != null)
                {
                    // Each remaining page gets its position as NewId, so the order set with the up
                    // and down buttons becomes the committed order. Example: Pages holds A (OldId
                    // 0), B (OldId 1) and an added C moved to the top, which gives C 0, A 1, B 2.
                    for (int i = 0; i < this.Pages.Count; i++)
                        this.Pages[i].NewId = i;

                    // Only added pages that are still present get appended. A page added and then
                    // removed was taken out of NewPages by BN_Remove_Click, so it is never added.
                    foreach (IUDVPagesPanelReplace t in this.NewPages)
                        d.Add(t);
                    // Removed pages that came from the panel (OldId 0 or more) are marked with
                    // NewId -1. Added pages have OldId -1 and are skipped here.
                    foreach (IUDVPagesPanelReplace t in this.DiscardPages)
                        if (t.OldId >= 0)
                            t.NewId = -1;
                }
            }
            if (e.NewValue is IUDVPagesPanel)
            {
                IUDVPagesPanel s = (IUDVPagesPanel) e.NewValue;
                IUDVPanelReplaceCollection r = ( s).ReplaceCollection;
                IUDVText padding = s.TitleLayout;

                this.Visibility = Visibility.Visible;

                // The flag stays raised across all four assignments, so none of the four handlers
                // writes a partly loaded margin back. The cast to Int32 drops any fraction, so a
                // margin of 2.7 shows as 2.
                if (padding != null)
                {
                    this._padding_loading = true;
                    this.PaddingLeft = (Int32) padding.Margin.Left;
                    this.PaddingRight = (Int32) padding.Margin.Right;
                    this.PaddingTop = (Int32) padding.Margin.Top;
                    this.PaddingBottom = (Int32) padding.Margin.Bottom;
                    this._padding_loading = false;
                }

                // Tab maps to IsTitleCustomStyle and Button to IsTitleButtonStyle; any other
                // TitleStyle leaves both false.
                this._titlestyle_loading = true;
                this.IsTitleCustomStyle = s.TitleStyle == UDVPagesTitleStyle.Tab;
                this.IsTitleButtonStyle = s.TitleStyle == UDVPagesTitleStyle.Button;
                this._titlestyle_loading = false;

                // All three lists are cleared even when the panel has no replace collection, so no
                // entries from the previous panel carry over.
                this.Pages.Clear();
                this.NewPages.Clear();
                this.DiscardPages.Clear();
                if (r != null)
                {
                    for (int i = 0; i < r.Count; i++)
                    {
                        // Entries that are not IUDVPagesPanelReplace are skipped, so Pages can
                        // hold fewer entries than r.Count.
                        IUDVPagesPanelReplace it = r[i] as IUDVPagesPanelReplace;
                        if (it != null)
                            this.Pages.Add(it);
                    }
                }
            }

            // Runs on every Core change, including when the new value is not a pages panel, so the
            // up and down buttons reflect the current Pages count.
            this.UpdateButtonEnabled();
        }

        /// <summary>
        /// 设置界面的被全局效果影响之后的核
        /// </summary>
        public static readonly DependencyProperty FullCoreProperty = DependencyProperty.Register
            (
                "FullCore", typeof(IUDVObject), typeof(UDVPagesSetting),
                new PropertyMetadata(null, OnPropertyChanged_FullCore)
            );

        /// <summary>
        /// 设置界面的被全局效果影响之后的核
        /// </summary>
        public IUDVObject FullCore
        {
            get
            {
                return (IUDVObject) this.GetValue(FullCoreProperty);
            }
            set
            {
                this.SetValue(FullCoreProperty, value);
            }
        }

        private static void OnPropertyChanged_FullCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnFullCoreChanged(e);
        }

        /// <summary>
        /// 当<see cref="FullCore"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFullCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 设置界面的可用页面
        /// </summary>
        public static readonly DependencyProperty PagesProperty = DependencyProperty.Register
            (
                "Pages", typeof(IList<IUDVPagesPanelReplace>), typeof(UDVPagesSetting),
                new PropertyMetadata(new List<IUDVPagesPanelReplace>(), OnPropertyChanged_Pages)
            );

        /// <summary>
        /// 设置界面的可用页面
        /// </summary>
        public IList<IUDVPagesPanelReplace> Pages
        {
            get
            {
                return (IList<IUDVPagesPanelReplace>) this.GetValue(PagesProperty);
            }
            set
            {
                this.SetValue(PagesProperty, value);
            }
        }

        private static void OnPropertyChanged_Pages(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnPagesChanged(e);
        }

        /// <summary>
        /// 当<see cref="Pages"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPagesChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 设置界面的适合放置页面
        /// </summary>
        public static readonly DependencyProperty NewPagesProperty = DependencyProperty.Register
            (
                "NewPages", typeof(IList<IUDVPagesPanelReplace>), typeof(UDVPagesSetting),
                new PropertyMetadata(new List<IUDVPagesPanelReplace>(), OnPropertyChanged_NewPages)
            );

        /// <summary>
        /// 设置界面的适合放置页面
        /// </summary>
        public IList<IUDVPagesPanelReplace> NewPages
        {
            get
            {
                return (IList<IUDVPagesPanelReplace>) this.GetValue(NewPagesProperty);
            }
            set
            {
                this.SetValue(NewPagesProperty, value);
            }
        }

        private static void OnPropertyChanged_NewPages(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnNewPagesChanged(e);
        }

        /// <summary>
        /// 当<see cref="NewPages"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNewPagesChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 设置界面的废弃页面
        /// </summary>
        public static readonly DependencyProperty DiscardPagesProperty = DependencyProperty.Register
            (
                "DiscardPages", typeof(IList<IUDVPagesPanelReplace>), typeof(UDVPagesSetting),
                new PropertyMetadata(new List<IUDVPagesPanelReplace>(), OnPropertyChanged_DiscardPages)
            );

        /// <summary>
        /// 设置界面的废弃页面
        /// </summary>
        public IList<IUDVPagesPanelReplace> DiscardPages
        {
            get
            {
                return (IList<IUDVPagesPanelReplace>) this.GetValue(DiscardPagesProperty);
            }
            set
            {
                this.SetValue(DiscardPagesProperty, value);
            }
        }

        private static void OnPropertyChanged_DiscardPages(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnDiscardPagesChanged(e);
        }

        /// <summary>
        /// 当<see cref="DiscardPages"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDiscardPagesChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（左边）
        /// </summary>
        public static readonly DependencyProperty PaddingLeftProperty = DependencyProperty.Register
            (
                "PaddingLeft", typeof(Int32), typeof(UDVPagesSetting),
                new PropertyMetadata(0, OnPropertyChanged_PaddingLeft)
            );

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（左边）
        /// </summary>
        public Int32 PaddingLeft
        {
            get
            {
                return (Int32) this.GetValue(PaddingLeftProperty);
            }
            set
            {
                this.SetValue(PaddingLeftProperty, value);
            }
        }

        private static void OnPropertyChanged_PaddingLeft(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnPaddingLeftChanged(e);
        }

        /// <summary>
        /// 当<see cref="PaddingLeft"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingLeftChanged(DependencyPropertyChangedEventArgs e)
        {
            // Skipped while OnCoreChanged is loading. Otherwise a whole new Thickness is built
            // that takes the left side from PaddingLeft and keeps the other three sides of the
            // current margin. Nothing happens when Core is not a pages panel or has no
            // TitleLayout.
            if (this._padding_loading)
                return;
            IUDVText padding = (this.Core as IUDVPagesPanel)?.TitleLayout;
            if (padding == null) return;
            padding.Margin = new Thickness(this.PaddingLeft,
                padding.Margin.Top,
                padding.Margin.Right,
                padding.Margin.Bottom);
        }

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（右边）
        /// </summary>
        public static readonly DependencyProperty PaddingRightProperty = DependencyProperty.Register
            (
                "PaddingRight", typeof(Int32), typeof(UDVPagesSetting),
                new PropertyMetadata(0, OnPropertyChanged_PaddingRight)
            );

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（右边）
        /// </summary>
        public Int32 PaddingRight
        {
            get
            {
                return (Int32) this.GetValue(PaddingRightProperty);
            }
            set
            {
                this.SetValue(PaddingRightProperty, value);
            }
        }

        private static void OnPropertyChanged_PaddingRight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnPaddingRightChanged(e);
        }

        /// <summary>
        /// 当<see cref="PaddingRight"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingRightChanged(DependencyPropertyChangedEventArgs e)
        {
            // Works like the left-side handler, but only the right side takes the new value.
            if (this._padding_loading)
                return;
            IUDVText padding = (this.Core as IUDVPagesPanel)?.TitleLayout;
            if (padding == null) return;
            padding.Margin = new Thickness(padding.Margin.Left,
                padding.Margin.Top,
                this.PaddingRight,
                padding.Margin.Bottom);
        }

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（上边）
        /// </summary>
        public static readonly DependencyProperty PaddingTopProperty = DependencyProperty.Register
            (
                "PaddingTop", typeof(Int32), typeof(UDVPagesSetting),
                new PropertyMetadata(0, OnPropertyChanged_PaddingTop)
            );

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（上边）
        /// </summary>
        public Int32 PaddingTop
        {
            get
            {
                return (Int32) this.GetValue(PaddingTopProperty);
            }
            set
            {
                this.SetValue(PaddingTopProperty, value);
            }
        }

        private static void OnPropertyChanged_PaddingTop(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnPaddingTopChanged(e);
        }

        /// <summary>
        /// 当<see cref="PaddingTop"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingTopChanged(DependencyPropertyChangedEventArgs e)
        {
            // Works like the left-side handler, but only the top side takes the new value.
            if (this._padding_loading)
                return;
            IUDVText padding = (this.Core as IUDVPagesPanel)?.TitleLayout;
            if (padding == null) return;
            padding.Margin = new Thickness(padding.Margin.Left,
                this.PaddingTop,
                padding.Margin.Right,
                padding.Margin.Bottom);
        }

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（下边）
        /// </summary>
        public static readonly DependencyProperty PaddingBottomProperty = DependencyProperty.Register
            (
                "PaddingBottom", typeof(Int32), typeof(UDVPagesSetting),
                new PropertyMetadata(0, OnPropertyChanged_PaddingBottom)
            );

        /// <summary>
        /// 设置界面的标题的内容部分的内边距（下边）
        /// </summary>
        public Int32 PaddingBottom
        {
            get
            {
                return (Int32) this.GetValue(PaddingBottomProperty);
            }
            set
            {
                this.SetValue(PaddingBottomProperty, value);
            }
        }

        private static void OnPropertyChanged_PaddingBottom(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnPaddingBottomChanged(e);
        }

        /// <summary>
        /// 当<see cref="PaddingBottom"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingBottomChanged(DependencyPropertyChangedEventArgs e)
        {
            // Works like the left-side handler, but only the bottom side takes the new value.
            if (this._padding_loading)
                return;
            IUDVText padding = (this.Core as IUDVPagesPanel)?.TitleLayout;
            if (padding == null) return;
            padding.Margin = new Thickness(padding.Margin.Left,
                padding.Margin.Top,
                padding.Margin.Right,
                this.PaddingBottom);
        }

        /// <summary>
        /// 此界面切换样式的标选项卡头的换页选项卡头为自定义样式
        /// </summary>
        public static readonly DependencyProperty IsTitleCustomStyleProperty = DependencyProperty.Register
            (
                "IsTitleCustomStyle", typeof(Boolean), typeof(UDVPagesSetting),
                new PropertyMetadata(false, OnPropertyChanged_IsTitleCustomStyle)
            );

        /// <summary>
        /// 此界面切换样式的标选项卡头的换页选项卡头为自定义样式
        /// </summary>
        public Boolean IsTitleCustomStyle
        {
            get
            {
                return (Boolean) this.GetValue(IsTitleCustomStyleProperty);
            }
            set
            {
                this.SetValue(IsTitleCustomStyleProperty, value);
            }
        }

        private static void OnPropertyChanged_IsTitleCustomStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnIsTitleCustomStyleChanged(e);
        }

        /// <summary>
        /// 当<see cref="IsTitleCustomStyle"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsTitleCustomStyleChanged(DependencyPropertyChangedEventArgs e)
        {
            // Returning while OnCoreChanged loads the flags stops that load from writing the style
            // back to the panel.
            if (this._titlestyle_loading)
                return;
            // Only a change to true is written. Clearing the flag leaves TitleStyle as it is until
            // IsTitleButtonStyle becomes true.
            if (!this.IsTitleCustomStyle)
                return;
            IUDVPagesPanel core = this.Core as IUDVPagesPanel;
            if (core == null) return;
            core.TitleStyle = UDVPagesTitleStyle.Tab;
        }

        /// <summary>
        /// 此界面切换样式的标选项卡头的换页选项卡头为按钮样式
        /// </summary>
        public static readonly DependencyProperty IsTitleButtonStyleProperty = DependencyProperty.Register
            (
                "IsTitleButtonStyle", typeof(Boolean), typeof(UDVPagesSetting),
                new PropertyMetadata(false, OnPropertyChanged_IsTitleButtonStyle)
            );

        /// <summary>
        /// 此界面切换样式的标选项卡头的换页选项卡头为按钮样式
        /// </summary>
        public Boolean IsTitleButtonStyle
        {
            get
            {
                return (Boolean) this.GetValue(IsTitleButtonStyleProperty);
            }
            set
            {
                this.SetValue(IsTitleButtonStyleProperty, value);
            }
        }

        private static void OnPropertyChanged_IsTitleButtonStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPagesSetting)
                ((UDVPagesSetting) d).OnIsTitleButtonStyleChanged(e);
        }

        /// <summary>
        /// 当<see cref="IsTitleButtonStyle"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsTitleButtonStyleChanged(DependencyPropertyChangedEventArgs e)
        {
            // Returning here stops the load in OnCoreChanged from writing back, as in the
            // custom-style handler.
            if (this._titlestyle_loading)
                return;
            // Only a change to true sets Button; clearing the flag leaves TitleStyle unchanged.
            if (!this.IsTitleButtonStyle)
                return;
            IUDVPagesPanel core = this.Core as IUDVPagesPanel;
            if (core == null) return;
            core.TitleStyle = UDVPagesTitleStyle.Button;
        }

        /// <summary>
        /// 刷新各个按钮的可用状态
        /// </summary>
		protected void UpdateButtonEnabled()
        {
            // Add is always enabled; Remove needs a selected item.
            this.BN_Add.IsEnabled = true;
            this.BN_Remove.IsEnabled = this.UI_DataGrid.SelectedItem != null;
            // Up needs the selection's Y0 row to be below the first row, and Down needs a row
            // after its Y1 row. Example with 3 pages: a selection ending at row 1 gives 2 < 3,
            // which enables Down; one ending at row 2 gives 3 < 3, which disables it.
            this.BN_Up.IsEnabled = this.UI_DataGrid.SelectedRect.Y0 > 0;
            this.BN_Down.IsEnabled = this.UI_DataGrid.SelectedRect.Y1 + 1 < this.Pages.Count();
        }

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            // A new page gets OldId -1, which marks it as not yet in the panel, and NewId equal to
            // its index at the end of Pages. With 3 pages its NewId is 3 and both titles become
            // "标题 3".
            UDVPagesPanelReplace d = new UDVPagesPanelReplace(new UDVPanel());
            d.OldId = -1;
            d.NewId = this.Pages.Count();
            d.OldTitle = $"标题 {(d.NewId)}";
            d.NewTitle = d.OldTitle;
            this.Pages.Add(d);
            // Also listed in NewPages, so OnCoreChanged appends it to the replace collection when
            // Core next changes.
            this.NewPages.Add(d);
            this.UpdateButtonEnabled();
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (this.UI_DataGrid.SelectedItem == null)
                return;
            // Each selected item leaves Pages and goes to DiscardPages. An item added in this
            // session is also dropped from NewPages, so the commit does not append it, and its
            // OldId of -1 keeps it from being marked with NewId -1.
            foreach (IUDVPagesPanelReplace item in UI_DataGrid.SelectedItems)
            {
                this.Pages.Remove(item);
                this.DiscardPages.Add(item);
                if (this.NewPages.Contains(item))
                    this.NewPages.Remove(item);
            }
            // Clears the grid selection, since the selected rows have been removed.
            this.UI_DataGrid.Select(-1, -1);
        }

        private void BN_Up_Click(object sender, RoutedEventArgs e)
        {
            if (this.UI_DataGrid.SelectedItem == null)
                return;
            // The selected items are reinserted in the order SelectedItems gives them, starting
            // one row above the first one. Example: Pages A, B, C, D with B and C selected gives
            // c0 = 1; removing leaves A, D, and inserting at 0 and 1 gives B, C, A, D.
            List<IUDVPagesPanelReplace> its =
                UI_DataGrid.SelectedItems.Cast<IUDVPagesPanelReplace>().ToList();
            if (its.Count() == 0) return;
            Int32 c0 = this.Pages.IndexOf(its[0]);
            // Stops when the first selected item is already at the top or is not in Pages.
            if (c0 <= 0) return;
            IntRect rect = this.UI_DataGrid.SelectedRect;
            foreach (IUDVPagesPanelReplace item in its)
                this.Pages.Remove(item);
            c0 -= 1;
            // The saved selection rectangle is moved up by one through Y and reselected from (X0,
            // Y0) to (X1, Y1), so the moved rows stay selected.
            rect.Y -= 1;
            foreach (IUDVPagesPanelReplace item in its)
                this.Pages.Insert(c0++, item);
            this.UI_DataGrid.Select(rect.X0, rect.Y0);
            this.UI_DataGrid.Multi(rect.X1, rect.Y1);
        }

        private void BN_Down_Click(object sender, RoutedEventArgs e)
        {

            if (this.UI_DataGrid.SelectedItem == null)
                return;
            List<IUDVPagesPanelReplace> its =
                UI_DataGrid.SelectedItems.Cast<IUDVPagesPanelReplace>().ToList();
            if (its.Count() == 0) return;
            // Position of the first selected item; the block moves down from here as one run.
            Int32 c0 = this.Pages.IndexOf(its[0]);
            IntRect rect = this.UI_DataGrid.SelectedRect;
            if (c0 < 0)
                return;
            // Stops when the block already reaches the end. Example: with 4 pages and two items
            // starting at index 2, 2 + 2 is not below 4.
            if (c0 + its.Count() >= Pages.Count())
                return;
            foreach (IUDVPagesPanelReplace item in its)
                this.Pages.Remove(item);
            // Example: Pages A, B, C, D with B and C selected gives c0 = 1. Removing leaves A, D,
            // c0 becomes 2, and the inserts give A, D, B, C.
            c0 += 1;
            rect.Y += 1;
            foreach (IUDVPagesPanelReplace item in its)
                this.Pages.Insert(c0++, item);
            this.UI_DataGrid.Select(rect.X0, rect.Y0);
            this.UI_DataGrid.Multi(rect.X1, rect.Y1);
        }

        /// <summary>
        /// Recomputes the button states whenever the grid selection changes.
        /// </summary>
        private void UI_DataGrid_SelectionChanged(object sender, MDataGridSelectionChangedEventArgs e)
        {
            this.UpdateButtonEnabled();
        }
    }
}
