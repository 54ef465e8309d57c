/*
 * Handles the ladder view's input and popup events and registers its dependency properties: the
 * core, scanners, rulers, mouse state, popup flags, access mode and spot board. Typed text opens
 * the line box for a new entry, but only in a write access mode. A click on the vertical ruler
 * stores SelectingRow in MouseStatus and captures the mouse, and UI_Main_MouseFollowed then reads
 * MouseStatus to grow the selection. Each popup box sends its result to Core or App.MC and closes
 * by clearing its Is*Opened flag. It also closes when keyboard focus leaves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.SFCs;
using Draverio.View.GXWorks3.Values;
using Draverio.View.GXWorks3.Lines;
using Draverio.View.GXWorks3.Units;
using Draverio.Core;
using Color = System.Windows.Media.Color;

namespace Draverio.View.GXWorks3
{
    public partial class GXW3LadView : UserControl, IGXW3LadView
    {
        // 主界面控件
        // Elements
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(GXW3LadCore), typeof(GXW3LadView),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged_Core)));
        /// <summary>
        /// LadderScanner receives SelectMove and SelectShift from the ruler and mouse-follow
        /// handlers, which use it without a null check, so it must be set before rows can be
        /// clicked or dragged.
        /// </summary>
        public static readonly DependencyProperty LadderScannerProperty =
            DependencyProperty.Register("LadderScanner", typeof(GXW3LadScanner), typeof(GXW3LadView),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged_LadderScanner)));
        public static readonly DependencyProperty SfcUnitProperty =
            DependencyProperty.Register("SfcUnit", typeof(ISfcUnit), typeof(GXW3LadView),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged_SfcUnit)));

        // Rulers, panel Borders
        public static readonly DependencyProperty HorizontalRulerProperty =
            DependencyProperty.Register("HorizontalRuler", typeof(GXW3LadRulerScannerH), typeof(GXW3LadView),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged_HorizontalRuler)));
        /// <summary>
        /// The ruler height defaults to 20 device-independent units, and VerticalRulerWidth below
        /// has the same default.
        /// </summary>
        public static readonly DependencyProperty HorizontalRulerHeightProperty =
            DependencyProperty.Register("HorizontalRulerHeight", typeof(double), typeof(GXW3LadView),
                new PropertyMetadata(20d, new PropertyChangedCallback(OnPropertyChanged_HorizontalRulerHeight)));
        public static readonly DependencyProperty VerticalRulerProperty =
            DependencyProperty.Register("VerticalRuler", typeof(GXW3LadRulerScannerV), typeof(GXW3LadView),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged_VerticalRuler)));
        public static readonly DependencyProperty VerticalRulerWidthProperty =
            DependencyProperty.Register("VerticalRulerWidth", typeof(double), typeof(GXW3LadView),
                new PropertyMetadata(20d, new PropertyChangedCallback(OnPropertyChanged_VerticalRulerWidth)));
        public static readonly DependencyProperty LineCommentsProperty =
            DependencyProperty.Register("LineComments", typeof(GXW3LadLineCommentScanner), typeof(GXW3LadView),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged_LineComments)));

        // Mouse
        public static readonly DependencyProperty MouseStatusProperty =
            DependencyProperty.Register("MouseStatus", typeof(Enum_GXW3LadViewMouseStatus), typeof(GXW3LadView),
                new PropertyMetadata(Enum_GXW3LadViewMouseStatus.Free,
                    new PropertyChangedCallback(OnPropertyChanged_MouseStatus)));
        
        /// <summary>
        /// MouseData is typed as object. IvRulerV stores the clicked row ID here at the same time
        /// as it sets MouseStatus.
        /// </summary>
        public static readonly DependencyProperty MouseDataProperty =
            DependencyProperty.Register("MouseData", typeof(object), typeof(GXW3LadView),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_MouseData)));

        // Line elements:
        public static readonly DependencyProperty IsLineOpenedProperty =
            DependencyProperty.Register("IsLineOpened", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsLineOpened)));
        public static readonly DependencyProperty IsLineEditOnlyProperty =
            DependencyProperty.Register("IsLineEditOnly", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsLineEditOnly)));
        public static readonly DependencyProperty IsReselectorOpenedProperty =
            DependencyProperty.Register("IsReselectorOpened", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsReselectorOpened)));
        public static readonly DependencyProperty IsValueOpenedProperty =
            DependencyProperty.Register("IsValueOpened", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsValueOpened)));
        public static readonly DependencyProperty IsBoolOpenedProperty =
            DependencyProperty.Register("IsBoolOpened", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsBoolOpened)));
        public static readonly DependencyProperty IsInsertModeProperty =
            DependencyProperty.Register("IsInsertMode", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsInsertMode)));

        // Busybox:
        public static readonly DependencyProperty IsBusyBackworkProperty =
            DependencyProperty.Register("IsBusyBackwork", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsBusyBackwork)));

        // Access Mode
        public static readonly DependencyProperty AccessModeListProperty =
            DependencyProperty.Register("AccessModeList", typeof(IList<IGXW3LadAccessMode>), typeof(GXW3LadView),
                new PropertyMetadata((from e in ((Enum_GXW3LadAccessMode[])Enum.GetValues(typeof(Enum_GXW3LadAccessMode)))
                                      select new GXW3LadAccessMode(e) as IGXW3LadAccessMode).ToList(),
                                              new PropertyChangedCallback(OnPropertyChanged_AccessModeList)));
        /// <summary>
        /// AccessMode defaults to null. With null, OnTextInput treats the view as not writable and
        /// ignores typing.
        /// </summary>
        public static readonly DependencyProperty AccessModeProperty =
            DependencyProperty.Register("AccessMode", typeof(IGXW3LadAccessMode), typeof(GXW3LadView),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_AccessMode)));

        // Spot Board
        public static readonly DependencyProperty SpotBoardCoreProperty =
            DependencyProperty.Register("SpotBoardCore", typeof(ILadSpotBoardCore), typeof(GXW3LadView),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_SpotBoardCore)));
        public static readonly DependencyProperty IsSpotOpenedProperty =
            DependencyProperty.Register("IsSpotOpened", typeof(bool), typeof(GXW3LadView),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsSpotOpened)));
        /// <summary>
        /// This event is raised from UI_SpotBoard_ToolClick, and only while IsSpotOpened is true.
        /// </summary>
        public event LadSpotBoardToolButtonClickEventHandler SpotToolClick;

        /// <summary>
        /// A printable keystroke on the view starts a new instruction entry in the line box. The
        /// keystroke becomes the box's first characters.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            // While background work is running, typing is ignored completely.
            if (IsBusyBackwork) return;
            if (Core == null)
                return;
            // When AccessMode is null, both comparisons are against null and both are true, so
            // input continues only for Write or MonitorWrite.
            if (AccessMode?.E != Enum_GXW3LadAccessMode.Write
            &&  AccessMode?.E != Enum_GXW3LadAccessMode.MonitorWrite)
                return;
            // Escape, backspace and line-break input are dropped here, so they never open the box
            // or land in its text.
            if (e.Text.Equals("\x1b")
            || e.Text.Equals("\x8")
            || e.Text.Equals("\n")
            || e.Text.Equals("\r")
            || e.Text.Equals("\r\n"))
                return;

            // IsLineEditOnly is cleared first, so it is already false when IsLineOpened changes
            // and its callback runs.
            IsLineEditOnly = false;
            IsLineOpened = true;
            // The unit type is reset to the first entry of the list each time, or to null if the
            // list is empty.
            UI_LineBox.UnitType = UI_LineBox.UnitTypeList.FirstOrDefault();
            // The typed text is appended to any text already in the box. For example, existing
            // text "X" plus a typed "1" gives "X1".
            UI_LineBox.Text = UI_LineBox.Text + e.Text;
            // The caret is moved to the end, so the next keystrokes, typed inside the box, follow
            // the appended character. With "X1" the caret index is 2.
            UI_LineBox.TX_Text.CaretIndex = UI_LineBox.Text.Length;
        }
        
        /// <summary>
        /// Clicks on the horizontal ruler have no effect.
        /// </summary>
        internal void IvRulerH(GXW3LadRuler ruler, GXW3LadRulerItemH item) { }
        
        /// <summary>
        /// A vertical ruler click selects a whole row. The anchor goes to the last column and the
        /// free corner to column 0 of the same row. For example, with XCount 12 and row 5, the
        /// anchor is (11,5) and the shift goes to (0,5).
        /// </summary>
        internal void IvRulerV(GXW3LadRuler ruler, GXW3LadRulerItemV item)
        {
            this.selectingruler = ruler;
            this.LadderScanner.SelectMove(LadderScanner.XCount - 1, item.ID);
            this.LadderScanner.SelectShift(0, item.ID);
            // MouseData and MouseStatus are set together, so later mouse-follow events extend the
            // selection row by row.
            this.MouseData = item.ID;
            this.MouseStatus = Enum_GXW3LadViewMouseStatus.SelectingRow;
            // The mouse is captured so that drag moves keep reaching this control after the
            // pointer leaves it.
            this.CaptureMouse();
        }

        /// <summary>
        /// Any change to the main panel position moves UI_AIGen to match.
        /// </summary>
        private void UI_Main_XChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UI_AIGen.Locate();
        }
        
        private void UI_Main_YChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UI_AIGen.Locate();
        }

        /// <summary>
        /// Changes to VX and VY move UI_AIGen only while the main panel is not soft-disabled.
        /// </summary>
        private void UI_Main_VXChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (UI_Main.IsSoftDisabled == false)
                UI_AIGen.Locate();
        }

        private void UI_Main_VYChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (UI_Main.IsSoftDisabled == false)
                UI_AIGen.Locate();
        }

        /// <summary>
        /// In Selecting mode the free corner follows the pointer cell (X,Y). In SelectingRow mode X
        /// is fixed at 0, so each drag covers full rows from the anchor in the last column. Other
        /// statuses are ignored.
        /// </summary>
        private void UI_Main_MouseFollowed(object sender, MVirStackMouseFollowEventArgs e)
        {
            switch (MouseStatus)
            {
                case Enum_GXW3LadViewMouseStatus.Selecting:
                    LadderScanner.SelectShift(e.X, e.Y);
                    break;
                case Enum_GXW3LadViewMouseStatus.SelectingRow:
                    LadderScanner.SelectShift(0, e.Y);
                    break;
            }
        }

        /// <summary>
        /// Items that left the viewport are hidden, and items now inside are shown asynchronously.
        /// The line comments are then resized. The canvas clip runs 200 ms later on a worker thread
        /// and is sent back through Dispatcher.Invoke, because WPF elements may only be touched on
        /// their UI thread.
        /// </summary>
        private void UI_Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            HideOutsideStbs();
            ShowInsideStbsAsync();
            LineCommentsResizeWidth();
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(200);
                Dispatcher.Invoke(new Action(StbCanvasClip));
            });
        }

        /// <summary>
        /// Scrolling refreshes the visible items the same way as a resize, but does not resize the
        /// comments or reclip the canvas.
        /// </summary>
        private void UI_Main_Scrolled(object sender, RoutedEventArgs e)
        {
            HideOutsideStbs();
            ShowInsideStbsAsync();
        }

        // 按下接点线框的确认按钮事件
        // Click event for confirm button when linebox is opened.
        private void UI_LineBox_Yes(object sender, RoutedEventArgs e)
        {
            // 是批注
            // Comment line box
            if (UI_LineBox.ContinueInputComment)
            {
                // The first line becomes the title and every later line becomes a body line. An
                // empty or null TextList gives an empty title and no lines.
                string title = UI_LineBox.TextList?.FirstOrDefault() ?? string.Empty;
                var lines = new List<string>();
                if (UI_LineBox.TextList != null)
                    for (int i = 1; i < UI_LineBox.TextList.Count; ++i)
                        lines.Add(UI_LineBox.TextList[i]);
                // The split comment goes to App.MC, and the box closes without calling Core.
                App.MC.GXW3Comment(title, lines);
                this.IsLineOpened = false;
                return;
            }

            // 是 Or
            // Or unit linebox
            if (UI_LineBox.UnitType?.IsOr() ?? false)
            {
                // For Or unit types, all lines go to Core.OrUnit. If Core is null the call is
                // skipped, but the box still closes.
                Core?.OrUnit(UI_LineBox.TextList.ToArray());
                this.IsLineOpened = false;
                return;
            }

            // 是普通接点
            // Normal unit's linebox
            Core?.SetUnit(UI_LineBox.TextList.ToArray());
            // The box closes on every path, whether or not Core handled the entry.
            this.IsLineOpened = false;
        }

        // 按下接点线框取消按钮事件
        // Click event for quit button when linebox is opened.
        private void UI_LineBox_No(object sender, RoutedEventArgs e)
        {
            // Cancel discards the text by closing the box, without touching Core.
            this.IsLineOpened = false;
        }

        /// <summary>
        /// Open Extension Selector Event
        /// </summary>
        private void UI_LineBox_Extension(object sender, RoutedEventArgs e)
        {
            // The title and lines are split in the same way as for a comment. They go to the unit
            // selector, and the line box stays open.
            string title = UI_LineBox.TextList?.FirstOrDefault() ?? string.Empty;
            var lines = new List<string>();
            if (UI_LineBox.TextList != null)
                for (int i = 1; i < UI_LineBox.TextList.Count; ++i)
                    lines.Add(UI_LineBox.TextList[i]);
            App.MC.GXW3UnitSelect(title, lines);
        }

        /// <summary>
        /// Items in an open ComboBox dropdown live in a separate popup tree and are not descendants
        /// of the box, so they are checked explicitly to keep the box open while a unit type is
        /// picked.
        /// </summary>
        private void UI_LineBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is ComboBoxItem)
                return;
            // Focus that moves to an element inside the box keeps it open. Focus that moves
            // anywhere else, including a null NewFocus, closes it.
            if (e.NewFocus is DependencyObject &&
                UI_LineBox.IsAncestorOf(e.NewFocus as DependencyObject))
                return;
            IsLineOpened = false;
        }

        /// <summary>
        /// An Or type is sent as a one-element array holding its ladder unit name. Any other type,
        /// or null when nothing is chosen, goes to Core.Reselect.
        /// </summary>
        private void UI_Reselector_Yes(object sender, RoutedEventArgs e)
        {
            // 是 Or
            if (UI_Reselector.UnitType?.IsOr() ?? false)
            {
                Core?.OrUnit(new[] { UI_Reselector.UnitType.ToLadUnitType().Name });
                IsReselectorOpened = false;
                return;
            }
            Core?.Reselect(UI_Reselector.UnitType?.ToLadUnitType());
            IsReselectorOpened = false;
        }
        /// <summary>
        /// The reselector closes when focus moves to an element outside it.
        /// </summary>
        private void UI_Reselector_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is DependencyObject &&
                UI_Reselector.IsAncestorOf(e.NewFocus as DependencyObject))
                return;
            IsReselectorOpened = false;
        }

        /// <summary>
        /// The handler does nothing while the box is closed or has no value. Otherwise the raw text
        /// of TX_Value is passed unchanged to ComRunner.Write for the value's store.
        /// </summary>
        private void UI_ValueBox_Yes(object sender, RoutedEventArgs e)
        {
            if (!IsValueOpened) return;
            if (UI_ValueBox.Val == null) return;
            App.MC.ComRunner.Write((UI_ValueBox.Val).Store, UI_ValueBox.TX_Value.Text);
            this.IsValueOpened = false;
        }
        private void UI_ValueBox_No(object sender, RoutedEventArgs e)
        {
            this.IsValueOpened = false;
        }
        private void UI_ValueBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is DependencyObject &&
                UI_ValueBox.IsAncestorOf(e.NewFocus as DependencyObject))
                return;
            this.IsValueOpened = false;
        }

        /// <summary>
        /// On writes true to the store and closes the box. The guards match those of the value box.
        /// </summary>
        private void UI_BoolBox_On(object sender, RoutedEventArgs e)
        {
            if (!IsBoolOpened) return;
            if (UI_BoolBox.Val == null) return;
            App.MC.ComRunner.Write((UI_BoolBox.Val).Store, true);
            this.IsBoolOpened = false;
        }
        private void UI_BoolBox_Off(object sender, RoutedEventArgs e)
        {
            if (!IsBoolOpened) return;
            if (UI_BoolBox.Val == null) return;
            App.MC.ComRunner.Write((UI_BoolBox.Val).Store, false);
            this.IsBoolOpened = false;
        }
        /// <summary>
        /// ForceOn makes the same Write(store, true) call as On, and ForceOff below mirrors Off.
        /// </summary>
        private void UI_BoolBox_ForceOn(object sender, RoutedEventArgs e)
        {
            if (!IsBoolOpened) return;
            if (UI_BoolBox.Val == null) return;
            App.MC.ComRunner.Write((UI_BoolBox.Val).Store, true);
            this.IsBoolOpened = false;
        }
        private void UI_BoolBox_ForceOff(object sender, RoutedEventArgs e)
        {
            if (!IsBoolOpened) return;
            if (UI_BoolBox.Val == null) return;
            App.MC.ComRunner.Write((UI_BoolBox.Val).Store, false);
            this.IsBoolOpened = false;
        }
        /// <summary>
        /// ForceCancel calls Unlock on the store instead of writing a value.
        /// </summary>
        private void UI_BoolBox_ForceCancel(object sender, RoutedEventArgs e)
        {
            if (!IsBoolOpened) return;
            if (UI_BoolBox.Val == null) return;
            App.MC.ComRunner.Unlock((UI_BoolBox.Val).Store);
            this.IsBoolOpened = false;
        }
        /// <summary>
        /// The bool box closes once focus moves to an element outside it.
        /// </summary>
        private void UI_BoolBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is DependencyObject &&
                UI_BoolBox.IsAncestorOf(e.NewFocus as DependencyObject))
                return;
            IsBoolOpened = false;
        }

        /// <summary>
        /// If no spot board core is set, nothing happens. Otherwise its net, position, kind, title
        /// and message are passed on so the view can scroll there and mark the spot.
        /// </summary>
        private void UI_SpotBoard_ScrollCenter(object sender, RoutedEventArgs e)
        {
            if (SpotBoardCore == null) return;
            ScrollCenterAndSpot(SpotBoardCore.Net, SpotBoardCore.X, SpotBoardCore.Y, SpotBoardCore.E, SpotBoardCore.Title, SpotBoardCore.Message);
        }
        /// <summary>
        /// Tool clicks are forwarded with this view as the sender, and only while the spot board is
        /// open.
        /// </summary>
        private void UI_SpotBoard_ToolClick(object sender, LadSpotBoardToolButtonClickEventArgs e)
        {
            if (!IsSpotOpened) return;
            SpotToolClick?.Invoke(this, e);
        }
    }
}
