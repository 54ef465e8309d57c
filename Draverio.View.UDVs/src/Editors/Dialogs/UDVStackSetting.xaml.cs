/*
 * Edits a stack panel that is set as Core: the RX_H and RX_V buttons set its orientation, and a
 * data grid reorders its child replace entries. When Core becomes a stack panel, the control shows
 * itself, mirrors the panel's orientation into the buttons and copies the panel's non-null entries
 * into ChildNewPlaces. The up and down buttons move the selected block within that list. When Core
 * changes away from a stack panel, each entry receives its list position as NewId.
 */
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.Maths;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVStackSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVStackSetting : UserControl
    {
        // Data.
        #region Dependency Property : Core
        /// <summary>IUDVObject, The Core.</summary>
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                          name:         nameof(Core),
                          propertyType: typeof(IUDVObject),
                          ownerType:    typeof(UDVStackSetting),
                          typeMetadata: new PropertyMetadata(defaultValue:              null,
                                                             propertyChangedCallback:   OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVStackSetting udvuialarm) udvuialarm.OnCoreChanged(e);
        }
        /// <summary>
        /// The old-value step must run first: it numbers the entries still loaded from the previous
        /// panel before the new-value step clears and refills the list. For example, after C is
        /// moved above B in A,B,C the list reads A,C,B, so A gets NewId 0, C gets 1 and B gets 2.
        /// After leaving a stack panel for anything else, the control stays Hidden.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVStackPanel udvvhp)
            {
                this.Visibility = Visibility.Hidden;
                for (int i = 0; i < ChildNewPlaces.Count(); i++)
                {
                    ChildNewPlaces[i].NewId = i;
                }
            }
            if (e.NewValue is IUDVStackPanel udvhp)
            {
                IUDVPanelReplaceCollection childnewplaces = udvhp.ReplaceCollection;
                this.Visibility = Visibility.Visible;
                // Setting IsChecked raises that button's Checked handler at once, and this flag
                // makes the handler return early, so loading never writes the orientation back to
                // the panel. An orientation that is neither of the two values leaves both buttons
                // as they were.
                _core_loading = true;
                if (udvhp.Orientation == Orientation.Horizontal) RX_H.IsChecked = true;
                else if (udvhp.Orientation == Orientation.Vertical) RX_V.IsChecked = true;
                _core_loading = false;
                // Only non-null entries are copied, and a null ReplaceCollection leaves the list
                // empty.
                ChildNewPlaces.Clear();
                if (childnewplaces != null) for (int i = 0; i < childnewplaces.Count; i++)
                    {
                        IUDVPanelReplace place = childnewplaces[i];
                        if (place != null) ChildNewPlaces.Add(place);
                    }
            }
        }
        #endregion
        #region Dependency Property : FullCore
        /// <summary>IUDVObject, The FullCore.</summary>
        public IUDVObject FullCore
        {
            get { return (IUDVObject)GetValue(FullCoreProperty); }
            set { SetValue(FullCoreProperty, value); }
        }

        public static readonly DependencyProperty FullCoreProperty =
            DependencyProperty.Register(
                          name:         nameof(FullCore),
                          propertyType: typeof(IUDVObject),
                          ownerType:    typeof(UDVStackSetting),
                          typeMetadata: new PropertyMetadata(defaultValue:              null,
                                                             propertyChangedCallback:   OnPropertyChanged_FullCore));

        private static void OnPropertyChanged_FullCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVStackSetting udvuialarm) udvuialarm.OnFullCoreChanged(e);
        }
        protected virtual void OnFullCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        
        }
        #endregion
        #region Dependency Property : ChildNewPlaces
        /// <summary>The ChildNewPlaces.</summary>
        public IList<IUDVPanelReplace> ChildNewPlaces
        {
            get { return (IList<IUDVPanelReplace>)GetValue(ChildNewPlacesProperty); }
            set { SetValue(ChildNewPlacesProperty, value); }
        }
        public static readonly DependencyProperty ChildNewPlacesProperty =
            DependencyProperty.Register(
                          name:         nameof(ChildNewPlaces),
                          propertyType: typeof(IList<IUDVPanelReplace>),
                          ownerType:    typeof(UDVStackSetting),
                          typeMetadata: new PropertyMetadata(defaultValue:              new List<IUDVPanelReplace>(),
                                                             propertyChangedCallback:   OnPropertyChanged_ChildNewPlaces));

        private static void OnPropertyChanged_ChildNewPlaces(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVStackSetting udvuialarm) udvuialarm.OnChildNewPlacesChanged(e);
        }
        protected virtual void OnChildNewPlacesChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// 构造函数。
        /// </summary>
        public UDVStackSetting()
        {
            InitializeComponent();

            // Each control gets its own ObservableCollection, which raises change notifications
            // for the Add, Remove, Clear and Insert calls made on it.
            ChildNewPlaces = new System.Collections.ObjectModel.ObservableCollection<IUDVPanelReplace>();
        }
        // Func.
        /// <summary>
        /// 在初始化状态——为了避免在初始化中内容变化，响应，引起bug。
        /// </summary>
        private bool _core_loading;
        /// <summary>
        /// 水平值被点击。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RX_H_Checked(object sender, RoutedEventArgs e)
        {
            if (_core_loading) return;
            // When Core is not a stack panel nothing is written, and the buttons only change their
            // own state.
            if (!(Core is IUDVStackPanel udvsp)) return;
            udvsp.Orientation = Orientation.Horizontal;
        }
        /// <summary>
        /// 垂直值被点击。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RX_V_Checked(object sender, RoutedEventArgs e)
        {
            if (_core_loading) return;
            if (!(Core is IUDVStackPanel udvsp)) return;
            udvsp.Orientation = Orientation.Vertical;
        }
        /// <summary>
        /// 全部上移。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Up_Click(object sender, RoutedEventArgs e)
        {
            if (UI_DataGrid.SelectedItem == null) return;
            List<IUDVPanelReplace> list = UI_DataGrid.SelectedItems.Cast<IUDVPanelReplace>().ToList();
            if (list.Count() == 0) return;
            // The first selected item's position is taken as the start of the block; when it is at
            // the top (index 0) or not in the list, nothing moves.
            int index = ChildNewPlaces.IndexOf(list[0]);
            if (index <= 0) return;
            IntRect r = UI_DataGrid.SelectedRect;
            // Removing every selected item and reinserting them one after another from one row
            // higher keeps their order. For example, with C,D selected in A,B,C,D, index is 2,
            // removal leaves A,B, and inserting at 1 and 2 gives A,C,D,B. Selected items that were
            // not adjacent end up adjacent.
            foreach (IUDVPanelReplace udvpr in list) ChildNewPlaces.Remove(udvpr);
            index--;
            // The saved selection rectangle moves one row along with the items and is then
            // reselected from X0,Y0 to X1,Y1 through Select and Multi.
            r.Y--;
            foreach (IUDVPanelReplace udvpr in list) ChildNewPlaces.Insert(index++, udvpr);
            UI_DataGrid.Select(r.X0, r.Y0);
            UI_DataGrid.Multi(r.X1, r.Y1);
        }
        /// <summary>
        /// 全部下移。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Down_Click(object sender, RoutedEventArgs e)
        {
            if (UI_DataGrid.SelectedItem == null) return;
            List<IUDVPanelReplace> list = UI_DataGrid.SelectedItems.Cast<IUDVPanelReplace>().ToList();
            if (list.Count() == 0) return;
            int index = ChildNewPlaces.IndexOf(list[0]);
            IntRect r = UI_DataGrid.SelectedRect;
            if (index < 0) return;
            // Stops when the block already reaches the bottom: with C,D selected in A,B,C,D, 2 + 2
            // is not below 4.
            if (index + list.Count() >= ChildNewPlaces.Count()) return;
            foreach (IUDVPanelReplace udvpr in list) ChildNewPlaces.Remove(udvpr);
            // Reinsertion starts one row below the old start: with B,C selected, removal leaves
            // A,D, inserting at 2 and 3 gives A,D,B,C, and the rectangle moves down one row to
            // match.
            index++;
            r.Y++;
            foreach (IUDVPanelReplace udvpr in list) ChildNewPlaces.Insert(index++, udvpr);
            UI_DataGrid.Select(r.X0, r.Y0);
            UI_DataGrid.Multi(r.X1, r.Y1);
        }
    }
}
