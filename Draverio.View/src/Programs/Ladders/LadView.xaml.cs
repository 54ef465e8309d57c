/*
 * Partial WPF UserControl for a ladder program view that reacts to dependency-property changes and
 * keeps its overlays, cursor and call-source selector in step with the loaded Lad. Each property
 * follows the same pattern: a static callback checks that the sender is a LadView and forwards to
 * a virtual handler, which subclasses can override. Most handlers toggle the visibility of a named
 * element, move keyboard focus back to the view, or call Update. Update either hands the refresh
 * to GXW3LV's active item or runs UpdateInternal on the UI thread, which resets and rescans both
 * scanners before hiding and reshowing the Stbs items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Resources;
using Draverio.Common;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.ImageBooster;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.UI.VirStacks;
using Draverio.View.Programs.Ladders.SpotBoards;
using Draverio.View.Programs.Ladders.Rulers;
using Draverio.View.Programs.Ladders.Values;
using Draverio.View.Programs.Ladders.Drawings;
using Draverio.View.Programs.Ladders.ImageBooster;
using Draverio.View.Programs.FBDs;
using static Draverio.Common.App;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadView.xaml の相互作用ロジック
    /// </summary>
    public partial class LadView : UserControl, ILadView
    {
        #region （是否为注释打开）

        /// <summary>
        /// On close, UI_Comment's DataContext is cleared as well as the panel being collapsed, so
        /// the hidden panel no longer holds the object it was bound to.
        /// </summary>
        protected virtual void OnIsCommentOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Comment.Visibility = (IsCommentOpened) ? Visibility.Visible : Visibility.Collapsed;

            if (!IsCommentOpened)
            {
                UI_Comment.DataContext = null;
            }
        }

        #endregion

        #region （IsBoolOpened）

        /// <summary>
        /// Reads and writes go through the dependency property, so bindings and the static change
        /// callback see every write.
        /// </summary>
        public bool IsBoolOpened
        {
            get =>(bool)this.GetValue(IsBoolOpenedProperty);
            set =>this.SetValue(IsBoolOpenedProperty, value);
        }

        /// <summary>
        /// Forwards only when the sender is a LadView; any other DependencyObject is ignored.
        /// </summary>
        private static void OnPropertyChanged_IsBoolOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnIsBoolOpenedChanged(e);
            }
        }

        /// <summary>
        /// Only UI_BoolButton's visibility changes here; nothing else depends on this flag in this
        /// class.
        /// </summary>
        protected virtual void OnIsBoolOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_BoolButton.Visibility = (IsBoolOpened) ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region （IsSpotOpened）

        public bool IsSpotOpened
        {
            get =>(bool)this.GetValue(IsSpotOpenedProperty);
            set =>this.SetValue(IsSpotOpenedProperty, value);
        }

        private static void OnPropertyChanged_IsSpotOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnIsSpotOpenedChanged(e);
            }
        }

        /// <summary>
        /// Opening the spot panel does nothing here. Closing it gives focus back to this control:
        /// Focus() sets logical focus and Keyboard.Focus makes it the keyboard target, so key input
        /// returns to the view.
        /// </summary>
        protected virtual void OnIsSpotOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsSpotOpened)
            {
                this.Focus();
                Keyboard.Focus(this);
            }
        }

        #endregion

        #region （NetSelector是否打开）

        public bool IsNetSelectorOpened
        {
            get =>(bool)this.GetValue(IsNetSelectorOpenedProperty);
            set =>this.SetValue(IsNetSelectorOpenedProperty, value);
        }

        private static void OnPropertyChanged_IsNetSelectorOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnIsNetSelectorOpenedChanged(e);
            }
        }

        /// <summary>
        /// Unlike the spot panel, UI_NetSelector's visibility is driven here. Focus is restored
        /// only on close, with the same pair of calls as OnIsSpotOpenedChanged.
        /// </summary>
        protected virtual void OnIsNetSelectorOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsNetSelectorOpened)
            {
                UI_NetSelector.Visibility = Visibility.Visible;
            }
            else
            {
                UI_NetSelector.Visibility = Visibility.Collapsed;
                this.Focus();
                Keyboard.Focus(this);
            }
        }

        #endregion

        #region （IsSoftDisabled）

        public bool IsSoftDisabled
        {
            get =>(bool)this.GetValue(IsSoftDisabledProperty);
            set =>this.SetValue(IsSoftDisabledProperty, value);
        }

        private static void OnPropertyChanged_IsSoftDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnIsSoftDisabledChanged(e);
            }
        }

        /// <summary>
        /// Empty hook; a change of IsSoftDisabled has no effect in this class unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual void OnIsSoftDisabledChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region （SpotBoard）

        public LadSpotBoardCore SpotBoardCore
        {
            get => (LadSpotBoardCore)this.GetValue(SpotBoardCoreProperty);
            set => this.SetValue(SpotBoardCoreProperty, value);
        }

        private static void OnPropertyChanged_SpotBoardCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnSpotBoardCoreChanged(e);
            }
        }

        /// <summary>
        /// SpotBoardAnim_Store0 is called before SpotBoardAnim_Update1 receives the change
        /// arguments, and UI_SpotBoard.Tick is set back to 0 only after both have run.
        /// </summary>
        protected virtual void OnSpotBoardCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.SpotBoardAnim_Store0();

            this.SpotBoardAnim_Update1(e);

            this.UI_SpotBoard.Tick = 0;
        }

        #endregion

        #region （是否为插入模式）

        public bool IsInsertMode
        {
            get => (bool)this.GetValue(IsInsertModeProperty);
            set => this.SetValue(IsInsertModeProperty, value);
        }

        private static void OnPropertyChanged_IsInsertMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnIsInsertModeChanged(e);
            }
        }

        /// <summary>
        /// The mode is written into static IsInsertMode members on LadViewFrameworkImage and on the
        /// Core Lad, Stl and Fbd types, so the value is shared by all code that reads those types,
        /// not just this view. The booster entries are reset before Update runs.
        /// </summary>
        protected virtual void OnIsInsertModeChanged(DependencyPropertyChangedEventArgs e)
        {
            LadViewFrameworkImage.IsInsertMode = IsInsertMode;
            Core.Programs.Ladders.Lad.IsInsertMode = IsInsertMode;
            Core.Programs.STLs.Stl.IsInsertMode = IsInsertMode;
            Core.Programs.FBDs.Fbd.IsInsertMode = IsInsertMode;

            this.InvalidateImageBooster();

            this.Update();
        }

        #endregion

        #region （LadDifference）

        public ILadDifference LadDifference
        {
            get => (ILadDifference)this.GetValue(LadDifferenceProperty);
            set => this.SetValue(LadDifferenceProperty, value);
        }

        private static void OnPropertyChanged_LadDifference(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnLadDifferenceChanged(e);
            }
        }

        /// <summary>
        /// Any replacement of the difference object, including setting it to null, triggers a full
        /// Update.
        /// </summary>
        protected virtual void OnLadDifferenceChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        #endregion

        #region （呼叫源列表）

        public IList<LadCallSource> CallSourceList
        {
            get => (IList<LadCallSource>)this.GetValue(CallSourceListProperty);
            set => this.SetValue(CallSourceListProperty, value);
        }

        private static void OnPropertyChanged_CallSourceList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnCallSourceListChanged(e);
            }
        }

        /// <summary>
        /// Keeps CallSource consistent with the list. A null list sets CallSource to default. When
        /// the current CallSource is not in the list (by Contains equality), the first entry is
        /// taken, or default when the list is empty.
        /// </summary>
        protected virtual void OnCallSourceListChanged(DependencyPropertyChangedEventArgs e)
        {
            if (CallSourceList == null)
            {
                CallSource = default;
            }
            else
            {
                if (CallSourceList.Contains(CallSource) == false)
                {
                    CallSource = CallSourceList.FirstOrDefault();
                }
            }

            // With a null list, `?.Count > 0` compares null with 0 and yields false, so a null
            // list goes to the else branch. Example: an empty list collapses both CB_CallSource
            // and BN_CallSource. A non-empty list shows only the button and leaves the combo box's
            // visibility unchanged.
            if (CallSourceList?.Count > 0)
            {
                BN_CallSource.Visibility = Visibility.Visible;
            }
            else
            {
                CB_CallSource.Visibility = BN_CallSource.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region （呼叫源）

        public LadCallSource CallSource
        {
            get => (LadCallSource)this.GetValue(CallSourceProperty);
            set => this.SetValue(CallSourceProperty, value);
        }

        private static void OnPropertyChanged_CallSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnCallSourceChanged(e);
            }
        }

        /// <summary>
        /// Ignored while Lad is null. Otherwise the selected entry's Source is copied into
        /// Lad.CallSource and the view is refreshed.
        /// </summary>
        protected virtual void OnCallSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Lad != null)
            {
                Lad.CallSource = CallSource.Source;
                this.Update();
            }
        }

        #endregion

        #region （IsFloating）

        public bool IsFloating
        {
            get => (bool)this.GetValue(IsFloatingProperty);
            set => this.SetValue(IsFloatingProperty, value);
        }

        private static void OnPropertyChanged_IsFloating(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView _this)
            {
                _this.OnIsFloatingChanged(e);
            }
        }

        protected virtual void OnIsFloatingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region （LadBoolFlowViewer）

        /// <summary>
        /// The concrete viewer fields are exposed directly. The explicit ILadView members return
        /// the same objects typed as their interfaces.
        /// </summary>
        public LadBoolFlowViewer LadFlowViewer => ladflowviewer;
        ILadBoolFlowViewer ILadView.LadFlowViewer => LadFlowViewer;

        #endregion

        #region （FbdBoolFlowViewer）

        public FbdBoolFlowViewer FbdFlowViewer => fbdflowviewer;
        IFbdBoolFlowViewer ILadView.FbdFlowViewer => FbdFlowViewer;

        #endregion

        #region （全部更新）

        /// <summary>
        /// When MC?.GXW3Pro is set, the refresh is delegated to GXW3LV's active item and this
        /// control's own UpdateInternal is not run. Otherwise Dispatcher.Invoke runs UpdateInternal
        /// synchronously on the UI thread, so a caller on another thread blocks until it finishes.
        /// </summary>
        public void Update()
        {
            if (MC?.GXW3Pro != null)
            {
                GXW3LV?.ActivedItem?.Update();
                return;
            }

            this.Dispatcher.Invoke(() =>
            {
                this.UpdateInternal();
            });
        }

        /// <summary>
        /// Unlike Update, this skips the GXW3Pro check. BeginInvoke queues UpdateInternal on the
        /// dispatcher and returns at once.
        /// </summary>
        public void UpdateAsync()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.UpdateInternal();
            }));
        }

        /// <summary>
        /// Each step is applied to LadScanner and then LadOutScanner, and a null scanner is
        /// skipped. The order is fixed: Reset, then UpdateYCount, then IvChangedOnly, and finally
        /// HideAllStbs before ShowInsideStbs.
        /// </summary>
        protected void UpdateInternal()
        {
            var c1 = RS[Enum_ColorUsage.LadView, Enum_ColorStatus.Background];
            this.Background = c1?.Brush;

            // Becomes null when Lad, its Sfc or its Select is null.
            this.SfcUnit = Lad?.Sfc?.Select?.Selected;

            LadScanner?.Reset();
            LadOutScanner?.Reset();

            LadScanner?.UpdateYCount();
            LadOutScanner?.UpdateYCount();

            LadScanner?.IvChangedOnly();
            LadOutScanner?.IvChangedOnly();

            this.HideAllStbs();
            this.ShowInsideStbs();
        }

        /// <summary>
        /// Picks the cursor from the first matching condition in priority order; a null Cursor
        /// means no override of its own. With no Lad, or a Lad in Ready status, the cursor is
        /// always null. Line drawing, pending or active, shows Pen. Description input shows IBeam,
        /// and a table edge hit shows SizeWE. Any other non-Free mouse status shows null. Only in
        /// Free status do the hit tests below choose IBeam. Example: Free status over a Lad item
        /// whose E is Comment gives IBeam.
        /// </summary>
        protected void UpdateCursor()
        {
            MVirStackHitTestReport mStkTestRep = null;
            LadViewItem ladViewItem = null;

            if (this.MouseData is MVirStackHitTestReport _mStkTestRep)
            {
                mStkTestRep = _mStkTestRep;
            }

            if (mStkTestRep?.HitUI is LadViewItem _ladViewPanel)
            {
                ladViewItem = _ladViewPanel;
            }

            // Both hit-test results are null when no LadViewItem is under the mouse, so the
            // value-hit branch cannot match in that case.
            var ladHitTestResult = ((LadScanItem)ladViewItem?.LadScan)?.GetMouseHitTest();
            var ladHitTestResult2 = ((LadScanItem)ladViewItem?.LadScan)?.GetMouseHitTest2();

            if (Lad == null || Lad.Status == Enum_LadStatus.Ready)
            {
                this.Cursor = null;
            }
            else if (MouseStatus == Enum_LadViewMouseStatus.DrawingLine)
            {
                this.Cursor = MCursors.Pen;
            }
            else if (drawinglineprepare != null)
            {
                this.Cursor = MCursors.Pen;
            }
            else if (MouseStatus == Enum_LadViewMouseStatus.InputingDescription)
            {
                this.Cursor = Cursors.IBeam;
            }
            else if (istablehitleftside || istablehitrightside)
            {
                this.Cursor = Cursors.SizeWE;
            }
            else if (MouseStatus != Enum_LadViewMouseStatus.Free)
            {
                this.Cursor = null;
            }
            else if ((ladHitTestResult != null && ladHitTestResult.E == Enum_LadScanHitTest.Value)
                || (ladHitTestResult2 != null && ladHitTestResult2.E == Enum_LadScanHitTest.Value))
            {
                this.Cursor = Cursors.IBeam;
            }
            else if (ladViewItem?.StlScan?.VI >= 0)
            {
                this.Cursor = Cursors.IBeam;
            }
            else if (ladViewItem?.FbdScan?.Val?.HasRoute == false)
            {
                this.Cursor = Cursors.IBeam;
            }
            else if (ladViewItem?.LadScan != null && (ladViewItem.LadScan.E == Enum_ILadScanItem.Comment || ladViewItem.LadScan.E == Enum_ILadScanItem.HitCode))
            {
                this.Cursor = Cursors.IBeam;
            }
            else if (ladViewItem?.StlScan != null && (ladViewItem.StlScan.E == Enum_IStlScanItem.Comment || ladViewItem.StlScan.E == Enum_IStlScanItem.HitCode))
            {
                this.Cursor = Cursors.IBeam;
            }
            else if (ladViewItem?.FbdScan != null && (ladViewItem.FbdScan.E == Enum_IFbdScanItem.Comment || ladViewItem.FbdScan.E == Enum_IFbdScanItem.HitCode))
            {
                this.Cursor = Cursors.IBeam;
            }
            else
            {
                this.Cursor = null;
            }

            // Hidden rather than Collapsed keeps the point view's layout space while it is not
            // shown.
            UI_DrawingLinePointView.Visibility = drawinglineprepare != null ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// With a null Lad, the visibilities stay as they were. No Sfc hides the cover and both
        /// texts. An Sfc with no selected unit shows the cover with TL_Sfc_Not. A selected unit
        /// with zero nets shows the cover with TL_Sfc_Empty. Any other case hides everything.
        /// </summary>
        protected void UpdateSfcCover()
        {
            if (Lad == null)
                return;

            if (Lad.Sfc == null)
            {
                GD_Sfc_Cover.Visibility = Visibility.Collapsed;
                TL_Sfc_Not.Visibility = Visibility.Collapsed;
                TL_Sfc_Empty.Visibility = Visibility.Collapsed;
            }
            else if (SfcUnit == null)
            {
                GD_Sfc_Cover.Visibility = Visibility.Visible;
                TL_Sfc_Not.Visibility = Visibility.Visible;
                TL_Sfc_Empty.Visibility = Visibility.Collapsed;
            }
            else if (SfcUnit.NetCount == 0)
            {
                GD_Sfc_Cover.Visibility = Visibility.Visible;
                TL_Sfc_Not.Visibility = Visibility.Collapsed;
                TL_Sfc_Empty.Visibility = Visibility.Visible;
            }
            else
            {
                GD_Sfc_Cover.Visibility = Visibility.Collapsed;
                TL_Sfc_Not.Visibility = Visibility.Collapsed;
                TL_Sfc_Empty.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The cover is shown only for a main Lad whose parent has not accepted the main program
        /// folder password; a null Lad leaves the visibility unchanged.
        /// </summary>
        public void UpdateUnvisCover()
        {
            if (Lad == null)
                return;

            if (Lad.IsMain && Lad.Parent.IsMainProgramFolderPasswordAccepted == false)
            {
                GD_Unvisibled.Visibility = Visibility.Visible;
            }
            else
            {
                GD_Unvisibled.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// When Lad has call sources, the list starts with one parameterless LadCallSource and then
        /// wraps each source. Example: two sources give three entries. A null Lad or no sources
        /// gives an empty list. Setting CallSourceList runs OnCallSourceListChanged first.
        /// CallSource is then set to the entry whose Source equals Lad.CallSource, or to default
        /// when none matches. OnCallSourceChanged runs only if that value differs.
        /// </summary>
        public void UpdateCallSourceList()
        {
            var list = new List<LadCallSource>();

            if (Lad != null)
            {
                if (Lad.CallSourceList.Count > 0)
                {
                    list.Add(new LadCallSource());
                    list.AddRange(Lad.CallSourceList.Select(_src => new LadCallSource(_src)));
                }
            }

            this.CallSourceList = list;

            this.CallSource = list.FirstOrDefault(_src => _src.Source == Lad?.CallSource);

            // The button's border and background brushes are taken from LadRulerItem.VisualStyle.
            BN_CallSource.BorderBrush = LadRulerItem.VisualStyle.StructBrushDefault;
            BN_CallSource.Background = LadRulerItem.VisualStyle.BackgroundExpandDefault;
        }

        /// <summary>
        /// Delegates directly to LadViewItem.InvalidateWidthAndHeight.
        /// </summary>
        public void InvalidateWidthAndHeight()
        {
            LadViewItem.InvalidateWidthAndHeight();
        }

        /// <summary>
        /// Calls Reset on every value held in booster; the entries themselves stay in the
        /// collection.
        /// </summary>
        public void InvalidateImageBooster()
        {
            foreach (var file in booster.Values)
            {
                file.Reset();
            }
        }

        #endregion
    }
}
