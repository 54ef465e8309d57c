/*
 * Part of the ladder editing control: a WPF UserControl that shows a ladder program (Lad) and
 * keeps its editing state in dependency properties. Each property's static change callback
 * forwards to an overridable instance method. Assigning Lad detaches the previous program and
 * attaches the new one, builds or reuses an input and an output LadScanner, restores the position
 * saved in the program's LastViewport, and resets hit tests, spot and ST editors. SfcUnit changes
 * are pushed into the program and both scanners, and MouseStatus and MouseData drive mouse-follow,
 * hover refresh and the cursor. The Is...Opened flags fill or close the selector, line input,
 * value box and title box, and closing hands keyboard focus back to the view.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.ImageBooster;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Smart7;
using Draverio.Common.UI.VirStacks;
using Draverio.Core;
using Draverio.Core.Programs.Ladders;
using Draverio.LLM;
using Draverio.LLM.Gens;
using Draverio.MarkDown.Core;
using Draverio.View.Programs.Dialogs;
using Draverio.View.Programs.Ladders.Comments;
using Draverio.View.Programs.Ladders.Draggings;
using Draverio.View.Programs.Ladders.Drawings;
using Draverio.View.Programs.Ladders.ImageBooster;
using Draverio.View.Programs.Ladders.Inputs;
using Draverio.View.Programs.Ladders.Values;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.STs;
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Draverio.View.Programs.FBDs;


namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// ユーザーに見せる画面です．
    /// </summary>
    public partial class LadView : UserControl, ILadView, IMonitorViewport
    {
        #region < Initialize > ――――――――――――――――――――――――――――――――――――――――――――――

        #region < Before > ――――――――――――――――――――――――――――――――――――――――――

        /// <summary>
        /// タイマーです．
        /// </summary>
        DispatcherTimer timer;
        
        /// <summary>
        /// 5秒タイマーです．
        /// </summary>
        DispatcherTimer timer_5s;

        /// <summary>
        /// 前回特定したヒットテストです．
        /// </summary>
        MVirStackHitTestReport hit0;

        /// <summary>
        /// 今回特定したヒットテストです．
        /// </summary>
        MVirStackHitTestReport hit1;

        /// <summary>
        /// 前回の判定していた行列成分です．
        /// </summary>
        LadScanItem hititem0;

        /// <summary>
        /// 今回の行列成分です．
        /// </summary>
        LadScanItem hititem1;

        /// <summary>
        /// 前回の判定しているSTL行．
        /// </summary>
        StlScanItem hitstlitem0;

        /// <summary>
        /// 今回の判定しているSTL行．
        /// </summary>
        StlScanItem hitstlitem1;

        /// <summary>
        /// 前回の判定していたFBDアイテム．
        /// </summary>
        FbdScanItem hitfbditem0;

        /// <summary>
        /// 今回の判定しているFBDアイテム．
        /// </summary>
        FbdScanItem hitfbditem1;

        /// <summary>
        /// 前回の判定していたラダーです．
        /// </summary>
        LadScanHitTest ladscan_hittest;

        /// <summary>
        /// 今回の判定しているラダーです．
        /// </summary>
        LadScanHitTest ladscan_hittest2;

        /// <summary>
        /// 表を触っている時の列です．
        /// </summary>
        int tablecolumn;

        /// <summary>
        /// 表の左端です．
        /// </summary>
        bool istablehitleftside;

        /// <summary>
        /// 表の右端です．
        /// </summary>
        bool istablehitrightside;


        /// <summary>
        /// ドラッグ＆ドロップ時の情報です．
        /// </summary>
        LadDrawingLineObject drawinglineprepare;

        /// <summary>
        /// 計器のドラッグ＆ドロップ時の情報です．
        /// </summary>
        LadDrawingLineObject fbdargprepare;

        /// <summary>
        /// 置く予定の変数です．
        /// </summary>
        ILadVal symbolprepare;

        
        /// <summary>
        /// Prepared candidate lists for UI_Selector, read by index when the selector opens: index 0
        /// is the home list when no outline unit is selected, index 1 is used for FBD programs, and
        /// index 4 is used when the selected outline unit has the OutputBit parameter layout.
        /// </summary>
        List<IList> inputlists;


        /// <summary>
        /// 編集モードでの右クリックメニューです．
        /// </summary>
        ContextMenu editmenu;

        /// <summary>
        /// モニタモードでの右クリックメニューです．
        /// </summary>
        ContextMenu monitormenu;

        /// <summary>
        /// 命令入力中テキストでの右クリックメニューです．
        /// </summary>
        ContextMenu argtextmenu;
        
        /// <summary>
        /// 計器編集中テキストでの右クリックメニューです．
        /// </summary>
        ContextMenu fbdargmenu;
        
        /// <summary>
        /// 段での右クリックメニューです．
        /// </summary>
        ContextMenu rowmenu;
        
        /// <summary>
        /// 列での右クリックメニューです．
        /// </summary>
        ContextMenu columnmenu;

        /// <summary>
        /// ネットワークとして使われる列部分での右クリックメニューです．
        /// </summary>
        ContextMenu networkmenu;

        /// <summary>
        /// ST文での右クリックメニューです．
        /// </summary>
        ContextMenu stbmenu;

        /// <summary>
        /// 命令選択の右クリックメニューです．
        /// </summary>
        ContextMenu instselmenu;

        /// <summary>
        /// 枠組み画像の一覧です．
        /// </summary>
        Dictionary<Enum_LadViewFrameworkImage, LadViewFrameworkImage> booster;

        /// <summary>
        /// モニタ切替ダイアログです．
        /// </summary>
        SelectEditProgramOrValueDialog monieditselector;

        /// <summary>
        /// ＳＴ入力エディットです．余っている．
        /// </summary>
        List<StEditor> steditor_frees;

        /// <summary>
        /// ＳＴ入力エディットです．使われている．
        /// </summary>
        List<StEditor> steditor_useds;

        /// <summary>
        /// 見えているＳＴ．
        /// </summary>
        HashSet<ISTB> stb_visibleds;


        /// <summary>
        /// ＳＴ入力画面を出すために少し待っています．
        /// </summary>
        bool iswaitingshowsstb;


        /// <summary>
        /// 選択を行う前の位置．
        /// </summary>
        int beforeselectall_n0, beforeselectall_n1, beforeselectall_x0, beforeselectall_x1, beforeselectall_y0, beforeselectall_y1;

        /// <summary>
        /// ラダーの通電表示です．
        /// </summary>
        LadBoolFlowViewer ladflowviewer;

        /// <summary>
        /// FBDの通電表示です．
        /// </summary>
        FbdBoolFlowViewer fbdflowviewer;

        ISTB _stb_setofs;

        int _stb_setofs_count;

        LLM_AnswerTodo netsel_todo;

        MMDParagraph netsel_todo_data;

        string netsel_todo_import_file;


        /// <summary>
        /// ビューが取得している現在の命令です．
        /// </summary>
        int _stb_setofs_start = -1;
        #endregion

        /// <summary>
        /// ビューを指定して初期化．
        /// </summary>
        public LadView()
        {
            // Must run first, because it creates the named XAML elements (UI_In, UI_Selector,
            // UI_Line and others) that the initializers below and the property callbacks use.
            InitializeComponent();

            #region < Functions > ――――――――――――――――――――――――――――――――――――――――――――

            // The initializers run once per instance in this order. UpdateCallSourceList runs last
            // here and runs again each time Lad changes.
            InitializeCommands();
            InitializeLadInputs();
            InitializeLine();
            InitializeValBox();
            InitializeTitleBox();
            InitializeEditMenu();
            InitializeMonitorMenu();
            InitializeArgTextMenu();
            InitializeFbdArgMenu();
            InitializeRowMenu();
            InitializeColumnMenu();
            InitializeNetworkMenu();
            InitializeInstSelMenu();
            InitializeSTBMenu();
            InitializeBooster();
            InitializeDialog();
            InitializePropertiesBindings();
            InitializeStEditors();
            InitializeFlowViewer();
            UpdateCallSourceList();
            #endregion
        }
        #endregion

        #region < DependencyProperty > ――――――――――――――――――――――――――――――――――――――――――――――
        #region Lad

        /// <summary>
        /// ラダープログラムです．
        /// </summary>
        public ILad Lad
        {
            // The getter casts the stored value. Null is allowed, and assigning null makes
            // OnLadChanged drop both scanners and reset the transient view state.
            get { return (ILad)GetValue(LadProperty); }
            set { SetValue(LadProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="LadProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_Lad(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // WPF property callbacks are static, so the sender is tested for LadView and the work
            // is forwarded to the virtual instance method, which a subclass can override. Any
            // other sender is ignored.
            if (d is LadView ladview)
                ladview.OnLadChanged(e);
        }

        /// <summary>
        /// 値が<see cref="LadProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnLadChanged(DependencyPropertyChangedEventArgs e)
        {
            // Every step below runs inside one try block whose catch discards any exception. A
            // failure part-way through therefore leaves the remaining steps, such as scanner
            // setup, cover updates and the scroll step, skipped without notice.
            try
            {
                #region <Old>

                // Detaches the outgoing program. Its current viewport is captured by
                // _AnalyzeViewport and stored on it as LastViewport, so assigning that program
                // again later restores the position in the initialize branch below.
                if (e.OldValue is ILad oldlad)
                {
                    var viewport = _AnalyzeViewport(oldlad);
                    oldlad.LastViewport = viewport;
                    // Handlers are removed and the back references View and SfcUnit are cleared,
                    // so the old program no longer notifies this view or points to it.
                    oldlad.PropertyChanging -= OnLadPropertyChanging;
                    oldlad.PropertyChanged -= OnLadPropertyChanged;
                    oldlad.View = null;
                    oldlad.SfcUnit = null;
                    // The null-conditional chain skips programs without an SFC or without a
                    // selection object; the SelectChanged handler is only removed where one could
                    // have been added.
                    if (oldlad?.Sfc?.Select != null)
                        oldlad.Sfc.Select.SelectChanged -= OnSfcSelectedChanged;
                }
                #endregion

                #region <New>
                if (e.NewValue is ILad newlad)
                {
                    // Attaches the incoming program. Handlers are added, the program gets a back
                    // reference to this view and the view's current SfcUnit, and SFC selection
                    // changes are followed when a selection object exists.
                    newlad.PropertyChanging += OnLadPropertyChanging;
                    newlad.PropertyChanged += OnLadPropertyChanged;
                    newlad.View = this;
                    newlad.SfcUnit = SfcUnit;
                    if (newlad?.Sfc?.Select != null)
                        newlad.Sfc.Select.SelectChanged += OnSfcSelectedChanged;
                }
                #endregion

                #region <Initialize>
                // Scanners and position are set up only when a program is present and
                // App.MC.GXW3Pro is null. In any other case the else branch drops both scanners.
                if (Lad != null && App.MC.GXW3Pro == null)
                {
                    //スキャナー -------------------------------------------------------
                    if (LadScanner == null)
                        LadScanner = new LadScanner(Lad, false);
                    else
                        LadScanner.Lad = Lad;
                    // Existing scanners are reused by swapping their Lad rather than being
                    // recreated. The constructor's second argument separates the input scanner
                    // (false) from the output scanner (true).
                    if (LadOutScanner == null)
                        LadOutScanner = new LadScanner(Lad, true);
                    else
                        LadOutScanner.Lad = Lad;
                    // Restores the saved position. The net index N0 and the X0/Y0 of LastViewport
                    // are wrapped in a Unit scan item and converted to scanner grid coordinates,
                    // then clamped to 0..XCount-1 and 0..YCount-1. For example, GetX returning 15
                    // with XCount 10 gives X = 9, and -2 gives 0. VX and VY are zeroed so no
                    // scroll motion carries over.
                    if (Lad.LastViewport != null && Lad.Count > 0)
                    {
                        int n = Lad.LastViewport.N0;
                        var net = Lad[n];
                        var item = new LadScanItem(Enum_ILadScanItem.Unit, net, Lad.LastViewport.X0, Lad.LastViewport.Y0, 0);
                        var x = LadScanner.GetX(item);
                        var y = LadScanner.GetY(item);
                        x = Math.Max(x, 0);
                        x = Math.Min(x, LadScanner.XCount - 1);
                        y = Math.Max(y, 0);
                        y = Math.Min(y, LadScanner.YCount - 1);
                        UI_In.X = x;
                        UI_In.Y = y;
                        UI_In.VX = 0;
                        UI_In.VY = 0;
                    }
                    else
                    {
                        // With no saved viewport, or with a program that has no nets, the view
                        // starts at the origin with no motion.
                        UI_In.X = 0;
                        UI_In.Y = 0;
                        UI_In.VX = 0;
                        UI_In.VY = 0;
                    }

                    //SFC -------------------------------------------------------
                    SfcUnit = Lad.Sfc?.Select?.Selected;
                    // Assigning SfcUnit above runs OnSfcUnitChanged only when the value actually
                    // differs. These explicit assignments make sure the freshly created or reused
                    // scanners carry the unit in either case.
                    LadScanner.SfcUnit = SfcUnit;
                    LadOutScanner.SfcUnit = SfcUnit;
                    UpdateSfcCover();

                    UpdateUnvisCover();
                    //初期化 -------------------------------------------------------
                    CloseSpot();
                    // Transient state from the previous program is reset: the spot is closed and
                    // hit tests are cleared. All ST editors are hidden, and then only the ST
                    // blocks inside the visible area are shown again. Input bindings are rebuilt
                    // for the new program.
                    ClearHitTest();
                    HideAllStbs();
                    ShowInsideStbs();
                    InitializeInputBindings();
                    Lad.IvLang();

                }
                else
                {
                    // Without a usable program, both scanners are released and the same transient
                    // state is cleared, but no ST blocks are shown again.
                    LadScanner = null;
                    LadOutScanner = null;
                    CloseSpot();
                    ClearHitTest();
                    HideAllStbs();
                }

                if (Lad != null)
                {
                    // Program types are compared with null standing for a missing old program.
                    // Assigning the first program therefore also refreshes the project tree
                    // instructions and invalidates width and height.
                    var ot = ((ILad)e.OldValue)?.ProgType;
                    var nt = ((ILad)e.NewValue)?.ProgType;
                    if (ot != nt)
                    {
                        App.MW.UpdateProjTreeInsts();
                        this.InvalidateWidthAndHeight();
                    }
                }

                // Runs after every assignment, including when Lad becomes null.
                UpdateCallSourceList();

                // An open bool panel is closed on every program change.
                if (IsBoolOpened) IsBoolOpened = false;

                if (Lad != null)
                {
                    // The vertical small change comes from the total of Count over all nets of the
                    // program: ActualHeight is divided by that total, then by 4 and by 100. For
                    // example, an 800 unit tall view with a total of 20 gives 800 / 20 / 4 / 100 =
                    // 0.1. The same total is kept in modified_netcount.
                    int it = 0;
                    for (int n = 0; n < Lad.Count; n++)
                        it += Lad[n].Count;
                    UI_In.SB_V_SamllChange = (UI_In.ActualHeight / it) / 4 / 100;
                    modified_netcount = it;
                }
                #endregion
            }
            catch (Exception) { }
        }
        #endregion

        #region LadScanner

        /// <summary>
        /// ラダー入力を取得するスキャナーです．
        /// </summary>
        public LadScanner LadScanner
        {
            // The setter is protected. OnLadChanged creates this scanner with the output flag
            // false, reuses it by assigning Lad, or sets it to null.
            get { return (LadScanner)GetValue(LadScannerProperty); }
            protected set { SetValue(LadScannerProperty, value); }
        }

        /// <summary>
        /// ラダー入力を取得するスキャナーです．
        /// </summary>
        ILadScanner ILadView.LadScanner
            => LadScanner;

        /// <summary>
        /// 値が<see cref="LadScannerProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_LadScanner(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnLadScannerChanged(e);
        }

        /// <summary>
        /// 値が<see cref="LadScannerProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnLadScannerChanged(DependencyPropertyChangedEventArgs e) { }
        #endregion

        #region LadOutScanner

        /// <summary>
        /// ラダー出力を取得するスキャナーです．
        /// </summary>
        public LadScanner LadOutScanner
        {
            // The setter is protected. OnLadChanged creates this scanner with the output flag
            // true, reuses it, or sets it to null together with LadScanner.
            get { return (LadScanner)GetValue(LadOutScannerProperty); }
            protected set { SetValue(LadOutScannerProperty, value); }
        }

        /// <summary>
        /// ラダー出力を取得するスキャナーです．
        /// </summary>
        ILadScanner ILadView.LadOutScanner
            => LadOutScanner;

        /// <summary>
        /// 値が<see cref="LadOutScannerProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_LadOutScanner(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnLadOutScannerChanged(e);
        }

        /// <summary>
        /// 値が<see cref="LadOutScannerProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnLadOutScannerChanged(DependencyPropertyChangedEventArgs e) { }
        #endregion

        #region SfcUnit

        /// <summary>
        /// ラダーを格納しているSFC単位です．
        /// </summary>
        public ISfcUnit SfcUnit
        {
            // The public setter is also used by OnLadChanged, which takes the selected unit of the
            // program's SFC selection, or null.
            get { return (ISfcUnit)GetValue(SfcUnitProperty); }
            set { SetValue(SfcUnitProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="SfcUnitProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_SfcUnit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnSfcUnitChanged(e);
        }

        /// <summary>
        /// 値が<see cref="SfcUnitProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnSfcUnitChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each target is null-checked because SfcUnit can change before a program or its
            // scanners exist. After the pushes, the SFC cover is refreshed and CV_Out_HideAll runs
            // on every change.
            if (Lad != null)
                Lad.SfcUnit = SfcUnit;
            if (LadScanner != null)
                LadScanner.SfcUnit = SfcUnit;
            if (LadOutScanner != null)
                LadOutScanner.SfcUnit = SfcUnit;
            UpdateSfcCover();
            CV_Out_HideAll();
        }
        #endregion

        #region S7Lad

        /// <summary>
        /// ラダーを格納しているS7です．
        /// </summary>
        public IS7LadCore S7Lad
        {
            // S7 ladder core kept alongside the program; its change callback does no work here.
            get { return (IS7LadCore)GetValue(S7LadProperty); }
            set { SetValue(S7LadProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="S7LadProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_S7Lad(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnS7LadChanged(e);
        }

        /// <summary>
        /// 値が<see cref="S7LadProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnS7LadChanged(DependencyPropertyChangedEventArgs e) { }
        #endregion

        #region MouseStatus
        /// <summary>
        /// Current mouse interaction mode, settable only from this class. Each change runs
        /// OnMouseStatusChanged, which raises MouseStatusChanged last.
        /// </summary>
        public Enum_LadViewMouseStatus MouseStatus
        {
            get { return (Enum_LadViewMouseStatus)GetValue(MouseStatusProperty); }
            protected set { SetValue(MouseStatusProperty, value); }
        }

        static void OnPropertyChanged_MouseStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
            {
                ladview.OnMouseStatusChanged(e);
            }
        }
        /// <summary>
        /// Mouse-follow on UI_In is tied to the SelectDrag and Scan modes. Subscribers to
        /// MouseStatusChanged are notified only after UI_In has been updated.
        /// </summary>
        protected virtual void OnMouseStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            //前回値
            if (e.OldValue is Enum_LadViewMouseStatus em0)
            {
                // Leaving one of the two follow modes calls MouseFollowLeave before entering one
                // calls MouseFollowEnter. A switch from Scan to SelectDrag therefore leaves and
                // then re-enters.
                if (em0 == Enum_LadViewMouseStatus.SelectDrag || em0 == Enum_LadViewMouseStatus.Scan)
                    UI_In.MouseFollowLeave();
            }
            //今回値
            if (e.NewValue is Enum_LadViewMouseStatus em1)
            {
                if (em1 == Enum_LadViewMouseStatus.SelectDrag || em1 == Enum_LadViewMouseStatus.Scan)
                    UI_In.MouseFollowEnter();
            }

            MouseStatusChanged?.Invoke(this, e);
        }
        public event DependencyPropertyChangedEventHandler MouseStatusChanged;
        #endregion

        #region IsMouseFree

        /// <summary>
        /// マウス状態が自由であるかどうかを返します．
        /// </summary>
        public bool IsMouseFree
        {
            get
            {
                var status = MouseStatus;
                // Free and SelectDrag_Waiting count as free. Every other mode, including
                // SelectDrag and Scan, counts as busy, which IsMouseBusy reports as the exact
                // negation.
                if (status == Enum_LadViewMouseStatus.Free || status == Enum_LadViewMouseStatus.SelectDrag_Waiting)
                    return true;

                return false;
            }
        }
        #endregion

        #region IsMouseBusy

        /// <summary>
        /// マウス状態がビジーであるかどうかを返します．
        /// </summary>
        public bool IsMouseBusy
        {

            get
            {
                return !IsMouseFree;
            }
        }
        #endregion

        #region MouseData
        /// <summary>
        /// Payload of the current mouse state. OnMouseDataChanged reads an MVirStackHitTestReport
        /// directly or a LadCommentHit through its HitTest, and treats any other value, including
        /// null, as no hit.
        /// </summary>
        public object MouseData
        {
            get { return GetValue(MouseDataProperty); }
            protected set { SetValue(MouseDataProperty, value); }
        }

        static void OnPropertyChanged_MouseData(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
            {
                ladview.OnMouseDataChanged(e);
            }
        }
        protected virtual void OnMouseDataChanged(DependencyPropertyChangedEventArgs e)
        {
            // Old and new values are reduced to the same shape: the hit report, the LadViewItem it
            // hit, its ILadScanItem data and its Tag. The tag is -1 when there is no hit.
            MVirStackHitTestReport hit0 = null, hit1 = null;
            LadViewItem uiitem0 = null, uiitem1 = null;
            ILadScanItem towitem0 = null, towitem1 = null;
            int tag0 = -1, tag1 = -1;
            if (e.OldValue is MVirStackHitTestReport hitreport0)
                hit0 = hitreport0;
            else if (e.OldValue is LadCommentHit ladhresult0)
                hit0 = ladhresult0.HitTest;

            if (e.NewValue is MVirStackHitTestReport hitreport1)
                hit1 = hitreport1;
            else if (e.NewValue is LadCommentHit ladhresult1)
                hit1 = ladhresult1.HitTest;

            if (hit0?.HitUI is LadViewItem litem0)
                uiitem0 = litem0;
            if (hit1?.HitUI is LadViewItem litem1)
                uiitem1 = litem1;

            if (hit0?.Data is ILadScanItem towinfo0)
                towitem0 = towinfo0;
            if (hit1?.Data is ILadScanItem towinfo1)
                towitem1 = towinfo1;

            if (hit0 != null)
                tag0 = hit0.Tag;
            if (hit1 != null)
                tag1 = hit1.Tag;

            // Hover refresh happens only when the hit UI element or its tag differs. A new
            // MouseData pointing at the same item and tag skips straight to the cursor update.
            if (uiitem0 != uiitem1 || tag0 != tag1)
            {

                if (uiitem0 != null)
                    uiitem0.IsMouseEntered = false;
                if (uiitem1 != null)
                    uiitem1.IsMouseEntered = true;

                // A hit on a Unit refreshes every cell the unit spans on the hit row, from unit.X
                // up to unit.X + Width - 1; a unit at X 3 with Width 2 refreshes columns 3 and 4.
                // Other hits refresh only the hit item. The old hit is refreshed before the new
                // one.
                if (towitem0 != null && towitem0.E == Enum_ILadScanItem.Unit && towitem0.Unit != null)
                {
                    var unit = towitem0.Unit;
                    for (int x = unit.X; x < unit.X + unit.Width; x++)
                    {
                        // UI_In is indexed by column and by the row of the old hit. Cells that are
                        // not a LadViewItem are skipped.
                        var uielem = UI_In[x, hit0.Y];
                        if (uielem is LadViewItem uiitem)
                        {
                            uiitem.Update();
                        }
                    }
                }
                else if (uiitem0 != null)
                    uiitem0.Update();
                if (towitem1 != null && towitem1.E == Enum_ILadScanItem.Unit && towitem1.Unit != null)
                {
                    var unit = towitem1.Unit;
                    for (int x = unit.X; x < unit.X + unit.Width; x++)
                    {
                        var uielem = UI_In[x, hit1.Y];
                        if (uielem is LadViewItem uiitem)
                        {
                            uiitem.Update();
                        }
                    }
                }
                else if (uiitem1 != null)
                    uiitem1.Update();

            }
            // The cursor is updated and MouseDataChanged is raised on every change, whether or not
            // the hovered item changed.
            UpdateCursor();

            MouseDataChanged?.Invoke(this, e);
        }

        public event DependencyPropertyChangedEventHandler MouseDataChanged;
        #endregion

        #region KeyStatus
        /// <summary>
        /// Keyboard interaction mode, settable only from this class. Its change callback only
        /// raises KeyStatusChanged.
        /// </summary>
        public Enum_LadViewKeyStatus KeyStatus
        {
            get { return (Enum_LadViewKeyStatus)GetValue(KeyStatusProperty); }
            protected set { SetValue(KeyStatusProperty, value); }
        }

        static void OnPropertyChanged_KeyStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
            {
                ladview.OnKeyStatusChanged(e);
            }
        }
        protected virtual void OnKeyStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            KeyStatusChanged?.Invoke(this, e);
        }
        public event DependencyPropertyChangedEventHandler KeyStatusChanged;
        #endregion

        #region KeyData
        /// <summary>
        /// Payload belonging to the keyboard state. Like KeyStatus, a change only raises
        /// KeyDataChanged.
        /// </summary>
        public object KeyData
        {
            get { return GetValue(KeyDataProperty); }
            protected set { SetValue(KeyDataProperty, value); }
        }

        static void OnPropertyChanged_KeyData(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
            {
                ladview.OnKeyDataChanged(e);
            }
        }
        protected virtual void OnKeyDataChanged(DependencyPropertyChangedEventArgs e)
        {
            KeyDataChanged?.Invoke(this, e);
        }
        public event DependencyPropertyChangedEventHandler KeyDataChanged;
        #endregion

        #region IsSelectorOpened
        /// <summary>
        /// Opening fills UI_Selector with candidates for the current context. Closing only returns
        /// keyboard focus to the view.
        /// </summary>
        public bool IsSelectorOpened
        {
            get { return (bool)GetValue(IsSelectorOpenedProperty); }
            set { SetValue(IsSelectorOpenedProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="IsSelectorOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_IsSelectorOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnIsSelectorOpenedChanged(e);
        }

        /// <summary>
        /// 値が<see cref="IsSelectorOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnIsSelectorOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            // The selector is cleared first. Then exactly one source and one Enum_LadInput mode
            // are chosen, and the method returns.
            if (IsSelectorOpened)
            {
                UI_Selector.Clear();
                // FBD programs are checked before any unit selection and always get inputlists[1].
                if (Lad.ProgType == Enum_ProgramType.FBD)
                {
                    UI_Selector.E = Enum_LadInput.Home_Fbd;
                    UI_Selector.ItemsSource = inputlists[1];
                    return;
                }

                // Only a selected unit whose shape is Outline is considered; any other selection
                // is treated as no unit.
                ILadUnit unit = Lad?.Select?.Selected;
                if (!(unit?.Type?.Shape?.E == Enum_ILadUnitShape.Outline))
                    unit = null;
                // An outline unit with the OutputBit layout uses the prepared inputlists[4]
                // instead of a computed list.
                if (unit != null && unit.Type.ParamsLayout == Enum_ILadUnitParamsLayout.OutputBit)
                {
                    UI_Selector.E = Enum_LadInput.OutputOutline;
                    UI_Selector.ItemsSource = inputlists[4];
                    return;
                }
                else
                {
                    // For any other outline unit, the candidates are the unit types with the same
                    // ParamsLayout as its type, excluding types with the same E.
                    if (unit != null)
                    {
                        // sels records the types already listed, so the second pass never adds a
                        // type twice.
                        HashSet<ILadUnitType> sels = new HashSet<ILadUnitType>();
                        List<object> usings = new List<object>();
                        // First pass: types whose Name contains the selected type's Name, or is
                        // contained in it, come first in the list.
                        foreach (ILadUnitType type in LadUnitType.List)
                            if (type != null)
                                if (type.E != unit.Type.E)
                                {
                                    if (type.ParamsLayout == unit.Type.ParamsLayout)
                                    {
                                        if (type.Name.Contains(unit.Type.Name) || unit.Type.Name.Contains(type.Name))
                                        {//名前にかぶりがあるかどうか
                                            usings.Add(type);
                                            sels.Add(type);
                                            // When the list reaches 7 types, the Outline shape is
                                            // inserted as the 8th entry and later types follow it.
                                            // The count passes 7 only once, so this insertion
                                            // happens at most once across both passes.
                                            if (usings.Count() == 7)
                                                usings.Add(LadUnitShape.Get(Enum_ILadUnitShape.Outline));
                                        }
                                    }

                                }
                        // Second pass: the remaining types with the same layout are appended after
                        // the name matches.
                        foreach (ILadUnitType type in LadUnitType.List)
                            if (type != null)
                                if (type.E != unit.Type.E)
                                {
                                    if (type.ParamsLayout == unit.Type.ParamsLayout)
                                    {
                                        if (!sels.Contains(type))
                                        {
                                            usings.Add(type);
                                            sels.Add(type);
                                            if (usings.Count() == 7)
                                                usings.Add(LadUnitShape.Get(Enum_ILadUnitShape.Outline));
                                        }
                                    }

                                }
                        // With fewer than 7 types in total, Outline was never inserted and is
                        // appended at the end. For example, 3 matching types give 4 entries, while
                        // 10 types give 7 types, then Outline, then 3 more.
                        if (usings.Count() < 8)
                            usings.Add(LadUnitShape.Get(Enum_ILadUnitShape.Outline));

                        UI_Selector.E = Enum_LadInput.Home;
                        UI_Selector.ItemsSource = usings;
                        return;
                    }
                    else
                    {
                        // With no outline unit selected, the default home list inputlists[0] is
                        // used.
                        UI_Selector.E = Enum_LadInput.Home;
                        UI_Selector.ItemsSource = inputlists[0];
                        return;
                    }

                }
            }
            else
            {
                // Focus is returned to the view both logically and for the keyboard, so key input
                // reaches the view again.
                this.Focus();
                Keyboard.Focus(this);
            }
        }
        #endregion

        #region IsLineOpened
        /// <summary>
        /// Opening moves focus to the line input; closing clears its text and returns focus to the
        /// view.
        /// </summary>
        public bool IsLineOpened
        {
            get { return (bool)GetValue(IsLineOpenedProperty); }
            set { SetValue(IsLineOpenedProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="IsLineOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_IsLineOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnIsLineOpenedChanged(e);
        }

        /// <summary>
        /// 値が<see cref="IsLineOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnIsLineOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsLineOpened)
            {
                UI_Line.Text = string.Empty;
                this.Focus();
                Keyboard.Focus(this);
            }
            else
            {
                // Focus moves only when UI_Line is visible, since WPF does not give keyboard focus
                // to an element that is not visible.
                if (UI_Line.IsVisible)
                {
                    UI_Line.Focus();
                    Keyboard.Focus(UI_Line);
                }
            }
        }
        #endregion


        #region IsValBoxOpened
        /// <summary>
        /// Opening has no effect in this callback; closing resets the value box.
        /// </summary>
        public bool IsValBoxOpened
        {
            get { return (bool)GetValue(IsValBoxOpenedProperty); }
            set { SetValue(IsValBoxOpenedProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="IsValBoxOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_IsValBoxOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnIsValBoxOpenedChanged(e);
        }

        /// <summary>
        /// 値が<see cref="IsValBoxOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnIsValBoxOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Closing puts the box back into Normal mode and clears both the ladder and the FBD
            // value it was editing before focus returns to the view.
            if (!IsValBoxOpened)
            {
                UI_ValBox.Mode = Enum_LadTextBoxMode.Normal;
                UI_ValBox.LadVal = null;
                UI_ValBox.FbdVal = null;
                this.Focus();
                Keyboard.Focus(this);
            }
        }
        #endregion

        #region IsTitleBoxOpened
        /// <summary>
        /// Unlike the other boxes, the title box's visibility is set directly from this flag.
        /// </summary>
        public bool IsTitleBoxOpened
        {
            get { return (bool)GetValue(IsTitleBoxOpenedProperty); }
            set { SetValue(IsTitleBoxOpenedProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="IsTitleBoxOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_IsTitleBoxOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnIsTitleBoxOpenedChanged(e);
        }

        /// <summary>
        /// 値が<see cref="IsTitleBoxOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnIsTitleBoxOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_TitleBox.Visibility = IsTitleBoxOpened ? Visibility.Visible : Visibility.Collapsed;
            // On close its DataContext is cleared, so the box keeps no reference to the item it
            // showed.
            if (!IsTitleBoxOpened)
                UI_TitleBox.DataContext = null;
        }
        #endregion

        #region IsTableBoxOpened
        /// <summary>
        /// Its change callback does no work here.
        /// </summary>
        public bool IsTableBoxOpened
        {
            get { return (bool)GetValue(IsTableBoxOpenedProperty); }
            set { SetValue(IsTableBoxOpenedProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="IsTableBoxOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_IsTableBoxOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnIsTableBoxOpenedChanged(e);
        }

        /// <summary>
        /// 値が<see cref="IsTableBoxOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        protected virtual void OnIsTableBoxOpenedChanged(DependencyPropertyChangedEventArgs e)
        { }
        #endregion

        #region IsCommentOpened

        /// <summary>
        /// Changes are forwarded through the static callback to OnIsCommentOpenedChanged.
        /// </summary>
        public bool IsCommentOpened
        {
            get { return (bool)GetValue(IsCommentOpenedProperty); }
            set { SetValue(IsCommentOpenedProperty, value); }
        }

        /// <summary>
        /// 値が<see cref="IsCommentOpenedProperty"/>で変化したときに呼ばれるメソッドです．
        /// </summary>
        static void OnPropertyChanged_IsCommentOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadView ladview)
                ladview.OnIsCommentOpenedChanged(e);
        }
        #endregion
        #endregion

        #region < Property > ――――――――――――――――――――――――――――――――――――――――――――――

        /// <summary>
        /// ラダー全体の段数です．
        /// </summary>
        int modified_netcount;

        #endregion
    }
}
