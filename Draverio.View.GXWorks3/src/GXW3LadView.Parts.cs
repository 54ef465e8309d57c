/*
 * Holds the grid ladder view's dependency-property wrappers, the instance methods that their
 * static change callbacks call, and the members of IGXW3LadView. Setting Core or SfcUnit rebuilds
 * the scanners in ResetScanners; they feed the main grid and its three attached lanes, column
 * ruler, row ruler and line-comment column, in the index order the constructor gives them. A row
 * of the core's grid passes through GetScannerRow before any pixel lookup, since an SFC step's
 * scanner has its own row numbers. Edit popups open at the selected cell and the spot board at its
 * spotted cell, and ST block editors move between a used and a free list as their blocks enter and
 * leave the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.UI.VirStacks;
using Draverio.View.GXWorks3.ImageBooster;
using Draverio.View.GXWorks3.Lines;
using Draverio.View.GXWorks3.Units;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// The parts of the grid ladder view that its other files use and declare nowhere: the
    /// properties behind its dependency properties and their change handling, the grid, rulers
    /// and line-comment column it feeds, the edit popups, the ST editors over ST blocks and the
    /// spot board.
    /// </summary>
    public partial class GXW3LadView
    {
        private DispatcherTimer timer;
        private MVirStackHitTestReport hittest;
        private GXW3LadItem hititem;
        private GXW3LadRuler selectingruler;
        /// <summary>
        /// Editors not over any ST block, ready to be used again.
        /// </summary>
        private readonly List<IStView> steditor_frees = new List<IStView>();
        /// <summary>
        /// Editors now placed over an ST block; the block is the editor's Core.
        /// </summary>
        private readonly List<IStView> steditor_useds = new List<IStView>();
        /// <summary>
        /// ST blocks that have an editor in view; HideOutsideStbs takes a block out when its editor
        /// goes back to the free list.
        /// </summary>
        private readonly HashSet<ISTB> stb_visibleds = new HashSet<ISTB>();
        private ISTB _stb_setofs;
        private int _stb_setofs_start = -1;
        private int _stb_setofs_count;
        private bool iswaitingshowsstb;
        private readonly ContextMenu stbmenu = new ContextMenu();
        /// <summary>
        /// The board given by SetSpotBoardView; it is a child of CV_Out while set.
        /// </summary>
        private ILadSpotBoardView ui_spotboard;

        public GXW3LadView()
        {
            // The named UI elements exist only after InitializeComponent, so the setup below has
            // to follow it.
            InitializeComponent();
            InitializeCommands();
            // The line box offers every kind, the reselector only the kinds that are a ladder unit.
            List<GXW3LadTextLineUnitType> kinds = ((Enum_GXW3LadTextLineUnitType[])Enum.GetValues(typeof(Enum_GXW3LadTextLineUnitType)))
                .Select((_e) => new GXW3LadTextLineUnitType(_e)).ToList();
            UI_LineBox.UnitTypeList = kinds;
            UI_LineBox.UnitNameList = GXW3LadCore.UnitList;
            UI_Reselector.UnitTypeList = kinds.Where((_kind) => _kind.ToLadUnitType() != null).ToList();
            // Index 0 is the column ruler, which scrolls only sideways, and 1 and 2 are the row
            // ruler and the line-comment column, which scroll only up and down; OnAttachedChanged
            // and UpdateRulerLayout use these indexes.
            UI_Main.AttachedCollection.Add(new MVirStackAttached() { LockVertical = true });
            UI_Main.AttachedCollection.Add(new MVirStackAttached() { LockHorizontal = true });
            UI_Main.AttachedCollection.Add(new MVirStackAttached() { LockHorizontal = true });
            UI_Main.AttachedCollection[0].Layout.VerticalAlignment = VerticalAlignment.Top;
            UI_Main.AttachedCollection[1].Layout.HorizontalAlignment = HorizontalAlignment.Left;
            UI_Main.AttachedCollection[2].Layout.HorizontalAlignment = HorizontalAlignment.Left;
            // Needs the three lanes added above, since it indexes them.
            UpdateRulerLayout();
            // Picks the first mode; OnAccessModeChanged returns at once while there is no core
            // yet.
            AccessMode = AccessModeList.FirstOrDefault();
        }

        #region 依存関係プロパティ

        /// <summary>
        /// Plain wrappers over GetValue and SetValue; changes made through them or through bindings
        /// reach the static callbacks below.
        /// </summary>
        public GXW3LadCore Core { get { return (GXW3LadCore)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        /// <summary>
        /// The interface sees the same core as the typed property.
        /// </summary>
        IGXW3LadCore IGXW3LadView.Core => Core;
        public GXW3LadScanner LadderScanner { get { return (GXW3LadScanner)GetValue(LadderScannerProperty); } set { SetValue(LadderScannerProperty, value); } }
        public ISfcUnit SfcUnit { get { return (ISfcUnit)GetValue(SfcUnitProperty); } set { SetValue(SfcUnitProperty, value); } }
        public GXW3LadRulerScannerH HorizontalRuler { get { return (GXW3LadRulerScannerH)GetValue(HorizontalRulerProperty); } set { SetValue(HorizontalRulerProperty, value); } }
        public double HorizontalRulerHeight { get { return (double)GetValue(HorizontalRulerHeightProperty); } set { SetValue(HorizontalRulerHeightProperty, value); } }
        public GXW3LadRulerScannerV VerticalRuler { get { return (GXW3LadRulerScannerV)GetValue(VerticalRulerProperty); } set { SetValue(VerticalRulerProperty, value); } }
        public double VerticalRulerWidth { get { return (double)GetValue(VerticalRulerWidthProperty); } set { SetValue(VerticalRulerWidthProperty, value); } }
        public GXW3LadLineCommentScanner LineComments { get { return (GXW3LadLineCommentScanner)GetValue(LineCommentsProperty); } set { SetValue(LineCommentsProperty, value); } }
        public Enum_GXW3LadViewMouseStatus MouseStatus { get { return (Enum_GXW3LadViewMouseStatus)GetValue(MouseStatusProperty); } set { SetValue(MouseStatusProperty, value); } }
        public object MouseData { get { return GetValue(MouseDataProperty); } set { SetValue(MouseDataProperty, value); } }
        public bool IsLineOpened { get { return (bool)GetValue(IsLineOpenedProperty); } set { SetValue(IsLineOpenedProperty, value); } }
        public bool IsLineEditOnly { get { return (bool)GetValue(IsLineEditOnlyProperty); } set { SetValue(IsLineEditOnlyProperty, value); } }
        public bool IsReselectorOpened { get { return (bool)GetValue(IsReselectorOpenedProperty); } set { SetValue(IsReselectorOpenedProperty, value); } }
        public bool IsValueOpened { get { return (bool)GetValue(IsValueOpenedProperty); } set { SetValue(IsValueOpenedProperty, value); } }
        public bool IsBoolOpened { get { return (bool)GetValue(IsBoolOpenedProperty); } set { SetValue(IsBoolOpenedProperty, value); } }
        public bool IsInsertMode { get { return (bool)GetValue(IsInsertModeProperty); } set { SetValue(IsInsertModeProperty, value); } }
        public bool IsBusyBackwork { get { return (bool)GetValue(IsBusyBackworkProperty); } set { SetValue(IsBusyBackworkProperty, value); } }
        public IList<IGXW3LadAccessMode> AccessModeList { get { return (IList<IGXW3LadAccessMode>)GetValue(AccessModeListProperty); } set { SetValue(AccessModeListProperty, value); } }
        public IGXW3LadAccessMode AccessMode { get { return (IGXW3LadAccessMode)GetValue(AccessModeProperty); } set { SetValue(AccessModeProperty, value); } }
        public ILadSpotBoardCore SpotBoardCore { get { return (ILadSpotBoardCore)GetValue(SpotBoardCoreProperty); } set { SetValue(SpotBoardCoreProperty, value); } }
        public bool IsSpotOpened { get { return (bool)GetValue(IsSpotOpenedProperty); } set { SetValue(IsSpotOpenedProperty, value); } }

        /// <summary>
        /// Each callback passes the change to the instance when the sender is a GXW3LadView.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnCoreChanged(e); }
        private static void OnPropertyChanged_LadderScanner(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnLadderScannerChanged(e); }
        private static void OnPropertyChanged_SfcUnit(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnSfcUnitChanged(e); }
        /// <summary>
        /// The number picks the attached lane the constructor set up: 0 column ruler, 1 row ruler,
        /// 2 line comments.
        /// </summary>
        private static void OnPropertyChanged_HorizontalRuler(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnAttachedChanged(0, e.NewValue as IMVirStackItemProvider); }
        private static void OnPropertyChanged_VerticalRuler(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnAttachedChanged(1, e.NewValue as IMVirStackItemProvider); }
        private static void OnPropertyChanged_LineComments(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnAttachedChanged(2, e.NewValue as IMVirStackItemProvider); }
        private static void OnPropertyChanged_HorizontalRulerHeight(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.UpdateRulerLayout(); }
        private static void OnPropertyChanged_VerticalRulerWidth(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.UpdateRulerLayout(); }
        private static void OnPropertyChanged_MouseStatus(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
        private static void OnPropertyChanged_MouseData(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
        /// <summary>
        /// Because ?. skips the whole call when d is not a GXW3LadView, the cast and the NewValue
        /// unboxing are only evaluated for a view.
        /// </summary>
        private static void OnPropertyChanged_IsLineOpened(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnPopupOpenedChanged(((GXW3LadView)d).UI_LineBox, (bool)e.NewValue); }
        private static void OnPropertyChanged_IsLineEditOnly(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
        private static void OnPropertyChanged_IsReselectorOpened(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnPopupOpenedChanged(((GXW3LadView)d).UI_Reselector, (bool)e.NewValue); }
        private static void OnPropertyChanged_IsValueOpened(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnPopupOpenedChanged(((GXW3LadView)d).UI_ValueBox, (bool)e.NewValue); }
        private static void OnPropertyChanged_IsBoolOpened(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnPopupOpenedChanged(((GXW3LadView)d).UI_BoolBox, (bool)e.NewValue); }
        private static void OnPropertyChanged_IsInsertMode(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnIsInsertModeChanged(e); }
        private static void OnPropertyChanged_IsBusyBackwork(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnIsBusyBackworkChanged(e); }
        private static void OnPropertyChanged_AccessModeList(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
        private static void OnPropertyChanged_AccessMode(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnAccessModeChanged(e); }
        private static void OnPropertyChanged_SpotBoardCore(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnSpotChanged(); }
        private static void OnPropertyChanged_IsSpotOpened(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as GXW3LadView)?.OnSpotChanged(); }

        /// <summary>
        /// A new core is shown through new scanners; the view becomes the core's view and hands
        /// it its access mode and SFC step.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old core lets go of its view only while it still points at this one, so a core
            // that already belongs to another view keeps it.
            if (e.OldValue is GXW3LadCore oldcore && oldcore.View == this) oldcore.View = null;
            GXW3LadCore core = e.NewValue as GXW3LadCore;
            if (core != null)
            {
                core.View = this;
                // The as cast gives the core null when the mode is not a GXW3LadAccessMode.
                core.AccessMode = AccessMode as GXW3LadAccessMode;
                core.SfcUnit = SfcUnit;
            }
            // Every core change builds new scanners, rulers and line comments, or clears them all
            // when the core is null.
            ResetScanners();
        }

        protected virtual void OnSfcUnitChanged(DependencyPropertyChangedEventArgs e)
        {
            // The core has to know the SFC step before ResetScanners builds a scanner for it.
            if (Core != null) Core.SfcUnit = SfcUnit;
            ResetScanners();
        }

        protected virtual void OnLadderScannerChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Main.ItemProvider = LadderScanner;
        }

        protected void OnAttachedChanged(int index, IMVirStackItemProvider provider)
        {
            // An index past the lanes is ignored.
            if (index < UI_Main.AttachedCollection.Count) UI_Main.AttachedCollection[index].ItemProvider = provider;
        }

        /// <summary>
        /// The grid sits right of the row ruler and below the column ruler.
        /// </summary>
        protected void UpdateRulerLayout()
        {
            // With a row ruler 30 wide and a column ruler 20 high, the grid starts at (30, 20),
            // the column ruler is 20 high from x 30, and the row ruler is 30 wide from y 20.
            UI_Main.InnerLayoutContext.Margin = new Thickness(VerticalRulerWidth, HorizontalRulerHeight, 0, 0);
            UI_Main.AttachedCollection[0].Layout.Height = HorizontalRulerHeight;
            UI_Main.AttachedCollection[0].Layout.Margin = new Thickness(VerticalRulerWidth, 0, 0, 0);
            UI_Main.AttachedCollection[1].Layout.Width = VerticalRulerWidth;
            UI_Main.AttachedCollection[1].Layout.Margin = new Thickness(0, HorizontalRulerHeight, 0, 0);
            // The line-comment column starts past the pointer and step columns: at scale 1 and a
            // row ruler 30 wide, at 30 + 40 + 48 = 118.
            UI_Main.AttachedCollection[2].Layout.Margin = new Thickness(VerticalRulerWidth + GXW3LadItemView.PointerWidth + GXW3LadItemView.StepWidth, HorizontalRulerHeight, 0, 0);
        }

        /// <summary>
        /// The grid of the core (or of its SFC step), with its column and row rulers and the
        /// line-comment column.
        /// </summary>
        protected void ResetScanners()
        {
            GXW3LadCore core = Core;
            if (core == null)
            {
                LadderScanner = null;
                HorizontalRuler = null;
                VerticalRuler = null;
                LineComments = null;
                return;
            }
            // With an SFC step the grid shows that step through GXW3LadScannerInSfc; otherwise the
            // whole core.
            GXW3LadScanner scanner = SfcUnit != null ? new GXW3LadScannerInSfc(core, SfcUnit) : new GXW3LadScanner(core);
            LadderScanner = scanner;
            // The rulers take their counts from the new scanner; Update refreshes them after a
            // later rebuild.
            HorizontalRuler = new GXW3LadRulerScannerH(HorizontalRulerHeight, scanner.XCount);
            VerticalRuler = new GXW3LadRulerScannerV(VerticalRulerWidth, scanner.YCount);
            LineComments = new GXW3LadLineCommentScanner(scanner);
            ShowInsideStbsAsync();
        }

        protected virtual void OnAccessModeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The mode decides what the rows show (values while monitoring), so the grid is built
            // again.
            if (Core == null) return;
            // Order matters: the core takes the mode and rebuilds its rows first, then Update
            // shows the rebuilt grid.
            Core.AccessMode = AccessMode as GXW3LadAccessMode;
            Core.Update();
            Update();
        }

        protected virtual void OnIsInsertModeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Both flags are static, so the mode holds for every view; the image cache is dropped
            // because images drawn in the old mode would otherwise be reused.
            GXW3LadCore.IsInsertMode = IsInsertMode;
            GXW3FrameworkImage.IsInsertMode = IsInsertMode;
            GXW3LadItemView.InvalidateWidthAndHeight();
            UI_Main.InvalidateVisual();
        }

        protected virtual void OnIsBusyBackworkChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Busy.Visibility = IsBusyBackwork ? Visibility.Visible : Visibility.Collapsed;
            // The busy indicator's tick restarts from 0 when it is hidden.
            if (!IsBusyBackwork) UI_Busy.Tick = 0;
        }

        /// <summary>
        /// An edit popup opens at the selected cell with the keyboard in it; closing it gives the
        /// keyboard back to the grid.
        /// </summary>
        protected void OnPopupOpenedChanged(FrameworkElement popup, bool opened)
        {
            if (opened)
            {
                Rect rect = GetSelectedRect();
                // Only these four popup types take a placement rect; any other element is just
                // made visible.
                if (popup is GXW3LadTextLineBox linebox) linebox.PlacementRectange = rect;
                else if (popup is GXW3UnitReselector reselector) reselector.PlacementRectange = rect;
                else if (popup is Values.GXW3ValueBox valuebox) valuebox.PlacementRectange = rect;
                else if (popup is Values.GXW3BoolBox boolbox) boolbox.PlacementRectange = rect;
                popup.Visibility = Visibility.Visible;
                // Focus is posted at Input priority so it runs after the change of visibility is
                // processed.
                Dispatcher.BeginInvoke(new Action(() => Keyboard.Focus(popup)), DispatcherPriority.Input);
            }
            else
            {
                popup.Visibility = Visibility.Collapsed;
                // Focus is taken back only if the popup held it, so focus that moved elsewhere
                // stays there.
                if (popup.IsKeyboardFocusWithin) Keyboard.Focus(this);
            }
        }

        /// <summary>
        /// The selected cell in view pixels, or an empty rect at the top left without a selection.
        /// </summary>
        protected Rect GetSelectedRect()
        {
            GXW3LadCore core = Core;
            // A negative X means nothing is selected; the rect then sits at the grid's origin,
            // past both rulers.
            if (core == null || core.SelectedPoint.X < 0) return new Rect(VerticalRulerWidth, HorizontalRulerHeight, 0, 0);
            // The core row becomes a scanner row before the pixel lookup; HitActualX and
            // HitActualY give the left or top edge of a cell for false and the right or bottom
            // edge for true.
            int y = GetScannerRow(core.SelectedPoint.Y);
            double left = UI_Main.HitActualX(core.SelectedPoint.X, false);
            double top = UI_Main.HitActualY(y, false);
            double right = UI_Main.HitActualX(core.SelectedPoint.X, true);
            double bottom = UI_Main.HitActualY(y, true);
            // Math.Max keeps the rect from having a negative size when an end edge comes out
            // before the start edge.
            return new Rect(new Point(left, top), new Point(Math.Max(left, right), Math.Max(top, bottom)));
        }

        /// <summary>
        /// A row of the core's grid as a row of the scanner (the SFC step's grid).
        /// </summary>
        protected int GetScannerRow(int y)
        {
            return LadderScanner is GXW3LadScannerInSfc insfc ? insfc.GetY_Old2Sfc(y) : y;
        }

        #endregion

        #region IGXW3LadView

        /// <summary>
        /// Shows the core's current grid (the program rebuilds the core before it calls this).
        /// </summary>
        public void Update()
        {
            GXW3LadScanner scanner = LadderScanner;
            if (scanner == null) return;
            // The scanner is told first, since the rulers take its new counts.
            scanner.IvChanged();
            if (HorizontalRuler != null)
            {
                HorizontalRuler.XCount = scanner.XCount;
                HorizontalRuler.IvChanged();
            }
            if (VerticalRuler != null)
            {
                VerticalRuler.YCount = scanner.YCount;
                VerticalRuler.IvChanged();
            }
            LineComments?.IvChanged();
            LineCommentsResizeWidth();
            ShowInsideStbsAsync();
        }

        public void InvalidateImageBooster()
        {
            GXW3LadItemView.InvalidateWidthAndHeight();
            Update();
        }

        public void SelectIntoView()
        {
            GXW3LadCore core = Core;
            if (core == null || core.SelectedPoint.X < 0) return;
            int y = GetScannerRow(core.SelectedPoint.Y);
            // A negative scanner row is not scrolled to.
            if (y < 0) return;
            UI_Main.ScrollIntoView(core.SelectedPoint.X, y);
        }

        /// <summary>
        /// Selects the step column of the net holding the step.
        /// </summary>
        public void SelectStep(int step)
        {
            GXW3LadCore core = Core;
            if (core == null) return;
            // Takes the last net whose step is not after the target, skipping nets without a step:
            // with nets at steps 0, 10 and 25, step 17 selects the net at 10.
            GXW3LadNet net = core.Nets.LastOrDefault((_net) => _net.Step >= 0 && _net.Step <= step);
            if (net == null) return;
            core.SelectMove(1, net.StartRow);
            SelectIntoView();
        }

        /// <summary>
        /// Opens the line box on the selected cell with the text typed so far.
        /// </summary>
        public void UI_LineBox_Open(string text)
        {
            if (Core == null) return;
            IsLineEditOnly = false;
            // Typed text opens with the first kind, and the caret goes to the end of the text so
            // typing goes on after it.
            UI_LineBox.UnitType = UI_LineBox.UnitTypeList.FirstOrDefault();
            UI_LineBox.Text = text ?? string.Empty;
            IsLineOpened = true;
            UI_LineBox.TX_Text.CaretIndex = UI_LineBox.Text.Length;
        }

        /// <summary>
        /// Opens the line box on the selected cell for a unit of the type.
        /// </summary>
        public void UI_LineBox_Open(ILadUnitType type)
        {
            if (Core == null) return;
            IsLineEditOnly = false;
            // A type that no kind in the list matches falls back to the first kind.
            UI_LineBox.UnitType = UI_LineBox.UnitTypeList.FirstOrDefault((_kind) => _kind.IsLadUnitType(type)) ?? UI_LineBox.UnitTypeList.FirstOrDefault();
            UI_LineBox.Text = string.Empty;
            IsLineOpened = true;
        }

        protected void UI_ValueBox_Open(ILadVal val)
        {
            UI_ValueBox.Val = val;
            // The box starts with the value as shown, or empty when the value has no store.
            UI_ValueBox.TX_Value.Text = val.Store?.ShowValue ?? string.Empty;
            IsValueOpened = true;
        }

        protected void UI_BoolBox_Open(ILadVal val)
        {
            UI_BoolBox.Val = val;
            IsBoolOpened = true;
        }

        /// <summary>
        /// The units of the cells in view.
        /// </summary>
        public IEnumerable<ILadUnit> VisibleUnits
        {
            get
            {
                GXW3LadScanner scanner = LadderScanner;
                if (scanner == null) return Enumerable.Empty<ILadUnit>();
                HashSet<ILadUnit> units = new HashSet<ILadUnit>();
                // Both ends of the viewport are included and clamped to the scanner's counts; the
                // set keeps a unit spread over several cells once, so a box three cells wide
                // counts once.
                for (int y = UI_Main.Y; y <= UI_Main.Y + UI_Main.VH && y < scanner.YCount; y++)
                    for (int x = UI_Main.X; x <= UI_Main.X + UI_Main.VW && x < scanner.XCount; x++)
                        if (scanner.GetItem(x, y) is GXW3LadItem item && item.Unit != null)
                            units.Add(item.Unit);
                return units;
            }
        }

        /// <summary>
        /// A monitored value changed: the cells take their values again.
        /// </summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            // Only the scanner is told; the cells take their values again when the grid draws
            // them.
            LadderScanner?.IvChanged();
        }

        public double GetUnitWidth() => GXW3LadItemView.UnitWidth;

        public void SetSpotBoardCore(ILadSpotBoardCore boardcore) { SpotBoardCore = boardcore; }

        /// <summary>
        /// The program hands the view its spot board, which is shown over the grid.
        /// </summary>
        public void SetSpotBoardView(ILadSpotBoardView boardview)
        {
            // The old board loses both handlers and its place on CV_Out before the new one is
            // hooked, so events do not arrive twice.
            if (ui_spotboard != null)
            {
                ui_spotboard.ScrollCenter -= UI_SpotBoard_ScrollCenter;
                ui_spotboard.ToolClick -= UI_SpotBoard_ToolClick;
                if (ui_spotboard is UIElement old) CV_Out.Children.Remove(old);
            }
            ui_spotboard = boardview;
            if (ui_spotboard != null)
            {
                ui_spotboard.ScrollCenter += UI_SpotBoard_ScrollCenter;
                ui_spotboard.ToolClick += UI_SpotBoard_ToolClick;
                // A board already on the canvas is not added again.
                if (ui_spotboard is UIElement ue && !CV_Out.Children.Contains(ue)) CV_Out.Children.Add(ue);
            }
            OnSpotChanged();
        }

        public void SetSpotLad(ILad _lad)
        {
            if (SpotBoardCore != null) SpotBoardCore.Lad = _lad;
        }

        public void SetSpotToStb(ISTB stb, int start, int count)
        {
            if (SpotBoardCore != null)
            {
                // The spot board is pointed at a text range of the ST block, from start for count
                // characters.
                SpotBoardCore.TargetSTB = stb;
                SpotBoardCore.TargetSTB_TextStart = start;
                SpotBoardCore.TargetSTB_TextCount = count;
            }
            SetOffsetInStb(stb, start, count);
        }

        public void OpenSpot() { IsSpotOpened = true; }

        protected void OnSpotChanged()
        {
            if (ui_spotboard == null) return;
            ui_spotboard.Core = SpotBoardCore;
            // The board shows only while it is opened and has a core.
            if (ui_spotboard is UIElement ue) ue.Visibility = IsSpotOpened && SpotBoardCore != null ? Visibility.Visible : Visibility.Collapsed;
            ui_spotboard.Tick = 0;
            // Places the board at its spot again after any change.
            SpotBoardAnim_Update1();
        }

        /// <summary>
        /// Keeps the spot board beside its spot while the grid scrolls.
        /// </summary>
        protected void SpotBoardAnim_Update1()
        {
            // Needs a board that can be placed, a spotted net and a core.
            if (!(ui_spotboard is FrameworkElement fe) || SpotBoardCore?.Net == null || Core == null) return;
            int nx, ny;
            if (!Core.TryGetLocation(SpotBoardCore.Net, SpotBoardCore.X, SpotBoardCore.Y, out nx, out ny)) return;
            ny = GetScannerRow(ny);
            if (ny < 0) return;
            Canvas.SetLeft(fe, UI_Main.HitActualX(nx, false));
            // The board's top left goes to the left edge and bottom edge of the spotted cell, so
            // it opens just below that cell.
            Canvas.SetTop(fe, UI_Main.HitActualY(ny, true));
        }

        /// <summary>
        /// Centres the grid on a unit position of a net, selects it and opens the spot board
        /// there with the title and message.
        /// </summary>
        public void ScrollCenterAndSpot(ILadNet net, int x, int y, Enum_LadSpotBoardCore e, string title, string message)
        {
            GXW3LadCore core = Core;
            if (core == null) return;
            int nx, ny;
            // Nothing happens when the net position has no cell in the core's grid.
            if (!core.TryGetLocation(net, x, y, out nx, out ny)) return;
            // Selection uses the core's row, scrolling the scanner's row, which is skipped when
            // negative.
            core.SelectMove(nx, ny);
            int sy = GetScannerRow(ny);
            if (sy >= 0) UI_Main.ScrollCenter(nx, sy);
            // Without a spot board core, one is made by the board view, when there is one.
            if (SpotBoardCore == null && ui_spotboard != null) SpotBoardCore = ui_spotboard.CreateCore();
            if (SpotBoardCore != null)
            {
                SpotBoardCore.E = e;
                SpotBoardCore.Lad = core.Lad;
                SpotBoardCore.Net = net;
                SpotBoardCore.X = x;
                SpotBoardCore.Y = y;
                SpotBoardCore.Title = title;
                SpotBoardCore.Message = message;
            }
            // Setting a dependency property to the value it already has raises no change callback,
            // so OnSpotChanged is also called directly when the board was already open.
            IsSpotOpened = true;
            OnSpotChanged();
        }

        public void CmdAdd(ILadUnitType type) { CmdAdd(type, new string[0]); }
        public void CmdAdd(ILadUnitType type, params string[] args)
        {
            if (type == null) return;
            // The unit's name leads the arguments: type T with "A" and "B" gives T's name, "A",
            // "B"; null args add nothing.
            Core?.SetUnit(new[] { GXW3LadItem.GetName(type) }.Concat(args ?? new string[0]).ToArray());
        }
        /// <summary>
        /// STL types go through their ladder type; a null STL type reaches CmdAdd with null and
        /// adds nothing.
        /// </summary>
        public void CmdAdd(IStlUnitType type) { CmdAdd(type?.LadType, new string[0]); }
        public void CmdAdd(IStlUnitType type, params string[] args) { CmdAdd(type?.LadType, args); }
        public void CmdAdd(IFbdUnitType type) { CmdAdd(type, new string[0]); }
        public void CmdAdd(IFbdUnitType type, params string[] args)
        {
            if (type == null) return;
            // FBD types give their own Name rather than the name from GXW3LadItem.GetName.
            Core?.SetUnit(new[] { type.Name }.Concat(args ?? new string[0]).ToArray());
        }

        public IEnumerable<IMonitorViewportElement> GetMonitorViewportElements(ISTB stb)
        {
            // An ST block with no editor in use gives no elements.
            IStView view = steditor_useds.FirstOrDefault((_editor) => _editor.Core == stb);
            return view?.Visibles ?? Enumerable.Empty<IMonitorViewportElement>();
        }

        #endregion

        #region ST ブロック

        /// <summary>
        /// The nets, their rows and the columns in view.
        /// </summary>
        protected GXW3LadViewportReport _AnalyzeViewport(GXW3LadCore core)
        {
            GXW3LadViewportReport report = new GXW3LadViewportReport();
            int top = UI_Main.Y;
            int bottom = UI_Main.Y + UI_Main.VH;
            if (LadderScanner is GXW3LadScannerInSfc insfc)
            {
                top = insfc.GetY_Sfc2Old(top);
                bottom = insfc.GetY_Sfc2Old(Math.Min(bottom, insfc.YCount - 1));
            }
            report.X0 = UI_Main.X;
            // The last column is clamped to the core's width, since the viewport can reach past
            // it.
            report.X1 = Math.Min(UI_Main.X + UI_Main.VW, core.Width - 1);
            report.N0 = core.Nets.Count;
            // N0 starts past the last net and N1 before the first, so with no net in view N0 ends
            // above N1.
            report.N1 = -1;
            for (int n = 0; n < core.Nets.Count; n++)
            {
                GXW3LadNet net = core.Nets[n];
                int first = net.StartRow;
                int last = net.StartRow + net.Rows.Count - 1;
                // Nets that end above the viewport or start below it are skipped.
                if (last < top || first > bottom) continue;
                // Nets go in ascending order, so the first net in view sets N0 and each later one
                // in view moves N1; a net on rows 10 to 14 with top 12 gives Y0 2, and with bottom
                // 13 gives Y1 3.
                if (n < report.N0) { report.N0 = n; report.Y0 = Math.Max(0, top - first); }
                if (n > report.N1) { report.N1 = n; report.Y1 = Math.Min(net.Rows.Count - 1, bottom - first); }
            }
            return report;
        }

        /// <summary>
        /// The editors of ST blocks that left the view go back to the free list.
        /// </summary>
        protected void HideOutsideStbs()
        {
            GXW3LadCore core = Core;
            // Iterates a copy because editors are taken out of the list inside the loop.
            foreach (IStView editor in steditor_useds.ToList())
            {
                ISTB stb = editor.Core as ISTB;
                int nx = -1, ny = -1;
                // An editor stays only if its block's unit has a cell in the core's grid; without
                // a core or a block's unit it is released. Parent.Parent is the unit's net.
                bool inside = core != null && stb?.Parent != null && core.TryGetLocation(stb.Parent.Parent, stb.Parent.X, stb.Parent.Y, out nx, out ny);
                if (inside)
                {
                    int sy = GetScannerRow(ny);
                    // The cell at the unit's top left must lie in the viewport, both ends
                    // included.
                    inside = sy >= UI_Main.Y && sy <= UI_Main.Y + UI_Main.VH && nx >= UI_Main.X && nx <= UI_Main.X + UI_Main.VW;
                }
                if (inside) continue;
                steditor_useds.Remove(editor);
                steditor_frees.Add(editor);
                CV_Sts.Children.Remove(editor as UIElement);
                if (stb != null) stb_visibleds.Remove(stb);
            }
        }

        /// <summary>
        /// Puts an ST block's editor over its unit's cells.
        /// </summary>
        protected void LocateStb(IStView editor)
        {
            ISTB stb = editor?.Core as ISTB;
            ILadUnit unit = stb?.Parent;
            if (unit == null || Core == null || !(editor is UIElement ue)) return;
            int nx, ny;
            if (!Core.TryGetLocation(unit.Parent, unit.X, unit.Y, out nx, out ny)) return;
            ny = GetScannerRow(ny);
            if (ny < 0) return;
            // The editor covers the unit from its top-left cell.
            Canvas.SetLeft(ue, UI_Main.HitActualX(nx, false));
            Canvas.SetTop(ue, UI_Main.HitActualY(ny, false));
            // The size is the unit's size in cells, at least one each way; a unit 3 wide and 2
            // high gives 192 by 72 at scale 1. Rows' comment bands are not counted.
            editor.Width = GXW3LadItemView.UnitWidth * Math.Max(1, unit.Width);
            editor.Height = GXW3LadItemView.UnitHeight * Math.Max(1, unit.Height);
        }

        protected void LocateVisibledStbs()
        {
            // Called to keep the editors over their units, for example after a scroll or rescale.
            foreach (IStView editor in steditor_useds) LocateStb(editor);
        }

        #endregion

        #region 外部キャンバス

        /// <summary>
        /// Shows the popups that are open, at the selected cell.
        /// </summary>
        protected void CV_Out_CastOut()
        {
            // Each open popup is placed again at the selected cell and each closed one is
            // collapsed; the spot board follows its spot.
            OnPopupOpenedChanged(UI_LineBox, IsLineOpened);
            OnPopupOpenedChanged(UI_Reselector, IsReselectorOpened);
            OnPopupOpenedChanged(UI_ValueBox, IsValueOpened);
            OnPopupOpenedChanged(UI_BoolBox, IsBoolOpened);
            OnSpotChanged();
        }

        /// <summary>
        /// Closes every popup and the spot board.
        /// </summary>
        protected void CV_Out_HideAll()
        {
            // Each setter that changes a value runs its callback, which collapses that popup; one
            // that is already false changes nothing.
            IsLineOpened = false;
            IsReselectorOpened = false;
            IsValueOpened = false;
            IsBoolOpened = false;
            IsSpotOpened = false;
        }

        #endregion
    }
}
