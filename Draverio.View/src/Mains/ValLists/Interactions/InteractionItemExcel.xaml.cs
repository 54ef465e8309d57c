/*
 * Shows the interaction items of an Interaction as a filtered grid and jumps to where a selected
 * item is defined. Setting Core drops the subscription to the old Interaction's PropertyChanged
 * and subscribes to the new one. Core, Filter and any later "Items" change all end in UpdateList,
 * which replaces List with a fresh filtered view. A left double-click calls NavigateSelection,
 * which tries the Modbus and SDO Modbus views before falling back to the ladder, STL or FBD
 * editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Windows;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UI;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Core;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;
using Draverio.Extensions;

using AV = Draverio.View.Mains.ValLists.ValElems;

namespace Draverio.View.Mains.ValLists.Interactions {
    /// <summary>
    /// InteractionItemExcel.xaml 的互動邏輯
    /// </summary>
    public partial class InteractionItemExcel : System.Windows.Controls.UserControl {

        /// <summary>
        /// Filter choices: one match-all entry first, then one entry per base type in
        /// ValBaseType.ListFilter, in that order.
        /// </summary>
        static IList _FilterList = (new object[] {
            new AV.ValElemAllFilter()
        }).Concat(ValBaseType.ListFilter.Select(b => new AV.ValElemBaseFilter(b))).ToList();

        public InteractionItemExcel() {
            this.InitializeComponent();
        }

        #region 依賴屬性

        public Interaction Core {
            get { return (Interaction)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                nameof(Core),
                typeof(Interaction),
                typeof(InteractionItemExcel),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is InteractionItemExcel)
                ((InteractionItemExcel)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Unsubscribing from the old Interaction before subscribing to the new one stops a
        /// replaced Core from still triggering UpdateList. With a null new value nothing is
        /// subscribed, yet the list is still rebuilt.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            if (e.OldValue is Interaction) ((Interaction)e.OldValue).PropertyChanged -= OnCorePropertyChanged;
            if (e.NewValue is Interaction) ((Interaction)e.NewValue).PropertyChanged += OnCorePropertyChanged;
            UpdateList();
        }

        public object Filter {
            get { return GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register(
                nameof(Filter),
                typeof(object),
                typeof(InteractionItemExcel),
                new PropertyMetadata(null, OnPropertyChanged_Filter));
        static void OnPropertyChanged_Filter(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is InteractionItemExcel)
                ((InteractionItemExcel)d).OnFilterChanged(e);
        }
        protected virtual void OnFilterChanged(DependencyPropertyChangedEventArgs e) {
            UpdateList();
        }

        public IList<IInteractionItem> List {
            get { return (IList<IInteractionItem>)GetValue(ListProperty); }
            set { SetValue(ListProperty, value); }
        }
        /// <summary>
        /// The default value is one List instance created with the metadata, so every control
        /// shares it until its first UpdateList assigns its own view.
        /// </summary>
        public static readonly DependencyProperty ListProperty =
            DependencyProperty.Register(
                nameof(List),
                typeof(IList<IInteractionItem>),
                typeof(InteractionItemExcel),
                new PropertyMetadata(new List<IInteractionItem>(), OnPropertyChanged_List));
        static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is InteractionItemExcel)
                ((InteractionItemExcel)d).OnListChanged(e);
        }
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Builds a new InteractionFilterList from the current Core and Filter and wraps it in a
        /// QListFace. Assigning a new object each time changes the value of List, so bindings
        /// re-read it.
        /// </summary>
        public void UpdateList() {
            QListFace<IInteractionItem> list = new QListFace<IInteractionItem>(new InteractionFilterList(Core, this.Filter));
            List = list;
        }

        #endregion

        /// <summary>
        /// Resolves the selected row's LadVal and opens the view that owns it. The checks run in a
        /// fixed order: Modbus system, then SDO Modbus system, then the program unit, and the first
        /// match returns. No selection, or a selection that is not an InteractionItem, does
        /// nothing.
        /// </summary>
        public void NavigateSelection() {
            InteractionItem current = UI_DataGrid.SelectedItem as InteractionItem;
            if (current == null) {
                return;
            }

            LadVal ladVal = current.LadVal;

            // Modbus 模擬器
            // 因爲 STO、BFM 等都是 Modbus 外設，所以它可能是 STO、BFM 可能是 Modbus 模擬的 

            IModbusSystem modbesSys;
            IModbusItem modbusItem;
            // Both the system and the item inside it must be found; a system with no matching item
            // falls through to the next check.
            if ((modbesSys = InteractionItem.GetModbusSystem(ladVal)) != null) {
                if ((modbusItem = InteractionItem.GetItemInModbusSystem(ladVal, modbesSys)) != null) {
                    // Item_Show opens the system's tab first. The selection and scroll are applied
                    // only if the Modbus view then has an active item, and the parent is selected
                    // before the item is centered.
                    App.MW.MainTab.Item_Show(modbesSys);
                    if (App.MV?.ActivedItem != null) {
                        App.MV.ActivedItem.SelectedItem = modbusItem.Parent;
                        App.MV.ActivedItem.ScrollCenterAndSelect(modbusItem);
                    }
                    return;
                }
            }

            ISDOModbusSystem sdoModbesSys;
            ISDOModbusItem sdoItem;
            if ((sdoModbesSys = InteractionItem.GetSDOModbusSystem(ladVal)) != null) {
                if ((sdoItem = InteractionItem.GetItemInSDOModbusSystem(ladVal, sdoModbesSys)) != null) {
                    App.MW.MainTab.Item_Show(sdoModbesSys);
                    if (App.SDO_MV.ActivedItem != null) {
                        App.SDO_MV.ActivedItem.SelectedItem = sdoItem.Parent;
                        App.SDO_MV.ActivedItem.ScrollCenterAndSelect(sdoItem);
                    }
                    return;
                }
            }

            // 以下是瀏覽梯形圖的

            FbdVal fbdVal = ladVal?.FbdVal;

            // Walks up from the value to its unit, network and ladder. Each step uses ?. so a
            // missing link leaves the rest null rather than throwing.
            LadUnit ladUnit = ladVal?.Parent;
            StlUnit stlUnit = ladUnit?.StlUnit;
            FbdUnit fbdUnit = ladUnit?.FbdUnit;

            LadNet ladNet = ladUnit?.Parent;
            StlNet stlNet = ladNet?.StlNet;
            FbdNet fbdNet = ladNet?.FbdNet;

            Lad lad = ladNet?.Parent;

            string stageHitString = null;
            string stagePlaceString = null;

            // When the value has its own FbdVal, the FBD unit and network are taken from it
            // instead of from the ladder unit.
            if (fbdVal != null) {
                fbdUnit = fbdVal.Parent;
                fbdNet = fbdUnit?.Parent;
            }

            // Without an owning ladder and network there is nowhere to navigate.
            if (lad == null) {
                return;
            }
            if (ladNet == null) {
                return;
            }

            // Each program type needs its own kind of unit and returns if that unit is missing.
            // None and unknown types do nothing.
            switch (ladNet.ProgType) {
                default:
                case Enum_ProgramType.None:
                    break;
                case Enum_ProgramType.Ladder:
                    if (ladUnit == null) return;
                    // The hit text names the unit type, and the place text gives the ladder name,
                    // network ID and X/Y. When the network has a comment, the longer format that
                    // includes the comment replaces it.
                    stageHitString = String.Format(Draverio.Common.Properties.Resources.Format_FindHit_0LadUnit, ladUnit.Type.Name);
                    stagePlaceString = String.Format(Draverio.Common.Properties.Resources.Format_FindPlace_0Lad_1NetId_2X_3Y, lad.Name, ladNet.ID, ladUnit.X, ladUnit.Y);
                    if (!String.IsNullOrEmpty(ladNet.Comment))
                        stagePlaceString = String.Format(Draverio.Common.Properties.Resources.Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment, lad.Name, ladNet.ID, ladUnit.X, ladUnit.Y, ladNet.Comment);
                    App.MW.MainTab.Item_Show(lad);
                    // Item_Show may leave a different ladder active, so the spot is placed only
                    // when the active ladder view shows this ladder.
                    if (lad == App.LV?.ActivedItem?.Lad) {
                        App.LV?.ActivedItem?.ScrollCenterAndSpot(ladNet, ladUnit.X, ladUnit.Y, Enum_LadSpotBoardCore.Find, stageHitString, stagePlaceString);
                        App.LV?.ActivedItem?.SetSpotLad(lad);
                    }
                    break;
                case Enum_ProgramType.Stl:
                    if (stlUnit == null) return;
                    stageHitString = String.Format(Draverio.Common.Properties.Resources.Format_FindHit_0StlUnit, stlUnit.Type.Name);
                    // STL units are placed at column 0 with the unit ID as the row; unit ID 5 is
                    // reported and spotted at X 0, Y 5.
                    stagePlaceString = String.Format(Draverio.Common.Properties.Resources.Format_FindPlace_0Lad_1NetId_2X_3Y, lad.Name, ladNet.ID, 0, stlUnit.ID);
                    if (!String.IsNullOrEmpty(ladNet.Comment))
                        stagePlaceString = String.Format(Draverio.Common.Properties.Resources.Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment, lad.Name, ladNet.ID, 0, stlUnit.ID, ladNet.Comment);
                    App.MW.MainTab.Item_Show(lad);
                    if (lad == App.LV?.ActivedItem?.Lad) {
                        App.LV?.ActivedItem?.ScrollCenterAndSpot(ladNet, 0, stlUnit.ID, Enum_LadSpotBoardCore.Find, stageHitString, stagePlaceString);
                        App.LV?.ActivedItem?.SetSpotLad(lad);
                    }
                    break;
                // InLadder and Fbd both spot by the FBD unit's X and Y.
                case Enum_ProgramType.InLadder:
                case Enum_ProgramType.Fbd:
                    if (fbdUnit == null) return;
                    stageHitString = String.Format(Draverio.Common.Properties.Resources.Format_FindHit_0FbdUnit, fbdUnit.Type.Name);
                    stagePlaceString = String.Format(Draverio.Common.Properties.Resources.Format_FindPlace_0Lad_1NetId_2X_3Y, lad.Name, ladNet.ID, fbdUnit.X, fbdUnit.Y);
                    if (!String.IsNullOrEmpty(ladNet.Comment))
                        stagePlaceString = String.Format(Draverio.Common.Properties.Resources.Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment, lad.Name, ladNet.ID, fbdUnit.X, fbdUnit.Y, ladNet.Comment);
                    App.MW.MainTab.Item_Show(lad);
                    if (lad == App.LV?.ActivedItem?.Lad) {
                        App.LV?.ActivedItem?.ScrollCenterAndSpot(ladNet, fbdUnit.X, fbdUnit.Y, Enum_LadSpotBoardCore.Find, stageHitString, stagePlaceString);
                        App.LV?.ActivedItem?.SetSpotLad(lad);
                    }
                    break;
            }
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only an "Items" change rebuilds the list. Dispatcher.Invoke runs UpdateList on this
            // control's thread, whichever thread raised the event, and blocks the raiser until it
            // finishes.
            if (e.PropertyName.Equals("Items"))
                Dispatcher.Invoke(new Action(this.UpdateList));
        }

        protected override void OnMouseDoubleClick(System.Windows.Input.MouseButtonEventArgs e) {
            base.OnMouseDoubleClick(e);
            // Only a left double-click navigates; other buttons get the base handling alone.
            if (e.ChangedButton != System.Windows.Input.MouseButton.Left) {
                return;
            }
            NavigateSelection();
        }

    }
}
