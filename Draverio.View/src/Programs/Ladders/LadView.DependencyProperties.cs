/*
 * Declares the dependency properties of a WPF ladder-program view and sends monitor change notices
 * to the on-screen cell that shows the changed element. NoticeChange picks a path by what it is
 * given. While a GXW3 project is loaded, it forwards the notice to every GXW3 viewer showing the
 * same Lad. ST elements refresh their own parent. Strings decode and then pass on their value.
 * Ladder, STL and FBD values are mapped through LadScanner to a cell in the UI_In grid, and that
 * cell's LadViewItem is updated. Small nested classes hold the state for resizing table columns
 * and the entries of selection lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Smart7;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.Ladders.SpotBoards;
using Draverio.View.Programs.Ladders.Values;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.STs;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadView.xaml の相互作用ロジック
    /// </summary>
    public partial class LadView : UserControl,ILadView,IMonitorViewport
    {
        /// <summary>
        /// The program shown by this view, with a default of null; OnPropertyChanged_Lad runs
        /// whenever the value changes. NoticeChange compares against this value by reference to
        /// pick the GXW3 viewers to notify.
        /// </summary>
        public static readonly DependencyProperty LadProperty = DependencyProperty.Register("Lad", typeof(ILad), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_Lad));

        /// <summary>
        /// NoticeChange reads this scanner through GetLadItem, GetX and GetY to turn a value or
        /// scan item into the column and row of UI_In. It must be set before change notices arrive,
        /// or the lookup throws and the notice is silently dropped.
        /// </summary>
        public static readonly DependencyProperty LadScannerProperty = DependencyProperty.Register("LadScanner", typeof(LadScanner), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_LadScanner));
        public static readonly DependencyProperty LadOutScannerProperty = DependencyProperty.Register("LadOutScanner", typeof(LadScanner), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_LadOutScanner));
        public static readonly DependencyProperty SfcUnitProperty = DependencyProperty.Register("SfcUnit", typeof(ISfcUnit), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_SfcUnit));
        public static readonly DependencyProperty S7LadProperty = DependencyProperty.Register("S7Lad", typeof(IS7LadCore), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_S7Lad));
        /// <summary>
        /// Mouse and key status start as Free, and their data objects start as null; each change
        /// goes to its own callback.
        /// </summary>
        public static readonly DependencyProperty MouseStatusProperty = DependencyProperty.Register("MouseStatus", typeof(Enum_LadViewMouseStatus), typeof(LadView), new PropertyMetadata(Enum_LadViewMouseStatus.Free, OnPropertyChanged_MouseStatus));
        public static readonly DependencyProperty MouseDataProperty = DependencyProperty.Register("MouseData", typeof(object), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_MouseData));
        public static readonly DependencyProperty KeyStatusProperty = DependencyProperty.Register("KeyStatus", typeof(Enum_LadViewKeyStatus), typeof(LadView), new PropertyMetadata(Enum_LadViewKeyStatus.Free, OnPropertyChanged_KeyStatus));
        public static readonly DependencyProperty KeyDataProperty = DependencyProperty.Register("KeyData", typeof(object), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_KeyData));

        /// <summary>
        /// The open/closed flags for the view's popups and boxes all default to false, and each
        /// change is handled by its matching OnPropertyChanged_ callback.
        /// </summary>
        public static readonly DependencyProperty IsSelectorOpenedProperty = DependencyProperty.Register("IsSelectorOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsSelectorOpened));
        public static readonly DependencyProperty IsLineOpenedProperty = DependencyProperty.Register("IsLineOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsLineOpened));
        public static readonly DependencyProperty IsValBoxOpenedProperty = DependencyProperty.Register("IsValBoxOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsValBoxOpened));
        public static readonly DependencyProperty IsTitleBoxOpenedProperty = DependencyProperty.Register("IsTitleBoxOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsTitleBoxOpened));
        public static readonly DependencyProperty IsTableBoxOpenedProperty = DependencyProperty.Register("IsTableBoxOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsTableBoxOpened));
        public static readonly DependencyProperty IsCommentOpenedProperty = DependencyProperty.Register("IsCommentOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsCommentOpened));
        public static readonly DependencyProperty IsBoolOpenedProperty = DependencyProperty.Register("IsBoolOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsBoolOpened));
        public static readonly DependencyProperty IsSpotOpenedProperty = DependencyProperty.Register("IsSpotOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsSpotOpened));
        public static readonly DependencyProperty IsNetSelectorOpenedProperty = DependencyProperty.Register("IsNetSelectorOpened", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsNetSelectorOpened));
        public static readonly DependencyProperty IsSoftDisabledProperty = DependencyProperty.Register("IsSoftDisabled", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsSoftDisabled));
        public static readonly DependencyProperty SpotBoardCoreProperty = DependencyProperty.Register("SpotBoardCore", typeof(LadSpotBoardCore), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_SpotBoardCore));
        public static readonly DependencyProperty IsInsertModeProperty = DependencyProperty.Register("IsInsertMode", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsInsertMode));
        public static readonly DependencyProperty LadDifferenceProperty = DependencyProperty.Register("LadDifference", typeof(ILadDifference), typeof(LadView), new PropertyMetadata(null, OnPropertyChanged_LadDifference));
        /// <summary>
        /// The default is one empty array, and every LadView shares it because WPF keeps a single
        /// default value per registration. A caller that wants a list it can grow must set its own.
        /// </summary>
        public static readonly DependencyProperty CallSourceListProperty = DependencyProperty.Register("CallSourceList", typeof(IList<LadCallSource>), typeof(LadView), new PropertyMetadata(new LadCallSource[] { }, OnPropertyChanged_CallSourceList));
        public static readonly DependencyProperty CallSourceProperty = DependencyProperty.Register("CallSource", typeof(LadCallSource), typeof(LadView), new PropertyMetadata(default(LadCallSource), OnPropertyChanged_CallSource));
        public static readonly DependencyProperty IsFloatingProperty = DependencyProperty.Register("IsFloating", typeof(bool), typeof(LadView), new PropertyMetadata(false, OnPropertyChanged_IsFloating));

        /// <summary>
        /// Explicit implementation of ILadView, so code that only holds the interface can reach
        /// this control's UI dispatcher.
        /// </summary>
        Dispatcher ILadView.Dispatcher => this.Dispatcher;

        /// <summary>
        /// Redraws the cell or sub-viewer for a monitored element whose value changed. Type checks
        /// are tried in a fixed order, and the first one that matches returns. Any exception is
        /// swallowed, so a missing scanner or cell only means no redraw.
        /// </summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            try
            {
                // When a GXW3 project is loaded, the notice goes to those viewers instead of to
                // this grid.
                if (App.MC?.GXW3Pro != null)
                {
                    App.GXW3LV.ForEach((_gx3v) =>
                    {
                        // Interface operands compare by reference, so only viewers bound to this
                        // exact Lad instance get the notice.
                        if (_gx3v.Core?.Lad != this.Lad) return;
                        _gx3v.NoticeChange(vs);
                    });
                    // This return skips the local handling below, so the view itself does not
                    // redraw in GXW3 mode.
                    return;
                }
                if (vs is StMonitorViewportElement)
                {
                    StMonitorViewportElement sts = (StMonitorViewportElement)vs;
                    // Invoke runs Update synchronously on the parent's own dispatcher, which may
                    // differ from this view's.
                    sts.Parent?.Dispatcher?.Invoke(sts.Parent.Update);
                    return;
                }
                if (vs is LadViewString)
                {
                    LadViewString lvs = (LadViewString)vs;
                    // The string is decoded on the UI thread first. Its value, if any, is then
                    // passed back through NoticeChange, so the value's cell is refreshed too.
                    this.Dispatcher.Invoke(() => lvs.DecodeString());
                    if(lvs.Val!=null) NoticeChange(lvs.Val);
                    return;
                }
                if (vs is ILadVal)
                {
                    ILadVal val = (ILadVal)vs;
                    ILadUnit unit = val?.Parent;
                    ILadNet net = unit?.Parent;
                    ILad lad = net?.Parent;
                    if (val != null)
                    {
                        var id = val.ID;
                        var vid = val.Type.LadViewIndex;
                        var pt = lad?.ProgType;
                        // The program type comes from walking val to unit to net to lad. If any
                        // link is null, pt has no value and nothing is redrawn.
                        if (pt.HasValue)
                        {
                            switch (pt.GetValueOrDefault())
                            {
                                case Enum_ProgramType.Ladder:
                                    {
                                        // A value with no scan item has no cell to refresh, but
                                        // the call-sub check below still runs.
                                        ILadScanItem li = this.LadScanner.GetLadItem(val);
                                        if (li != null)
                                        {
                                            int x = this.LadScanner.GetX(li);
                                            int y = this.LadScanner.GetY(li);
                                            UIElement uin0 = this.UI_In[x, y];
                                            if (uin0 is LadViewItem) ((LadViewItem)uin0).Update();
                                            // Input and output units span two rows. A value with
                                            // ID 0 also refreshes the row below, and one with ID 2
                                            // the row above. For example, a value at column 3, row
                                            // 5 with ID 0 also updates column 3, row 6.
                                            if ((unit?.IsInput ?? false) || (unit?.IsOutput ?? false)){
                                                if (val.ID==0){
                                                    UIElement uin1 = this.UI_In[x, ++y];
                                                    if (uin1 is LadViewItem) ((LadViewItem)uin1).Update();
                                                }
                                                else if (val.ID == 2){
                                                    UIElement uin1 = this.UI_In[x, --y];
                                                    if (uin1 is LadViewItem) ((LadViewItem)uin1).Update();
                                                }
                                            }
                                        }
                                        // Call-sub units also notify the flow viewer, using the
                                        // net and the unit's own X and Y.
                                        if (unit.Type.Shape.E == Enum_ILadUnitShape.ESUB_CALLSUB) ladflowviewer.NoticeChange(net, unit.X, unit.Y);
                                    }
                                    break;
                                case Enum_ProgramType.Stl:
                                    {
                                        // The STL scan item uses the value's ID plus one, so ID 0
                                        // looks up index 1, together with the STL unit's ID within
                                        // the net's STL net.
                                        StlScanItem si0 = new StlScanItem(Enum_IStlScanItem.Unit, net.StlNet, val.ID + 1, unit.StlUnit.ID);
                                        int x = this.LadScanner.GetX(si0);
                                        int y = this.LadScanner.GetY(si0);
                                        UIElement uin = this.UI_In[x, y];
                                        if (!(uin is LadViewItem)) break;
                                        ((LadViewItem)uin).Update();
                                    }
                                    break;
                                // FBD values are placed by adding the value's offset to its unit's
                                // origin. A unit at (2,4) with a value at offset (1,0) gives
                                // (3,4). That point is used both for the FBD flow viewer and for
                                // the grid lookup.
                                case Enum_ProgramType.FBD:
                                    {
                                        IFbdVal fv = val.FbdVal;
                                        IFbdUnit fu = fv?.Parent;
                                        if (fu != null){
                                            fbdflowviewer.NoticeChange(net.FbdNet, fu.X + fv.X, fu.Y + fv.Y);
                                            FbdScanItem si = new FbdScanItem(Enum_IFbdScanItem.Unit, net.FbdNet, fu.X + fv.X, fu.Y + fv.Y);
                                            int x = this.LadScanner.GetX(si);
                                            int y = this.LadScanner.GetY(si);
                                            UIElement uin = this.UI_In[x, y];
                                            if (uin is LadViewItem) ((LadViewItem)uin).Update();
                                        }
                                    }
                                    break;
                                // Other program types get no redraw.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }catch(Exception) { }
        }

        /// <summary>
        /// Records the state at the start of a table-column drag: the column index, its width at
        /// that moment, and the pointer start point. With these, a new width can be worked out from
        /// how far the pointer has moved.
        /// </summary>
        private class TableResizeContext
        {
            private int id;
            private double oldwidth;
            private Point startpoint;

            public TableResizeContext(int _id, Point _startpoint)
            {
                id = _id;
                // The width is read from the shared static LadViewItem.TableWidths, so _id must be
                // a valid index into it or the constructor throws.
                oldwidth = LadViewItem.TableWidths[id];
                startpoint = _startpoint;
            }

            public int ID => id;
            public double OldWidth => oldwidth;
            public Point StartPoint => startpoint;
        }

        /// <summary>
        /// Wraps an outline so that a list of them shows the outline's own ToString text, while the
        /// selected entry still gives back the outline object.
        /// </summary>
        private class OutlineSelectItem
        {
            private ILadUnitOutline outline;

            public OutlineSelectItem(ILadUnitOutline _outline)
            {
                outline = _outline;
            }

            public override string ToString() => outline.ToString();

            public ILadUnitOutline Outline => outline;
        }

        private class UnitTypeSelectItem
        {
            private ILadUnitType unittype;

            public UnitTypeSelectItem(ILadUnitType _unittype)
            {
                unittype = _unittype;
            }

            /// <summary>
            /// Shows the name and description separated by one space. A type named N with
            /// description D shows as "N D".
            /// </summary>
            public override string ToString() => string.Format("{0} {1}", unittype.Name, unittype.Description);
            public ILadUnitType UnitType => unittype;
        }
    }
}
