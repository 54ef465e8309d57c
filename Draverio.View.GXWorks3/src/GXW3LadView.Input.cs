/*
 * Manages the ladder view's input and overlays: it pops up ST editor views over the ladder cells
 * in the viewport, sets the line-comment column width, reflects and drives the AI generation
 * panel, and handles commands, mouse and keyboard. A dispatcher timer exists only while the view
 * is visible. Each 10 ms tick it advances the busy indicator and the spot board animation, runs
 * any deferred ST popup pass and repositions the visible editors. Mouse handlers share the last
 * hit-test result through fields. A mouse down first closes or keeps an open popup, and only
 * otherwise changes the selection and starts a drag that mouse up ends. While the AI panel is
 * visible, ladder-editing commands are disabled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.STs;
using Draverio.Common.UI;
using Draverio.View.GXWorks3.Lines;
using Draverio.View.GXWorks3.Units;
using Draverio.View.GXWorks3.Values;

namespace Draverio.View.GXWorks3
{
    public partial class GXW3LadView
    {
        #region STを表示する・非表示にする

        /// <summary>
        /// 現在見ているビューの範囲内にあるST編集ビューをポップアップさせます。<br/>
        /// 範囲外の場合はポップアップさせません。
        /// </summary>
        protected void ShowInsideStbs()
        {
            var core = this.Core;
            if (core == null) return; // この処理は、起動時に呼ばれる可能性がある。なのでCoreがnullなときは処理しないようにしなければならない。
            // The report supplies an inclusive net range N0..N1, a start row Y0 in the first net,
            // an end row Y1 in the last net, and an inclusive column range X0..X1 applied to every
            // row.
            var report = _AnalyzeViewport(core);
            // Clearing the flag here consumes any request from ShowInsideStbsAsync, even if this
            // pass shows no new editor, so the timer does not run the pass again.
            iswaitingshowsstb = false;
            for (Int32 n = report.N0; n <= report.N1; n++)
            {
                // Net indices outside core.Nets are treated as null and skipped, so a report range
                // that runs past the last net is tolerated.
                GXW3LadNet net = (n >= 0 && n < core.Nets.Count()) ? core.Nets[n] : null;
                if (net == null) continue;

                for (Int32 y = 0; y < net.Rows.Count(); y++)
                {
                    // Only the first net starts at Y0, and later nets start at row 0. With N0=3
                    // and Y0=5, net 3 is scanned from row 5 and net 4 from row 0.
                    if (n == report.N0 && y < report.Y0) y = report.Y0;
                    // Only the last net stops after Y1. The row-count check also ends the loop
                    // when Y0 was already past the end of the first net.
                    if ((n == report.N1 && y > report.Y1) || y >= net.Rows.Count()) break;
                    GXW3LadRow row = net.Rows[y];
                    for (Int32 x = report.X0; x <= report.X1; x++)
                    {
                        // stb_visibleds keeps one editor per ST block, even when the same block is
                        // reached from several cells or in a later pass.
                        ISTB ex = row[x].Unit?.Ex as ISTB;
                        if (ex != null && !stb_visibleds.Contains(ex))
                        {
                            // Editors are reused from the end of the free pool before a new one is
                            // created.
                            IStView editor = steditor_frees.LastOrDefault();
                            if (editor == null) editor = App.LV.ActivedItem?.CreateStEditor(); // 余ってなかったら新規作成
                            else steditor_frees.RemoveAt(steditor_frees.Count() - 1); // 余ってたらリストから1つ取る。
                            // If no editor could be obtained, the block is not recorded as
                            // visible, so a later pass tries it again.
                            if (editor != null)
                            {
                                editor.Core = ex;
                                steditor_useds.Add(editor);
                                this.CV_Sts.Children.Add(editor as UIElement);
                                stb_visibleds.Add(ex);
                                // The editor is placed only after it has its Core and has been
                                // added to the canvas.
                                LocateStb(editor);
                                editor.IsShowedInTab = App.MW.MainTab.Item_IsShowing(ex);
                                (editor as FrameworkElement).ContextMenu = this.stbmenu;
                                // Applies an offset that SetOffsetInStb stored while this block
                                // had no editor. That call finds the editor just added and clears
                                // the pending request.
                                if (_stb_setofs != null && _stb_setofs == ex) SetOffsetInStb(ex, _stb_setofs_start, _stb_setofs_count);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only sets a flag. The next timer tick runs ShowInsideStbs once, however many requests
        /// arrived in between.
        /// </summary>
        protected void ShowInsideStbsAsync() { this.iswaitingshowsstb = true; }

        /// <summary>
        /// Reaches only editors in use. Pooled free editors are not called.
        /// </summary>
        public void StbCodeBack() { foreach (IStView stmanager in this.steditor_useds) stmanager.CodeBack(); }

        public void StbCodeReload() { foreach (IStView stmanager in this.steditor_useds) stmanager.CodeReload(); }

        /// <summary>
        /// Matches the block by reference equality on Core.
        /// </summary>
        public void StbCodeReload(ISTB stb) { foreach (IStView stmanager in this.steditor_useds) if (stmanager.Core == stb) stmanager.CodeReload(); }

        /// <summary>
        /// Refreshes each in-use editor's flag for whether its block is open in the main tab.
        /// Editors whose Core is not an ISTB are skipped.
        /// </summary>
        public void CheckoutStbIsShowedInTab()
        {
            foreach (IStView stmanager in this.steditor_useds)
            {
                ISTB stb = stmanager.Core as ISTB;
                if (stb != null) stmanager.IsShowedInTab = App.MW.MainTab.Item_IsShowing(stb);
            }
        }

        /// <summary>
        /// Clips the ST editor canvas to UI_Main's area, minus a 38-unit strip for each visible
        /// scrollbar. For example, 800×600 with only the vertical bar shown gives a 762×600 clip.
        /// </summary>
        protected void StbCanvasClip()
        {

            Double width = this.UI_Main.ActualWidth;
            Double height = this.UI_Main.ActualHeight;
            if (this.UI_Main.IsVerticalScrollVisible) width -= 38.0;
            if (this.UI_Main.IsHorizontalScrollVisible) height -= 38.0;
            // With a zero or negative size, the previous clip is left unchanged.
            if (width <= 0.0) return;
            if (height <= 0.0) return;

            this.CV_Sts.Clip = new RectangleGeometry(new Rect(0, 0, width, height));
        }

        /// <summary>
        /// If an in-use editor shows this block, the offset is applied at once and any pending
        /// request is cleared. Otherwise the request is stored for ShowInsideStbs to apply when the
        /// block gets an editor. Only one pending request is kept, and a newer call replaces it.
        /// </summary>
        public void SetOffsetInStb(ISTB stb, Int32 start, Int32 count)
        {
            IStView view = steditor_useds.FirstOrDefault((_editor) => _editor.Core == stb);
            if (view != null)
            {
                view.SetOffset(start, count);
                _stb_setofs = null;
                _stb_setofs_start = -1;
                _stb_setofs_count = 0;
            }
            else
            {
                _stb_setofs = stb;
                _stb_setofs_start = start;
                _stb_setofs_count = count;
            }
        }

        #endregion

        #region ラインコメント

        public void LineCommentsResizeWidth()
        {
            // Without a Core, a capacity of 12 units is assumed.
            Int32 unitcapacity = this.Core?.CapacityWidth ?? 12;
            Double actualwidth = this.UI_Main.ActualWidth - this.VerticalRulerWidth - 24.0; // 本来は固定値ではないが、仕方ないので固定値にする。
            Double fixedwidth = GXW3LadItemView.PointerWidth + GXW3LadItemView.StepWidth + GXW3LadItemView.UnitWidth * unitcapacity;
            // Uses the smaller of the space left in the view and the width a full row needs. For
            // example, if UI_Main is 1000 wide and the ruler is 40, 936 is available, so a needed
            // width of 900 yields 900 and a needed width of 1100 yields 936.
            this.UI_Main.AttachedCollection[2].Layout.Width = Math.Min(actualwidth, fixedwidth);
        }

        #endregion

        #region 自動生成ツール

        public Boolean IsAIActiving()
        {
            // The AI generator counts as active exactly when its panel is visible.
            return this.UI_AIGen.Visibility == Visibility.Visible;
        }

        public Boolean IsAIPausing()
        {
            // An inactive generator counts as paused. An active one is paused when its drawing
            // mask has no active child.
            if (!IsAIActiving()) return true;
            return (this.UI_AIGen.UI_DrawingMask.GetActivingChild() == null);
        }

        /// <summary>
        /// The parameterless overload starts in AllowFreePosition mode.
        /// </summary>
        public void StartAI() { StartAI(Enum_LadViewAIGeneration.AllowFreePosition); }

        public void StartAI(Enum_LadViewAIGeneration mode) { this.UI_AIGen.Start(mode); }

        public void StopAI() { this.UI_AIGen.Stop(); }

        public void AutoStopAI() { this.UI_AIGen.AutoStop(); }

        public void DisplayAIGenerated(ILadNet net, Int32Rect wnd, String comment) { this.UI_AIGen.DisplayAIGenerated(net, wnd, comment); }

        #endregion

        #region 各種イベントほか

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                // Going visible starts drag listening and a 10 ms timer. Going hidden undoes both
                // and drops the timer, so OnTimer runs only while the view is shown.
                if (!((Boolean)e.OldValue) && ((Boolean)e.NewValue))
                {
                    MouseExtension.ListenDragBegin(this);
                    this.timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    this.timer.Interval = TimeSpan.FromMilliseconds(10);
                    this.timer.Tick += this.OnTimer;
                    this.timer.Start();
                    CV_Out_CastOut();
                }
                else if (((Boolean)e.OldValue) && !((Boolean)e.NewValue))
                {
                    MouseExtension.ListenDragEnd(this);
                    // This branch expects the timer created by the earlier visible transition.
                    this.timer.Tick -= this.OnTimer;
                    App.MW.DisposeDispatcherTimer(this.timer);
                    this.timer = null;
                    CV_Out_HideAll();
                }
            }
            return;
        }

        // タイマーイベント
        private void OnTimer(Object sender, EventArgs e)
        {
            if (this.IsBusyBackwork)
            {
                // The busy indicator loops: with TickMax 8 the tick goes 6, 7, 0.
                Int32 tick = this.UI_Busy.Tick + 1;
                if (tick >= this.UI_Busy.TickMax) tick = 0;
                this.UI_Busy.Tick = tick;
            }
            if (this.ui_spotboard != null)
            {
                SpotBoardAnim_Update1();
                // The spot board tick stops at TickMax instead of wrapping, so its animation ends
                // on the last frame.
                this.ui_spotboard.Tick = Math.Min(this.ui_spotboard.Tick + 1, this.ui_spotboard.TickMax);
                this.ui_spotboard.UpdateTick();
            }
            // The deferred popup pass runs before repositioning, so editors created this tick are
            // placed with the rest.
            if (this.iswaitingshowsstb) ShowInsideStbs();
            // Runs every tick, so visible editors keep following the ladder as it scrolls or
            // resizes.
            LocateVisibledStbs();
        }

        // ビュー上でのコマンドの実行可否について
        private void CommandBinding_CanExecute(Object sender, CanExecuteRoutedEventArgs e)
        {
            IMCommand cmd = MCommand.Get(e.Command);
            // The AI block is checked first. Otherwise the Core decides, and with no Core every
            // command is disabled.
            if (IsDisabledWhileAIGenerating(cmd)) { e.CanExecute = false; return; }
            e.CanExecute = this.Core?.CanExecute(cmd) ?? false;
        }

        // ビュー上でのコマンドの実行について
        private void CommandBinding_Executed(Object sender, ExecutedRoutedEventArgs e)
        {
            IMCommand cmd = MCommand.Get(e.Command);
            // Only CanExecute applies the AI block. This handler passes the command on to the Core
            // as is.
            this.Core?.Execute(cmd);
        }

        /// <summary>
        /// Returns true only while the AI panel is visible and the command is one of the listed
        /// ladder-editing commands: inserts, contacts, coils, comparisons, comments, unit changes
        /// and set/reset. A null command is never blocked.
        /// </summary>
        private Boolean IsDisabledWhileAIGenerating(IMCommand cmd)
        {
            if (!IsAIActiving()) return false;
            if (cmd == null) return false;
            switch (cmd.E)
            {
                case Enum_MUICommand.Edit_Times:
                case Enum_MUICommand.Edit_Divide:
                case Enum_MUICommand.Edit_Cross:
                case Enum_MUICommand.Edit_CohLeft:
                case Enum_MUICommand.Edit_CohRight:
                case Enum_MUICommand.Edit_Break:
                case Enum_MUICommand.Edit_Contact0:
                case Enum_MUICommand.InsertLD:
                case Enum_MUICommand.InsertLDI:
                case Enum_MUICommand.InsertOUT:
                case Enum_MUICommand.Edit_Set:
                case Enum_MUICommand.Edit_Rst:
                case Enum_MUICommand.Edit_ResetTimer:
                case Enum_MUICommand.Edit_ResetCounter:
                case Enum_MUICommand.Edit_Coil:
                case Enum_MUICommand.Edit_Pulse:
                case Enum_MUICommand.Edit_NotPulse:
                case Enum_MUICommand.Edit_OutputNot:
                case Enum_MUICommand.Edit_PulseNot:
                case Enum_MUICommand.Edit_NotPulseNot:
                case Enum_MUICommand.Edit_LeftPower:
                case Enum_MUICommand.Edit_Fwd:
                case Enum_MUICommand.Edit_Rev:
                case Enum_MUICommand.InsertLDP:
                case Enum_MUICommand.InsertLDF:
                case Enum_MUICommand.Edit_NotUpdatePulse:
                case Enum_MUICommand.Edit_NotDowndatePulse:
                case Enum_MUICommand.Edit_CompareEqual:
                case Enum_MUICommand.Edit_CompareLess:
                case Enum_MUICommand.Edit_CompareLessEqual:
                case Enum_MUICommand.Edit_CompareGreat:
                case Enum_MUICommand.Edit_CompareGreatEqual:
                case Enum_MUICommand.Edit_Divider:
                case Enum_MUICommand.Edit_Function:
                case Enum_MUICommand.Edit_RightPower:
                case Enum_MUICommand.Edit_Comment:
                case Enum_MUICommand.GXW3_LineComment:
                case Enum_MUICommand.Edit_LineCommentMulti:
                case Enum_MUICommand.Edit_NetComment:
                case Enum_MUICommand.Edit_Reselect:
                case Enum_MUICommand.Edit_ChangeUnit:
                case Enum_MUICommand.Edit_ChangeUnitWide:
                case Enum_MUICommand.Edit_ChangeUnitTall:
                case Enum_MUICommand.Edit_ChangeUnitWideTall:
                case Enum_MUICommand.Edit_NotUpdatePulseRl:
                case Enum_MUICommand.Edit_NotDowndatePulseRl:
                case Enum_MUICommand.Edit_NotSet:
                case Enum_MUICommand.Edit_RetCoil:
                case Enum_MUICommand.Edit_NotRet:
                case Enum_MUICommand.Edit_NotRetCoil:
                case Enum_MUICommand.Edit_NotCompareEqual:
                case Enum_MUICommand.Edit_NotCompareLess:
                case Enum_MUICommand.Edit_NotCompareLessEqual:
                case Enum_MUICommand.Edit_NotCompareGreat:
                case Enum_MUICommand.Edit_NotCompareGreatEqual:
                case Enum_MUICommand.Edit_SetPlace:
                case Enum_MUICommand.Edit_RstPlace:
                case Enum_MUICommand.Edit_NotSetPlace:
                case Enum_MUICommand.Edit_NotRstPlace:
                    return true;
                default:
                    return false;
            }
        }

        protected void IvMouseBase(MouseEventArgs e)
        {
            // The hit test and the item found by it are stored in fields that the move, up and
            // down handlers read later. hititem is null when the hit data is not a GXW3LadItem.
            this.hittest = this.UI_Main.HitTest(e);
            this.hititem = this.hittest?.Data as GXW3LadItem;
        }

        protected void IvMouseMove(MouseEventArgs e)
        {
            if (this.Core == null) return;
            if (this.MouseStatus == Enum_GXW3LadViewMouseStatus.Selecting)
            {
                // During a drag, the selection is extended to the cell under the pointer.
                if (this.hittest != null) this.LadderScanner.SelectShift(this.hittest.X, this.hittest.Y);
            }
        }

        protected void IvMouseLeave(MouseEventArgs e)
        {
            this.hittest = null;
            this.hititem = null;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Every mouse handler ignores input until both Core and LadderScanner exist.
            if (this.Core == null) return;
            if (this.LadderScanner == null) return;
            IvMouseBase(e);
            IvMouseMove(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.Core == null) return;
            if (this.LadderScanner == null) return;
            IvMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.Core == null) return;
            if (this.LadderScanner == null) return;
            IvMouseBase(e);
            IvMouseMove(e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.Core == null) return;
            if (this.LadderScanner == null) return;
            IvMouseBase(e);
            // The click activates this view even when background work then stops further handling.
            App.GXW3LV.ActivedItem = this;
            if (this.IsBusyBackwork) return;

            // ラインコメントビューのフリーズ
            if (this.IsLineOpened)
            {
                // Popups are checked in a fixed order, and each one swallows the click. A click
                // outside the open line-comment box closes it, and a click inside it is left to
                // the box. Only the first open popup is handled per click.
                if (e.OriginalSource is FrameworkElement && ((FrameworkElement)e.OriginalSource).FindAncestor<GXW3LadTextLineBox>() == null)
                    this.IsLineOpened = false;
                return;
            }

            // ユニット再選択ビューのフリーズ
            if (this.IsReselectorOpened)
            {
                if(e.OriginalSource is FrameworkElement && ((FrameworkElement)e.OriginalSource).FindAncestor<GXW3UnitReselector>() == null)
                    this.IsReselectorOpened = false;
                return;
            }

            // 値変更ビューのフリーズ
            if (this.IsValueOpened)
            {
                if (e.OriginalSource is FrameworkElement && ((FrameworkElement)e.OriginalSource).FindAncestor<GXW3ValueBox>() == null)
                    this.IsValueOpened = false;
                return;
            }
            
            // ビット変更ビューのフリーズ
            if (this.IsBoolOpened)
            {
                if (e.OriginalSource is FrameworkElement && ((FrameworkElement)e.OriginalSource).FindAncestor<GXW3BoolBox>() == null)
                    this.IsBoolOpened = false;
                return;
            }

            // スポットボードのフリーズ
            if (this.IsSpotOpened)
            {
                // For these spot board kinds, any click on a framework element closes the board
                // without selecting. Other kinds fall through to the normal selection handling
                // below.
                if (this.SpotBoardCore?.E == Enum_LadSpotBoardCore.Replace
                    || this.SpotBoardCore?.E == Enum_LadSpotBoardCore.AIGen
                    || this.SpotBoardCore?.E == Enum_LadSpotBoardCore.DlrSimple
                    || this.SpotBoardCore?.E == Enum_LadSpotBoardCore.DlrAdvanced
                    || this.SpotBoardCore?.E == Enum_LadSpotBoardCore.Interaction)
                {
                    if (e.OriginalSource is FrameworkElement)
                    {
                        this.SpotBoardCore = null;
                        this.IsSpotOpened = false;
                    }
                    return;
                }
            }

            // 通常
            if (this.MouseStatus == Enum_GXW3LadViewMouseStatus.Free && e.ChangedButton == MouseButton.Left && hittest != null)
            {
                // ラインコメントの編集を呼び出す
                GXW3LadItem hititem = this.Core.GetItem(hittest.X, hittest.Y);
                // This local item comes from Core at the hit coordinates and hides the field of
                // the same name. A click on a line-comment row opens that net's line-comment
                // editor and ends the handling.
                if(hititem != null && hititem.Row is GXW3LadLineCommentRow)
                {
                    GXW3LadLineCommentRow datarow = (GXW3LadLineCommentRow)hititem.Row;
                    if(datarow.Net != null)
                        App.MC.GXW3LineComment(datarow.Net, false);
                    return;
                }
                // ユニットの再選択ビュー開閉
                // R5はシングルクリック、R4はダブルクリック。
                if (this.AccessMode?.E == Enum_GXW3LadAccessMode.Write 
                    || this.AccessMode?.E == Enum_GXW3LadAccessMode.MonitorWrite)
                {
                    // The unit reselector opens only in the write modes, on an already selected
                    // cell that allows reselection, and only when the click lands in the
                    // lower-left corner region VX 0–0.1, VY 0.8–1.0. For example, VX 0.05 with VY
                    // 0.9 opens it, while VX 0.2 falls through to selection.
                    if(hititem != null && hititem.IsSelectedPlot && hititem.CanReselectUnitType()
                        && hittest.VX >= 0.0 && hittest.VX <= 0.1 && hittest.VY >= 0.8 && hittest.VY <= 1.0)
                    {
                        // Preselects the list entry matching the cell's unit type, or null if none
                        // matches.
                        this.UI_Reselector.UnitType = this.UI_Reselector.UnitTypeList.FirstOrDefault((_unittype) => _unittype.IsLadUnitType(hititem.Unit?.Type));
                        this.IsReselectorOpened = true;
                        return;
                    }
                }
                // A double click on an item opens its editor instead of changing the selection.
                if (hititem != null && e.ClickCount == 2)
                {
                    Edit(hititem);
                    return;
                }
                // Combined modifiers such as Shift+Ctrl change no selection, but the code below
                // still enters the Selecting state.
                switch (Keyboard.PrimaryDevice.Modifiers)
                {
                    case ModifierKeys.Shift:
                        this.LadderScanner.SelectShift(hittest.X, hittest.Y);
                        break;
                    case ModifierKeys.Control:
                        this.LadderScanner.SelectCtrl(hittest.X, hittest.Y);
                        break;
                    case ModifierKeys.None:
                        this.LadderScanner.SelectMove(hittest.X, hittest.Y);
                        break;
                }
                // Focus is taken so the arrow keys reach OnKeyDown. Capture keeps mouse-up events
                // arriving when the drag ends outside the view.
                this.Focus();
                Keyboard.Focus(this);
                this.MouseStatus = Enum_GXW3LadViewMouseStatus.Selecting;
                this.MouseData = hittest;
                this.CaptureMouse();
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (this.Core == null) return;
            if (this.LadderScanner == null) return;
            // hittest is not refreshed here, so the final selection extension uses the last hit
            // recorded by a move or down.
            IvMouseMove(e);
            switch (MouseStatus)
            {
                case Enum_GXW3LadViewMouseStatus.Selecting:
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        MouseStatus = Enum_GXW3LadViewMouseStatus.Free;
                        MouseData = hittest;
                        this.ReleaseMouseCapture();
                    }
                    break;
                // Row selection calls Update on selectingruler once on release and then forgets
                // it, before returning to Free.
                case Enum_GXW3LadViewMouseStatus.SelectingRow:
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        if (selectingruler != null)
                        {
                            selectingruler.Update();
                            selectingruler = null;
                        }
                        MouseStatus = Enum_GXW3LadViewMouseStatus.Free;
                        MouseData = hittest;
                        this.ReleaseMouseCapture();
                    }
                    break;
            }
        }

        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);
            // Claims the active view only when none is set, so focus alone does not take
            // activation from another view.
            if (App.GXW3LV.ActivedItem == null) App.GXW3LV.ActivedItem = this;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (this.IsBusyBackwork) return;
            if (this.Core == null) return;
            switch (e.Key)
            {
                case Key.Tab:
                    // Marking Tab handled keeps it from moving focus out of the ladder.
                    e.Handled = true;
                    return;
                case Key.Return:
                    {
                        // プロットに対するReturnキー入力で、スポットボードによる編集を開く。
                        // Shiftキーによる判定は、行わないことにする。
                        // 何故ならば、セレクトモード/インサートモードによる挙動の差異に含まれているため。
                        IntPoint loc = this.Core.SelectedPoint;
                        GXW3LadItem item = this.Core.GetItem(loc.X, loc.Y);
                        // With no item at the selected point, Return is left unhandled for other
                        // handlers.
                        if (item == null) break;
                        e.Handled = true;
                        Edit(item);
                    }
                    break;
                case Key.Down:
                    {
                        // Each arrow key moves the selection, or extends it with Shift or Ctrl,
                        // then scrolls the selection into view. Other modifier combinations are
                        // still marked handled but do nothing.
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.Shift:
                                this.LadderScanner.SelectShift(Enum_GXW3LadDirection.Down);
                                SelectIntoView();
                                break;
                            case ModifierKeys.Control:
                                this.LadderScanner.SelectCtrl(Enum_GXW3LadDirection.Down);
                                SelectIntoView();
                                break;
                            case ModifierKeys.None:
                                this.LadderScanner.SelectMove(Enum_GXW3LadDirection.Down);
                                SelectIntoView();
                                break;
                        }
                    }
                    break;
                case Key.Up:
                    {
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.Shift:
                                this.LadderScanner.SelectShift(Enum_GXW3LadDirection.Up);
                                SelectIntoView();
                                break;
                            case ModifierKeys.Control:
                                this.LadderScanner.SelectCtrl(Enum_GXW3LadDirection.Up);
                                SelectIntoView();
                                break;
                            case ModifierKeys.None:
                                this.LadderScanner.SelectMove(Enum_GXW3LadDirection.Up);
                                SelectIntoView();
                                break;
                        }
                    }
                    break;
                case Key.Left:
                    {
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.Shift:
                                this.LadderScanner.SelectShift(Enum_GXW3LadDirection.Left);
                                SelectIntoView();
                                break;
                            case ModifierKeys.Control:
                                this.LadderScanner.SelectCtrl(Enum_GXW3LadDirection.Left);
                                SelectIntoView();
                                break;
                            case ModifierKeys.None:
                                this.LadderScanner.SelectMove(Enum_GXW3LadDirection.Left);
                                SelectIntoView();
                                break;
                        }
                    }
                    break;
                case Key.Right:
                    {
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.Shift:
                                this.LadderScanner.SelectShift(Enum_GXW3LadDirection.Right);
                                SelectIntoView();
                                break;
                            case ModifierKeys.Control:
                                this.LadderScanner.SelectCtrl(Enum_GXW3LadDirection.Right);
                                SelectIntoView();
                                break;
                            case ModifierKeys.None:
                                this.LadderScanner.SelectMove(Enum_GXW3LadDirection.Right);
                                SelectIntoView();
                                break;
                        }
                    }
                    break;
                case Key.Escape:
                    // Escape is only marked handled and takes no other action here.
                    e.Handled = true;
                    break;
                case Key.Insert:
                    // Insert toggles between insert and select mode without marking the key
                    // handled.
                    this.IsInsertMode = !this.IsInsertMode;
                    break;
            }
        }

        #endregion
    }
}
