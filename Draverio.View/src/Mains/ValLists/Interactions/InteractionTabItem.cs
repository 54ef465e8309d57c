/*
 * Describes one tab of an InteractionWindow: its kind, its localized caption and which content
 * control belongs to it. NavigateTo in the occupancy grid finds the list tab by its E value.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Common.Programs.Values;
using Draverio.Extensions;

namespace Draverio.View.Mains.ValLists.Interactions {
    public class InteractionTabItem : IMVirtualTabItem {

        InteractionWindow parent;
        Enum_InteractionTabItem e;

        public InteractionTabItem(InteractionWindow _parent, Enum_InteractionTabItem _e) {
            this.parent = _parent;
            this.e = _e;
        }

        /// <summary>
        /// Unknown kinds fall back to object.ToString, which gives the type name.
        /// </summary>
        public override string ToString() {
            switch (E) {
                case Enum_InteractionTabItem.List: return Draverio.Common.Properties.Resources.InteractionTabItem_List;
                case Enum_InteractionTabItem.Occupied: return Draverio.Common.Properties.Resources.InteractionTabItem_Occupied;
                default: return base.ToString();
            }
        }

        public InteractionWindow Parent {
            get { return parent; }
        }
        public Enum_InteractionTabItem E { get { return e; } }
        /// <summary>
        /// Matches a tab to its content. List accepts an InteractionItemExcel, Occupied accepts an
        /// InteractionOccupiedExcel, and any other kind accepts nothing.
        /// </summary>
        public bool Assert(UIElement ue) {
            switch (E) {
                case Enum_InteractionTabItem.List:
                    return ue is InteractionItemExcel;
                case Enum_InteractionTabItem.Occupied:
                    return ue is InteractionOccupiedExcel;
                default:
                    return false;
            }
        }
    }
}
