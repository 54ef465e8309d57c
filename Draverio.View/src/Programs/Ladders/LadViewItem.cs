/*
 * Draws one cell of a ladder, STL or FBD program view as a pooled WPF control whose DataContext is
 * a scan item for that cell. Create and Dispose recycle items through a static free list, and
 * InvalidateWidthAndHeight rebuilds the shared layout sizes from fonts and the scale. When
 * DataContext changes, the item moves its event subscriptions to the new model objects and calls
 * Update. Update sizes the item, sets its tooltip and derives SelectedStatus and
 * TableSelectedStatus from the program's selection. OnRender turns that state into image flags and
 * text, comment and element-table drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.ImageBooster;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.ListGrids;
using Draverio.Common.UI.VirStacks;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.Ladders.Comments;
using Draverio.View.Programs.Ladders.Tooltips;
using Draverio.View.Programs.STLs;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// ラダー図の画面上のアイテム
    /// </summary>
    public class LadViewItem : ContentControl
    {
        /// <summary>
        /// ラダー図の線ブラシ（黒）
        /// </summary>
        public static Brush Brush_Line = new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0x00));

        /// <summary>
        /// ラダー図の背景ブラシ（白）
        /// </summary>
        public static Brush Brush_Background = Brushes.White;

        /// <summary>
        /// ラダー図のプログラムタイトル背景ブラシ（青）
        /// </summary>
        public static Brush Brush_ProgramTitle = new SolidColorBrush(Color.FromArgb(0xff, 207, 243, 246));

        /// <summary>
        /// ラダー図のネットワークタイトル背景ブラシ（紫）
        /// </summary>
        public static Brush Brush_NetworkTitle = new SolidColorBrush(Color.FromArgb(0xff, 214, 196, 231));

        /// <summary>
        /// ラダー図の複数選択時の背景ブラシ（濃紺）
        /// </summary>
        public static Brush Brush_Multi = new SolidColorBrush(Color.FromArgb(0xff, 23, 36, 113));

        /// <summary>
        /// ラダー図の複数選択時の線ブラシ（白）
        /// </summary>
        public static Brush Brush_Line_Multi = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));

        /// <summary>
        /// ラダー図の単一選択時の背景ブラシ（緑）
        /// </summary>
        public static Brush Brush_Single_Select = new SolidColorBrush(Color.FromArgb(0xff, 26, 115, 7));

        /// <summary>
        /// ラダー図のマウスオーバー時の背景ブラシ（薄紫）
        /// </summary>
        public static Brush Brush_MouseOver_Value = new SolidColorBrush(Color.FromArgb(0xff, 218, 211, 247));

        /// <summary>
        /// ラダー図の複数選択時のマウスオーバー時の背景ブラシ（紫）
        /// </summary>
        public static Brush Brush_MouseOver_Value_Multi = new SolidColorBrush(Color.FromArgb(0xff, 186, 179, 231));

        /// <summary>
        /// ラダー図の折り畳みブロックの背景ブラシ（灰色）
        /// </summary>
        public static Brush Brush_Block_Collapsed = new SolidColorBrush(Color.FromArgb(0xff, 0xd8, 0xd8, 0xd8));

        /// <summary>
        /// ラダー図のON状態の背景ブラシ（青）
        /// </summary>
        public static Brush Brush_Value_On = new SolidColorBrush(Color.FromArgb(0xff, 0x20, 0x20, 0xff));

        /// <summary>
        /// ラダー図のON状態の前景文字ブラシ（白）
        /// </summary>
        public static Brush Brush_Value_On_Fg = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));

        /// <summary>
        /// ラダー図のブレークポイントの背景ブラシ（サクラ）
        /// </summary>
        public static Brush Brush_Breakpoint = new SolidColorBrush(Color.FromArgb(0xff, 251, 175, 175));

        /// <summary>
        /// ラダー図の差分がある場合のネットワークの背景ブラシ（灰色）
        /// </summary>
        public static Brush Brush_Changed = new SolidColorBrush(Color.FromArgb(0xff, 0xd8, 0xd8, 0xd8));

        /// <summary>
        /// ラダー図の差分がある場合の線ブラシ（黒）
        /// </summary>
        public static Brush Brush_Line_Changed = new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0x00));

        /// <summary>
        /// ラダー図の未使用ネットワークのブラシ（白）
        /// </summary>
        public static Brush Brush_Unused = Brushes.White;

        /// <summary>
        /// ラダー図の未使用ネットワークの線ブラシ（白）
        /// </summary>
        public static Brush Brush_Unused_Line = Brushes.White;

        /// <summary>
        /// ラダー図の複数選択時の未使用ネットワークの背景ブラシ（白）
        /// </summary>
        public static Brush Brush_Unused_Multi = Brushes.White;

        /// <summary>
        /// ラダー図の複数選択時の未使用ネットワークの線ブラシ（白）
        /// </summary>
        public static Brush Brush_Unused_Line_Multi = Brushes.White;

        /// <summary>
        /// ラダー図のタイトル枠線（灰色）
        /// </summary>
        public static Pen Pen_TitleBorder = new Pen(new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40)), 2);

        /// <summary>
        /// ラダー図の折り畳みブロック枠線（灰色）
        /// </summary>
        public static Pen Pen_Block_Collapsed_Border = new Pen(new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80)), 2);

        /// <summary>
        /// ロックアイコン
        /// </summary>
        public static ImageSource Icon_Lock = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Lock.png"));

        /// <summary>
        /// リスト
        /// </summary>
        public static readonly List<LadViewItem> List = new List<LadViewItem>();

        /// <summary>
        /// 空き領域
        /// </summary>
        private static LadViewItem FreeEntry = null;

        /// <summary>
        /// 倍率
        /// </summary>
        private static double _g_Scale = 1;

        /// <summary>
        /// タイトルの高さ
        /// </summary>
        private static double _g_TitleHeight = 18;

        /// <summary>
        /// ユニットの幅
        /// </summary>
        private static double _g_UnitWidth = 100;

        /// <summary>
        /// ユニットの高さ
        /// </summary>
        private static double _g_UnitHeight = 18;

        /// <summary>
        /// コメントの高さ
        /// </summary>
        private static double _g_CommentHeight = 16;

        /// <summary>
        /// 表の高さ
        /// </summary>
        private static double _g_TableHeight = 16;

        /// <summary>
        /// 表の余白
        /// </summary>
        private static double _g_TableMargin = 8;

        /// <summary>
        /// ユニットの幅と高さの比率
        /// </summary>
        private static double _g_RateWithUnitHeightAndWidth = 0.16d;

        /// <summary>
        /// 表の３列目以降の列の幅
        /// </summary>
        private static List<double> _g_TableWidths = new List<double>() { 100, 100, 400 };

        /// <summary>
        /// 汎用ツールチップ
        /// </summary>
        private static LadLabelTooltip CommonTooltip = new LadLabelTooltip();

        /// <summary>
        /// 汎用ツールチップのオーナー
        /// </summary>
        private static LadViewItem CommonTooltipOwner = null;

        #region プロパティアクセッサ

        /// <summary>
        /// 倍率にアクセスする。
        /// </summary>
        public static double Scale => _g_Scale;

        /// <summary>
        /// タイトルの高さにアクセスする。
        /// </summary>
        public static double TitleHeight => _g_TitleHeight;

        /// <summary>
        /// ユニットの幅アクセスする。
        /// </summary>
        public static double UnitWidth => _g_UnitWidth;

        /// <summary>
        /// ユニットの高さにアクセスする。
        /// </summary>
        public static double UnitHeight => _g_UnitHeight;

        /// <summary>
        /// コメントの高さにアクセスする。
        /// </summary>
        public static double CommentHeight => _g_CommentHeight;

        /// <summary>
        /// 表の高さにアクセスする。
        /// </summary>
        public static double TableHeight => _g_TableHeight;

        /// <summary>
        /// 表の余白にアクセスする。
        /// </summary>
        public static double TableMargin => _g_TableMargin;

        /// <summary>
        /// 表の３列目以降の行の幅にアクセスする。
        /// </summary>
        public static List<double> TableWidths => _g_TableWidths;

        #endregion

        #region 依存プロパティ

        /// <summary>
        /// IsOut プロパティの依存プロパティ
        /// </summary>
        public static readonly DependencyProperty IsOutProperty = DependencyProperty.Register(
            "IsOut", typeof(bool), typeof(LadViewItem), new PropertyMetadata(false, OnPropertyChanged_IsOut)
            );

        #endregion

        #region 依存プロパティへのアクセス

        /// <summary>
        /// 外枠を描画するか否かを表す値にアクセスする。
        /// </summary>
        public bool IsOut
        {
            // Read by UpdateBase, UpdateSelect, OnRender and the DataContext handler. True selects
            // title bands, element-table rows and the invalid-network message; false selects the
            // cell image, unit texts and value comments.
            get => (bool)GetValue(IsOutProperty);
            // Setting IsOut only runs the empty OnIsOutChanged hook, so nothing is resized or
            // redrawn until Update is called. The event subscriptions chosen in OnPropertyChanged
            // for the current DataContext are not revisited either.
            set => SetValue(IsOutProperty, value);
        }

        #region IsOut

        /// <summary>
        /// IsOut が変更されたときに呼び出される処理
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsOut(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the instance hook only when the owner is a
            // LadViewItem, so derived classes can react by overriding OnIsOutChanged.
            if (d is LadViewItem It)
                It.OnIsOutChanged(e);
        }

        /// <summary>
        /// IsOut が変更されたときに呼び出される処理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsOutChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        #region フィールド

        /// <summary>
        /// 前回呼び出されたのがマウスオーバーか否かを表す値
        /// </summary>
        private bool ismouseentered = false;

        /// <summary>
        /// 空き領域の次の空き領域
        /// </summary>
        private LadViewItem freenext = null;

        #endregion

        #region 初期化

        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        static LadViewItem()
        {
            // Freezing the default brushes, pens and the lock icon makes them immutable, so WPF
            // can share them between renders without change tracking and use them across threads.
            // ApplyConfig later replaces many of these brush fields with brushes from App.RS, and
            // those replacements are not frozen here.
            Brush_Line.Freeze();
            Brush_Background.Freeze();
            Brush_ProgramTitle.Freeze();
            Brush_NetworkTitle.Freeze();
            Brush_Multi.Freeze();
            Brush_Line_Multi.Freeze();
            Brush_Single_Select.Freeze();
            Brush_MouseOver_Value.Freeze();
            Brush_MouseOver_Value_Multi.Freeze();
            Brush_Block_Collapsed.Freeze();
            Brush_Value_On.Freeze();
            Brush_Value_On_Fg.Freeze();
            Brush_Breakpoint.Freeze();
            Brush_Changed.Freeze();
            Brush_Line_Changed.Freeze();
            Brush_Unused.Freeze();
            Brush_Unused_Line.Freeze();
            Brush_Unused_Multi.Freeze();
            Brush_Unused_Line_Multi.Freeze();
            Pen_TitleBorder.Freeze();
            Pen_Block_Collapsed_Border.Freeze();
            // Icon_Lock is loaded from a pack URI inside this assembly; OnRender draws it at 75%
            // of its size next to value texts whose store is locked.
            Icon_Lock.Freeze();
        }

        #endregion

        #region メソッド

        /// <summary>
        /// インスタンスを生成する。
        /// </summary>
        /// <returns></returns>
        public static LadViewItem Create()
        {
            // Create and Dispose keep a singly linked free list threaded through each item's
            // freenext field, with FreeEntry as its head. When the list is empty a new item is
            // built and pushed first, so the pop below always finds an entry.
            if (FreeEntry == null)
            {
                // New items are also appended to the static List, which therefore holds every item
                // ever created, whether it is in use or waiting in the pool; nothing in this class
                // removes items from it.
                LadViewItem item = new LadViewItem();
                List.Add(item);
                FreeEntry = item;
            }

            // Popping the head: with a pool of A then B, Create returns A and leaves FreeEntry at
            // B. The returned item keeps its freenext link to B until it is next passed to
            // Dispose, which overwrites it.
            LadViewItem result = FreeEntry;
            FreeEntry = FreeEntry.freenext;

            // A reused item still carries its previous DataContext, IsOut, size and selection
            // states; callers set what they need, and the DataContext handler resubscribes and
            // calls Update when the context changes.
            return result;
        }

        /// <summary>
        /// インスタンスを破棄する。
        /// </summary>
        /// <param name="item">ラダー図の画面上のアイテム</param>
        public static void Dispose(LadViewItem item)
        {
            // Dispose only pushes the item back onto the free list; it does not clear DataContext,
            // detach event handlers or remove the item from a visual parent. An item must be
            // disposed once per Create: disposing it twice in a row links it to itself, and Create
            // would then hand out the same item again and again.
            item.freenext = FreeEntry;
            FreeEntry = item;
        }

        /// <summary>
        /// 倍率を設定する。
        /// </summary>
        /// <param name="value">倍率</param>
        public static void SetScale(double value)
        {
            // Exact comparison: only a changed value triggers the recalculation and view refresh
            // below, so repeated calls with the current scale cost nothing.
            if (value == _g_Scale)
                return;

            _g_Scale = value;
            // Every scaled size depends on _g_Scale, so they are rebuilt at once rather than on
            // the next render.
            InvalidateWidthAndHeight();
        }

        /// <summary>
        /// 幅と高さの定数を再計算する。
        /// </summary>
        public static void InvalidateWidthAndHeight()
        {
            // Without a current ladder view there is nothing to refresh, so the stored sizes stay
            // as they are until a later call finds a view.
            if (App.MW.LadView == null)
                return;

            // The program type of the view's current program picks which font usage drives the
            // unit and comment sizes; a null program, or any type other than STL and FBD, uses the
            // ladder fonts.
            ILad lad = App.MW.LadView.Lad;

            // Title height is the title font size plus 4 and is not multiplied by the scale: a
            // 12-point title font gives 16 at any zoom.
            _g_TitleHeight = App.FS[Enum_FontUsage.LadTitle, Enum_FontStatus.Normal].FontSize + 4;
            // Unit height is the unit font size for STL, FBD or ladder, times the scale, plus 4.
            // Example: a 12 font at scale 1.5 gives 12 × 1.5 + 4 = 22; at scale 1 it gives 16.
            _g_UnitHeight = ((lad?.ProgType == Enum_ProgramType.STL) ?
                App.FS[Enum_FontUsage.StlUnit,
                    Enum_FontStatus.Normal] :
                (lad?.ProgType == Enum_ProgramType.FBD) ?
                App.FS[Enum_FontUsage.FbdUnit,
                    Enum_FontStatus.Normal] :
                App.FS[Enum_FontUsage.LadUnit,
                    Enum_FontStatus.Normal]).FontSize * _g_Scale + 4;
            // FBD cells get 2 more pixels of height, so the same 12 font at scale 1 gives 18
            // instead of 16.
            if (lad?.ProgType == Enum_ProgramType.FBD)
                _g_UnitHeight += 2;
            // Width follows height at the fixed ratio 0.16, i.e. width = height / 0.16 = 6.25 ×
            // height: a height of 16 gives 100, which matches the initial field values, and 18
            // gives 112.5.
            _g_UnitWidth = _g_UnitHeight / _g_RateWithUnitHeightAndWidth;
            // Comment height uses the comment font of the program type, scaled, plus 2 instead of
            // 4: a 10 font at scale 1 gives 12, at scale 2 gives 22.
            _g_CommentHeight =
                (lad?.ProgType == Enum_ProgramType.STL) ?
                App.FS[Enum_FontUsage.StlComment,
                    Enum_FontStatus.Normal].FontSize * _g_Scale + 2 :
                (lad?.ProgType == Enum_ProgramType.FBD) ?
                App.FS[Enum_FontUsage.FbdComment,
                    Enum_FontStatus.Normal].FontSize * _g_Scale + 2 :
                App.FS[Enum_FontUsage.LadComment,
                    Enum_FontStatus.Normal].FontSize * _g_Scale + 2;
            // Element-table rows, like titles, ignore the scale: a 12 font gives 16. OnRender also
            // draws table text with the unscaled font, so row height and text stay matched.
            _g_TableHeight = App.FS[Enum_FontUsage.ElementTable, Enum_FontStatus.Normal].FontSize + 4;

            // With the new sizes stored, program measurements, the view's image booster and the
            // view itself are refreshed in that order; when App.MC.Pro is null only the two view
            // calls run.
            App.MC.Pro?.InvalidateLadMeasure();
            App.MW.LadView.InvalidateImageBooster();
            App.MW.LadView.Update();
        }

        /// <summary>
        /// リソースの設定を適用する。
        /// </summary>
        public static void ApplyConfig()
        {
            // Each colour brush is replaced by the configured one from App.RS; a missing entry
            // makes the field null through the ?. operator. Brush_ProgramTitle, the mouse-over,
            // collapsed-block, on-foreground and breakpoint brushes, both pens and the lock icon
            // keep their built-in values. Code reading these fields sees the new brushes on its
            // next use, so already rendered items change only when they redraw.
            Brush_Background = App.RS[Enum_ColorUsage.LadView, Enum_ColorStatus.Background]?.Brush;
            Brush_Line = App.RS[Enum_ColorUsage.LadView, Enum_ColorStatus.Foreground]?.Brush;
            Brush_Single_Select = App.RS[Enum_ColorUsage.LadView, Enum_ColorStatus.Selected]?.Brush;
            Brush_Value_On = App.RS[Enum_ColorUsage.LadView, Enum_ColorStatus.BoolOn]?.Brush;
            // The network title background is configurable, while program titles in OnRender
            // always use the fixed Brush_ProgramTitle.
            Brush_NetworkTitle = App.RS[Enum_ColorUsage.LadView_Title, Enum_ColorStatus.Background]?.Brush;
            Brush_Multi = App.RS[Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Background]?.Brush;
            Brush_Line_Multi = App.RS[Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Foreground]?.Brush;
            // Unused-network brushes come in plain and multi-selected pairs, each with a
            // background and a line brush, like the normal and multi-selected brushes above.
            Brush_Unused = App.RS[Enum_ColorUsage.LadView_Unused, Enum_ColorStatus.Background]?.Brush;
            Brush_Unused_Line = App.RS[Enum_ColorUsage.LadView_Unused, Enum_ColorStatus.Foreground]?.Brush;
            Brush_Unused_Multi = App.RS[Enum_ColorUsage.LadView_Unused_MultiSelected, Enum_ColorStatus.Background]?.Brush;
            Brush_Unused_Line_Multi = App.RS[Enum_ColorUsage.LadView_Unused_MultiSelected, Enum_ColorStatus.Foreground]?.Brush;
            Brush_Changed = App.RS[Enum_ColorUsage.LadView_Changed, Enum_ColorStatus.Background]?.Brush;
            Brush_Line_Changed = App.RS[Enum_ColorUsage.LadView_Changed, Enum_ColorStatus.Foreground]?.Brush;
        }

        #endregion

        /// <summary>
        /// 初期化する。
        /// </summary>
        public LadViewItem()
        {
            // Pixel snapping keeps the one-pixel frame lines of the cell images and table cells
            // sharp instead of blurred across two device pixels.
            SnapsToDevicePixels = true;

            WPFExtends.HighestOptimize(this, true);

            // Top-left alignment puts the item at the corner of its layout slot; UpdateBase gives
            // it an explicit Width and Height, which WPF would otherwise centre inside a larger
            // slot.
            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Left;
        }

        /// <summary>
        /// ラダー走査アイテム
        /// </summary>
        public ILadScanItem LadScan => DataContext is ILadScanItem value ? value : null;

        /// <summary>
        /// ラダー図
        /// </summary>
        public ILad Lad
        {
            get
            {
                // LadScan, StlScan and FbdScan each return DataContext only when it implements
                // their interface, so for a ladder scan item every STL and FBD accessor below
                // yields null.
                return LadScan?.Lad;
            }
        }

        /// <summary>
        /// ラダー図の表示
        /// </summary>
        public ILadView LadView
        {
            get
            {
                // Whichever of the ladder, STL or FBD programs is present supplies the view, tried
                // in that order; the STL and FBD programs reach it through their Lad object.
                return this.Lad?.View ??
                    this.Stl?.Lad?.View ??
                    this.Fbd?.Lad?.View;
            }
        }

        /// <summary>
        /// ネットワーク
        /// </summary>
        public ILadNet LadNet
        {
            get
            {
                return LadScan?.Net;
            }
        }

        /// <summary>
        /// 行
        /// </summary>
        public ILadRow LadRow
        {
            get
            {
                return LadScan?.Row;
            }
        }

        /// <summary>
        /// ユニット
        /// </summary>
        public ILadUnit LadUnit
        {
            get
            {
                return LadScan?.Unit;
            }
        }

        /// <summary>
        /// 垂直ライン
        /// </summary>
        public ILadUnit LadVLine
        {
            get
            {
                return LadScan?.VLine;
            }
        }

        /// <summary>
        /// ラダー選択
        /// </summary>
        public ILadSelect LadSelect
        {
            get
            {
                // Selection lives on the Lad object in all three program types, so STL and FBD
                // cells are tested against the same selection model and its coordinates as ladder
                // cells.
                return this.Lad?.Select ??
                    this.Stl?.Lad?.Select ??
                    this.Fbd?.Lad?.Select;
            }
        }

        /// <summary>
        /// STL走査アイテム
        /// </summary>
        public IStlScanItem StlScan => DataContext is IStlScanItem value ? value : null;

        /// <summary>
        /// STL
        /// </summary>
        public IStl Stl
        {
            get
            {
                return StlScan?.Stl;
            }
        }

        /// <summary>
        /// STLネットワーク
        /// </summary>
        public IStlNet StlNet
        {
            get
            {
                return StlScan?.StlNet;
            }
        }

        /// <summary>
        /// STLユニット
        /// </summary>
        public IStlUnit StlUnit
        {
            get
            {
                return StlScan?.Unit;
            }
        }

        /// <summary>
        /// FBD走査アイテム
        /// </summary>
        public IFbdScanItem FbdScan => DataContext is IFbdScanItem value ? value : null;

        /// <summary>
        /// FBD
        /// </summary>
        public IFbd Fbd
        {
            get
            {
                return FbdScan?.Fbd;
            }
        }

        /// <summary>
        /// FBDネットワーク
        /// </summary>
        public IFbdNet FbdNet
        {
            get
            {
                return FbdScan?.FbdNet;
            }
        }

        /// <summary>
        /// FBDユニット
        /// </summary>
        public IFbdUnit FbdUnit
        {
            get
            {
                return FbdScan?.Unit;
            }
        }

        /// <summary>
        /// FBD垂直線
        /// </summary>
        public IFbdUnit FbdVLine
        {
            get
            {
                return FbdScan?.VLine;
            }
        }

        /// <summary>
        /// FBD値
        /// </summary>
        public IFbdVal FbdVal
        {
            get
            {
                return FbdScan?.Val;
            }
        }

        /// <summary>
        /// マウスオーバー中か否か
        /// </summary>
        public bool IsMouseEntered
        {
            get
            {
                // Set from outside; UpdateTooltip reads it to choose between a plain name string
                // and the shared rich tooltip.
                return ismouseentered;
            }
            set
            {
                // Changing it does not refresh the tooltip by itself; the choice is applied on the
                // next Update or UpdateTooltip call.
                ismouseentered = value;
            }
        }

        #region 依存プロパティ

        /// <summary>
        /// SelectedStatus の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty SelectedStatusProperty = DependencyProperty.Register(
            "SelectedStatus", typeof(Enum_LadViewItemSelectStatus), typeof(LadViewItem),
            new PropertyMetadata(Enum_LadViewItemSelectStatus.None, OnPropertyChanged_SelectedStatus)
            );

        #endregion

        #region 依存プロパティへのアクセス

        /// <summary>
        /// 選択状態の値にアクセスする。
        /// </summary>
        public Enum_LadViewItemSelectStatus SelectedStatus
        {
            // Written by UpdateSelect and read once per OnRender, where it picks the selection
            // image flags, the unit font and the comment brushes.
            get => (Enum_LadViewItemSelectStatus)GetValue(SelectedStatusProperty);
            set => SetValue(SelectedStatusProperty, value);
        }

        #region SelectedStatus

        /// <summary>
        /// SelectedStatus が変更されたときに呼び出される処理
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_SelectedStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadViewItem It)
                It.OnSelectedStatusChanged(e);
        }

        /// <summary>
        /// SelectedStatus が変更されたときに呼び出される処理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // A changed selection state only affects drawing, so a redraw is enough; size and
            // tooltip are left as they are.
            InvalidateVisual();
        }

        #endregion

        #endregion

        #region 依存プロパティ

        /// <summary>
        /// TableSelectedStatus プロパティの依存プロパティ
        /// </summary>
        public static readonly DependencyProperty TableSelectedStatusProperty = DependencyProperty.Register(
            "TableSelectedStatus", typeof(Enum_LadViewItemTableSelectStatus), typeof(LadViewItem),
            new PropertyMetadata(Enum_LadViewItemTableSelectStatus.None, OnPropertyChanged_TableSelectedStatus)
            );

        #endregion

        #region 依存プロパティへのアクセス

        /// <summary>
        /// 表の選択状態の値にアクセスする。
        /// </summary>
        public Enum_LadViewItemTableSelectStatus TableSelectedStatus
        {
            // A flag set built by UpdateSelect: a table marker for table items, one bit for each
            // selected column 0 to 2 of the row, and one bit while selection is in multi mode.
            get => (Enum_LadViewItemTableSelectStatus)GetValue(TableSelectedStatusProperty);
            set => SetValue(TableSelectedStatusProperty, value);
        }

        #region TableSelectedStatus

        /// <summary>
        /// TableSelectedStatus が変更されたときに呼び出される処理
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_TableSelectedStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadViewItem It)
                It.OnTableSelectedStatusChanged(e);
        }

        /// <summary>
        /// TableSelectedStatus が変更されたときに呼び出される処理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTableSelectedStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // Table selection only changes the colours and outlines of the table cells, so a
            // redraw is enough.
            InvalidateVisual();
        }

        #endregion

        #endregion

        /// <summary>
        /// ラダー走査アイテムだった場合に視覚的に振る舞う状態を更新する。
        /// </summary>
        public void Update()
        {
            // Order matters: the size must be set before OnRender uses Width and Height, and
            // UpdateSelect must set SelectedStatus before OnRender reads it.
            UpdateBase();
            UpdateTooltip();
            UpdateSelect();
            // The explicit redraw covers the case where SelectedStatus keeps its value: SetValue
            // with an equal value does not run the change callback, so a new size or changed model
            // state would otherwise not be painted.
            InvalidateVisual();
        }

        /// <summary>
        /// 基底処理
        /// </summary>
        protected void UpdateBase()
        {
            #region 情報の取得

            // Each update and render method copies the scan item and its program objects into
            // locals first; the discard lines evaluate those getters and drop their results.
            ILadScanItem ladScan = LadScan;
            IStlScanItem stlScan = StlScan;
            IFbdScanItem fbdScan = FbdScan;
            _ = ladScan?.Unit;
            _ = stlScan?.Unit;
            _ = fbdScan?.Unit;
            _ = ladScan?.Net;
            _ = stlScan?.StlNet;
            _ = fbdScan?.FbdNet;

            ILad lad = ladScan?.Lad;
            IStl stl = stlScan?.Stl;
            IFbd fbd = fbdScan?.Fbd;
            // The selection object comes from the first program present, ladder first, then STL,
            // then FBD; for an item without any scan interface it is null.
            ILadSelect ladSelect = lad?.Select ?? stl?.Lad?.Select ?? fbd?.Lad?.Select;

            #endregion

            // Any exception from GetSize is caught and dropped, leaving Width and Height at their
            // previous values.
            try
            {
                // The first scan interface that matches decides the size. GetSize receives IsOut,
                // so the same scan item can be measured differently as an outer item and as a
                // cell.
                if (ladScan is not null)
                {
                    Size size = ladScan.GetSize(IsOut);
                    Width = size.Width;
                    Height = size.Height;
                }
                else if (stlScan is not null)
                {
                    Size size = stlScan.GetSize(IsOut);
                    Width = size.Width;
                    Height = size.Height;
                }
                else if (fbdScan is not null)
                {
                    Size size = fbdScan.GetSize(IsOut);
                    Width = size.Width;
                    Height = size.Height;
                }
                else
                {
                    // With no scan item, NaN clears the explicit size so WPF sizes the item
                    // automatically.
                    Width = double.NaN;
                    Height = double.NaN;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ツールチップ
        /// </summary>
        protected void UpdateTooltip()
        {
            #region 情報の取得

            ILadScanItem ladScan = LadScan;
            IStlScanItem stlScan = StlScan;
            IFbdScanItem fbdScan = FbdScan;
            _ = ladScan?.Unit;
            _ = stlScan?.Unit;
            _ = fbdScan?.Unit;
            _ = ladScan?.Net;
            _ = stlScan?.StlNet;
            _ = fbdScan?.FbdNet;

            ILad lad = ladScan?.Lad;
            IStl stl = stlScan?.Stl;
            IFbd fbd = fbdScan?.Fbd;
            ILadSelect ladSelect = lad?.Select ?? stl?.Lad?.Select ?? fbd?.Lad?.Select;

            #endregion

            // Unlike UpdateBase, the three branches are separate ifs, so each scan interface
            // present sets ToolTip in turn and the last one wins. Exceptions are caught and the
            // tooltip keeps whatever was last assigned.
            try
            {
                if (ladScan is not null)
                {
                    // Only items whose E is Unit get a tooltip; any other ladder item has its
                    // tooltip cleared.
                    if (ladScan.E == Enum_ILadScanItem.Unit)
                    {
                        // The casts to LadScanItem are needed because GetHitTest and GetHitTest2
                        // are not on the interface; another implementation throws here, and the
                        // catch leaves the tooltip as it was.
                        LadScanHitTest hitTest = ((LadScanItem)ladScan).GetHitTest();
                        LadScanHitTest hitTest2 = ((LadScanItem)ladScan).GetHitTest2();
                        // The first hit test wins when it lands on a value; otherwise the second
                        // is tried, and with neither the value is null.
                        ILadVal val = (hitTest is not null && hitTest.E == Enum_LadScanHitTest.Value) ?
                            hitTest.Val : (hitTest2 is not null && hitTest2.E == Enum_LadScanHitTest.Value) ?
                            hitTest2.Val : null;
                        // Before the mouse has entered, the tooltip is just the value's ShowName
                        // string, or null when there is no value.
                        if (!IsMouseEntered)
                        {
                            ToolTip = val?.ShowName;
                        }
                        else
                        {
                            // One LadLabelTooltip instance is shared by all items. The previous
                            // owner's tooltip is emptied before this item takes it, so at most one
                            // item refers to the shared instance at a time.
                            if (CommonTooltipOwner is not null)
                                CommonTooltipOwner.ToolTip = string.Empty;
                            CommonTooltip.Val = val;
                            CommonTooltip.Update();
                            CommonTooltipOwner = this;
                            // The shared tooltip is assigned only when the value carries an Error
                            // or a Store; otherwise a hovered item has no tooltip at all.
                            ToolTip = val is not null && (val.Error is not null || val.Store is not null) ? CommonTooltip : null;
                        }
                    }
                    else
                    {
                        ToolTip = null;
                    }
                }
                if (stlScan is not null)
                {
                    if (stlScan.E == Enum_IStlScanItem.Unit)
                    {
                        // STL units look their value up at X - 1, so an item with X of 1 asks the
                        // scan item for index 0.
                        ILadVal val = stlScan.GetLadVal(StlScan.X - 1);
                        if (!IsMouseEntered)
                        {
                            ToolTip = val?.ShowName;
                        }
                        else
                        {
                            if (CommonTooltipOwner is not null)
                                CommonTooltipOwner.ToolTip = string.Empty;
                            CommonTooltip.Val = val;
                            CommonTooltip.Update();
                            CommonTooltipOwner = this;
                            ToolTip = val is not null && (val.Error is not null || val.Store is not null) ? CommonTooltip : null;
                        }
                    }
                    else
                    {
                        ToolTip = null;
                    }
                }
                if (fbdScan is not null)
                {
                    if (fbdScan.E == Enum_IFbdScanItem.Unit)
                    {
                        // FBD units show the ladder value behind the cell's FBD value; a cell
                        // without an FBD value gets a null value and so no tooltip text.
                        ILadVal val = fbdScan.GetFbdVal()?.LadVal;
                        if (!IsMouseEntered)
                        {
                            ToolTip = val?.ShowName;
                        }
                        else
                        {
                            if (CommonTooltipOwner is not null)
                                CommonTooltipOwner.ToolTip = string.Empty;
                            CommonTooltip.Val = val;
                            CommonTooltip.Update();
                            CommonTooltipOwner = this;
                            ToolTip = val is not null && (val.Error is not null || val.Store is not null) ? CommonTooltip : null;
                        }
                    }
                    else
                    {
                        ToolTip = null;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択
        /// </summary>
        public void UpdateSelect()
        {
            #region 情報の取得

            // Derives SelectedStatus and TableSelectedStatus from the program's selection. Three
            // booleans are built, single, multi with plot and plain multi, and a containment pass
            // can then promote a cell to single selection when any cell of its unit is selected.
            // Exceptions are caught and leave both states as they were.
            ILadScanItem ladScan = LadScan;
            IStlScanItem stlScan = StlScan;
            IFbdScanItem fbdScan = FbdScan;
            ILadUnit ladUnit = ladScan?.Unit;
            _ = stlScan?.Unit;
            IFbdUnit fbdUnit = fbdScan?.Unit;
            ILadNet ladNet = ladScan?.Net;
            IStlNet stlNet = stlScan?.StlNet;
            IFbdNet fbdNet = fbdScan?.FbdNet;

            ILad lad = ladScan?.Lad;
            IStl stl = stlScan?.Stl;
            IFbd fbd = fbdScan?.Fbd;
            ILadSelect ladSelect = lad?.Select ?? stl?.Lad?.Select ?? fbd?.Lad?.Select;

            #endregion

            try
            {
                #region 単一選択

                bool singleSelected = false;
                // Outer items never count as cell-selected. Items whose E is Unit, Comment or
                // InvalidNetwork test their own X and Y; other kinds with a network ask whether
                // the whole network is selected.
                if (ladScan is not null && !IsOut)
                {
                    if (ladScan.E == Enum_ILadScanItem.Unit ||
                        ladScan.E == Enum_ILadScanItem.Comment ||
                        ladScan.E == Enum_ILadScanItem.InvalidNetwork)
                        singleSelected = ladSelect.IsSelected(ladNet, ladScan.X, ladScan.Y);
                    else if (ladNet is not null) singleSelected = ladSelect.IsSelected(ladNet);
                    else singleSelected = false;
                }
                else if (stlScan is not null && !IsOut)
                {
                    if (stlScan.E == Enum_IStlScanItem.Unit ||
                        stlScan.E == Enum_IStlScanItem.Comment ||
                        stlScan.E == Enum_IStlScanItem.InvalidNetwork)
                        singleSelected = ladSelect.IsSelected(stlNet.LadNet, stlScan.X, stlScan.Y);
                    else if (stlNet is not null) singleSelected = ladSelect.IsSelected(stlNet.LadNet);
                    else singleSelected = false;
                }
                else if (fbdScan is not null && !IsOut)
                {
                    if (fbdScan.E == Enum_IFbdScanItem.Unit ||
                        fbdScan.E == Enum_IFbdScanItem.Comment ||
                        fbdScan.E == Enum_IFbdScanItem.InvalidNetwork)
                        singleSelected = ladSelect.IsSelected(fbdNet.LadNet, fbdScan.X, fbdScan.Y);
                    else if (fbdNet is not null) singleSelected = ladSelect.IsSelected(fbdNet.LadNet);
                    else singleSelected = false;
                }
                // mouseAddEntered starts as the raw hit and becomes the multi-selection flag
                // below; testSelect keeps the raw hit as the starting value of the containment
                // scan.
                bool mouseAddEntered = singleSelected;

                bool testSelect = singleSelected;
                // A hit is split by mode: with IsMulti false it stays single-selected unless E is
                // Comment; with IsMulti true it becomes multi-selected instead. Example: a hit
                // unit cell with IsMulti true ends with singleSelected false and mouseAddEntered
                // true.
                if (singleSelected && ladScan is not null)
                {
                    singleSelected = lad?.Select?.IsMulti() == false && ladScan.E != Enum_ILadScanItem.Comment;
                    mouseAddEntered = lad?.Select?.IsMulti() == true;
                }
                else if (singleSelected && stlScan is not null)
                {
                    singleSelected = stl?.Lad?.Select?.IsMulti() == false && stlScan.E != Enum_IStlScanItem.Comment;
                    mouseAddEntered = stl?.Lad?.Select?.IsMulti() == true;
                }
                else if (singleSelected && fbdScan is not null)
                {
                    singleSelected = fbd?.Lad?.Select?.IsMulti() == false && fbdScan.E != Enum_IFbdScanItem.Comment;
                    mouseAddEntered = fbd?.Lad?.Select?.IsMulti() == true;
                }

                // The plot variant further needs E other than Comment, N0 equal to N1, and the
                // selection's X and Y equal to this item's, so under multi-selection it singles
                // out the one cell at the selection's own position.
                bool multiSelect = mouseAddEntered;
                if (ladScan is not null && lad is not null)
                {
                    multiSelect &= ladScan.E != Enum_ILadScanItem.Comment;
                    multiSelect &= lad.Select.N0 == Lad.Select.N1 &&
                        lad.Select.X == ladScan.X && lad.Select.Y == ladScan.Y;
                }
                if (stlScan is not null && stl is not null)
                {
                    multiSelect &= stlScan.E != Enum_IStlScanItem.Comment;
                    multiSelect &= stl.Lad.Select.N0 == stl.Lad.Select.N1 &&
                        stl.Lad.Select.X == stlScan.X && stl.Lad.Select.Y == stlScan.Y;
                }
                if (fbdScan is not null && fbd is not null)
                {
                    multiSelect &= fbdScan.E != Enum_IFbdScanItem.Comment;
                    multiSelect &= fbd.Lad.Select.N0 == fbd.Lad.Select.N1 &&
                        fbd.Lad.Select.X == fbdScan.X && fbd.Lad.Select.Y == fbdScan.Y;
                }

                #endregion

                #region 包含選択 - 新

                // Containment: with IsMulti false, a unit covering several cells is highlighted as
                // a whole when any of its cells is selected. The scan is skipped only for a
                // comment item on the unit's last row. Example: a unit at X 2, Y 0, 2 wide and 3
                // high checks the six cells (2..3, 0..2) and stops at the first selected one.
                if (ladUnit is not null &&
                    ladSelect.IsMulti() == false && (
                    ladScan.Y + 1 != ladUnit.Y + ladUnit.Height ||
                            ladScan.E != Enum_ILadScanItem.Comment))
                {
                    for (int y = ladUnit.Y; y < ladUnit.Y + ladUnit.Height; y++)
                    {
                        for (int x = ladUnit.X; x < ladUnit.X + ladUnit.Width; x++)
                        {
                            testSelect = ladSelect.IsSelected(ladNet, x, y);
                            if (testSelect)
                                break;
                        }
                        if (testSelect)
                            break;
                    }
                    // A miss leaves singleSelected as computed above, so this pass can add a
                    // selection but never removes one.
                    if (testSelect)
                        singleSelected = testSelect;
                }
                if (fbdUnit is not null &&
                    ladSelect.IsMulti() == false && (
                    fbdScan.Y + 1 != fbdUnit.Y + fbdUnit.Height ||
                            fbdScan.E != Enum_IFbdScanItem.Comment))
                {
                    // FBD scans only when this item's X and Y lie inside the unit, so cells
                    // outside the unit's rectangle are never promoted.
                    if (fbdUnit.IsInside(fbdScan.X, fbdScan.Y))
                    {
                        for (int y = fbdUnit.Y; y < fbdUnit.Y + fbdUnit.Height; y++)
                        {
                            // In FBD insert mode only the unit's cells with this item's Y are
                            // scanned, so a selection elsewhere in the block does not highlight
                            // this item.
                            if (Draverio.Core.Programs.FBDs.Fbd.IsInsertMode && y != fbdScan.Y)
                                continue;
                            for (int x = fbdUnit.X; x < fbdUnit.X + fbdUnit.Width; x++)
                            {
                                testSelect = ladSelect.IsSelected(fbdNet.LadNet, x, y);
                                if (testSelect)
                                    break;
                            }
                            if (testSelect)
                                break;
                        }
                        if (testSelect)
                            singleSelected = testSelect;
                    }
                }

                #endregion

                #region 種類判定

                // Priority: single selection beats the plot mark, which beats plain
                // multi-selection; with none of them the status returns to None.
                if (singleSelected)
                    SelectedStatus = Enum_LadViewItemSelectStatus.SingleSelected;
                else if (multiSelect)
                    SelectedStatus = Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot;
                else if (mouseAddEntered)
                    SelectedStatus = Enum_LadViewItemSelectStatus.MultipleSelected;
                else
                    SelectedStatus = Enum_LadViewItemSelectStatus.None;

                #endregion

                #region 表の選択状態

                // The table state is a flag set: any item whose E is Table gets InvalidTable, then
                // one bit per selected column of its Y and one bit while selection is in multi
                // mode.
                bool involdTable = false;
                bool testSelected0 = false;
                bool testSelected1 = false;
                bool testSelected2 = false;
                bool testMulti = false;
                Enum_LadViewItemTableSelectStatus testTableSelectedStatus = Enum_LadViewItemTableSelectStatus.None;

                if (ladScan is not null && ladScan.E == Enum_ILadScanItem.Table)
                {
                    involdTable = true;
                }
                if (stlScan is not null && stlScan.E == Enum_IStlScanItem.Table)
                {
                    involdTable = true;
                }
                if (fbdScan is not null && fbdScan.E == Enum_IFbdScanItem.Table)
                {
                    involdTable = true;
                }

                if (involdTable)
                {
                    testTableSelectedStatus |= Enum_LadViewItemTableSelectStatus.InvalidTable;
                    // Columns 0, 1 and 2 are the label, address and comment cells that the table
                    // layer of OnRender draws; each is queried for this item's Y in its network.
                    if (ladScan is not null)
                    {
                        testSelected0 = ladScan.Lad.Select.IsTableSelected(
                            ladScan.Net, 0, ladScan.Y);
                        testSelected1 = ladScan.Lad.Select.IsTableSelected(
                            ladScan.Net, 1, ladScan.Y);
                        testSelected2 = ladScan.Lad.Select.IsTableSelected(
                            ladScan.Net, 2, ladScan.Y);
                        testMulti = ladScan.Lad.Select.IsMulti();
                    }
                    if (stlScan is not null)
                    {
                        testSelected0 = stlScan.Stl.Lad.Select.IsTableSelected(
                            stlScan.StlNet.LadNet, 0, stlScan.Y);
                        testSelected1 = stlScan.Stl.Lad.Select.IsTableSelected(
                            stlScan.StlNet.LadNet, 1, stlScan.Y);
                        testSelected2 = stlScan.Stl.Lad.Select.IsTableSelected(
                            stlScan.StlNet.LadNet, 2, stlScan.Y);
                        testMulti = stlScan.Stl.Lad.Select.IsMulti();
                    }
                    if (fbdScan is not null)
                    {
                        testSelected0 = fbdScan.Fbd.Lad.Select.IsTableSelected(
                            fbdScan.FbdNet.LadNet, 0, fbdScan.Y);
                        testSelected1 = fbdScan.Fbd.Lad.Select.IsTableSelected(
                            fbdScan.FbdNet.LadNet, 1, fbdScan.Y);
                        testSelected2 = fbdScan.Fbd.Lad.Select.IsTableSelected(
                            fbdScan.FbdNet.LadNet, 2, fbdScan.Y);
                        testMulti = fbdScan.Fbd.Lad.Select.IsMulti();
                    }
                }
                if (testSelected0)
                    testTableSelectedStatus |= Enum_LadViewItemTableSelectStatus.Selected0;
                if (testSelected1)
                    testTableSelectedStatus |= Enum_LadViewItemTableSelectStatus.Selected1;
                if (testSelected2)
                    testTableSelectedStatus |= Enum_LadViewItemTableSelectStatus.Selected2;
                if (testMulti)
                    testTableSelectedStatus |= Enum_LadViewItemTableSelectStatus.MultiSelected;
                // Non-table items end with None, which also clears table state left over from an
                // earlier DataContext of a pooled item.
                TableSelectedStatus = testTableSelectedStatus;

                #endregion
            }
            catch (Exception) { }
        }

        /// <summary>
        /// レンダリング
        /// </summary>
        /// <param name="ctx">描画コンテキスト</param>
        protected override void OnRender(DrawingContext ctx)
        {
            // Draws in layers: the cell image chosen by flags, title bands for outer items, up to
            // two texts with lock icons, value comments, and element-table rows. Any exception is
            // logged with its stack trace and ends this pass, keeping whatever was drawn before
            // it.
            base.OnRender(ctx);

            try
            {
                // imageProp collects every visual trait of the cell as flags; ladView.ImageBooster
                // turns the finished set into the single image drawn later.
                Enum_LadViewFrameworkImage imageProp = Enum_LadViewFrameworkImage.None;
                // App.VS is held for the lock checks of the text layer.
                IValSystem mySys = App.VS;

                #region 情報の取得

                ILadScanItem ladScan = LadScan;
                IStlScanItem stlScan = StlScan;
                IFbdScanItem fbdScan = FbdScan;
                ILadUnit ladUnit = ladScan?.Unit;
                IStlUnit stlUnit = stlScan?.Unit;
                IFbdUnit fbdUnit = fbdScan?.Unit;
                ILadNet ladNet = ladScan?.Net;
                IStlNet stlNet = stlScan?.StlNet;
                IFbdNet fbdNet = fbdScan?.FbdNet;

                ILad lad = ladScan?.Lad;
                IStl stl = stlScan?.Stl;
                IFbd fbd = fbdScan?.Fbd;
                ILadSelect ladSelect = lad?.Select ?? stl?.Lad?.Select ?? fbd?.Lad?.Select;

                // The view supplies the image booster, the mouse data for hover highlights and the
                // flow viewers used below.
                ILadView ladView = lad?.View ?? stl?.Lad?.View ?? fbd?.Lad?.View;
                _ = fbdScan?.Val;

                // The ?. after the cast makes both hit tests null for STL and FBD items, where
                // ladScan is null.
                LadScanHitTest ladHitTest = ((LadScanItem)ladScan)?.GetHitTest();
                LadScanHitTest ladHitTest2 = ((LadScanItem)ladScan)?.GetHitTest2();

                // SelectedStatus is read once so every layer below uses the same value.
                Enum_LadViewItemSelectStatus testSelectedStatus = SelectedStatus;

                #endregion

                #region 画像の取得

                // Ladder flags are built only for inner items; an outer ladder item falls to the
                // STL and FBD branches, which do nothing without those scan items, and the image
                // is drawn only for inner items anyway.
                if (ladScan is not null && !IsOut)
                {
                    // Two horizontal-line rules: with App.MC.S7Pro set, lines are added on YI 1 of
                    // any Y the unit covers; otherwise only on YI 1 at the unit's own Y.
                    // Horizontal lines and inputs connect both sides, outputs only the left.
                    if (App.MC.S7Pro is not null)
                    {
                        if (ladUnit is not null)
                        {
                            if (ladUnit.IsHLine || ladUnit.IsInput)
                            {
                                if (ladScan.YI == 1)
                                {
                                    imageProp |= (Enum_LadViewFrameworkImage.LineLeft | Enum_LadViewFrameworkImage.LineRight);
                                }
                            }
                            if (ladUnit.Type.Shape.E == Enum_ILadUnitShape.OutputChar && ladScan.YI == 1)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.LineLeft;
                            }
                            // Rectangular output units connect to the left or right only where the
                            // first or second hit test lands on a label.
                            if (ladUnit.Type.Shape.E == Enum_ILadUnitShape.OutputRect && ladScan.E == Enum_ILadScanItem.Unit)
                            {
                                if (ladHitTest?.E == Enum_LadScanHitTest.Label)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.LineLeft;
                                }
                                if (ladHitTest2?.E == Enum_LadScanHitTest.Label)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.LineRight;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ladUnit is not null && ladScan.Y == ladUnit.Y && ladScan.YI == 1)
                        {
                            if (ladUnit.IsHLine || ladUnit.IsInput)
                            {
                                imageProp |= (Enum_LadViewFrameworkImage.LineLeft | Enum_LadViewFrameworkImage.LineRight);
                            }
                            if (ladUnit.IsOutput)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.LineLeft;
                            }
                        }
                    }
                    // With App.MC.S7Pro set, an empty cell whose E is Unit at X 0, Y 0, YI 1 gets
                    // PLOT_START.
                    if (App.MC.S7Pro is not null &&
                        ladScan.E == Enum_ILadScanItem.Unit &&
                        ladScan.X == 0 &&
                        ladScan.Y == 0 &&
                        ladScan.YI == 1 &&
                        ladUnit is null)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.PLOT_START;
                    }
                    // Other empty cells on YI 1 look at their left neighbour: GetU at X - 1, Y,
                    // and GetV at X - 1 for Y - 1 and Y.
                    if (App.MC.S7Pro is not null &&
                        ladScan.E == Enum_ILadScanItem.Unit &&
                        ladScan.YI == 1 &&
                        ladUnit is null)
                    {
                        ILadUnit testLadUnit = ladNet?.GetU(ladScan.X - 1, ladScan.Y);
                        ILadUnit testLadUnit2 = ladNet?.GetV(ladScan.X - 1, ladScan.Y - 1);
                        ILadUnit testLadUnit3 = ladNet?.GetV(ladScan.X - 1, ladScan.Y);
                        // A left neighbour that is a rectangular output at this Y marks the cell
                        // when it has no EA entries, or when one has direction SDOWN and unit Y
                        // plus entry Y equals this Y. Because the unit's Y already equals this Y,
                        // only an SDOWN entry with Y 0 qualifies.
                        if (testLadUnit is not null && testLadUnit.Y == ladScan.Y && testLadUnit.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                        {
                            if (testLadUnit.CountEA == 0)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.PLOT_START;
                            }
                            else
                            {
                                ILadEA exit = null;
                                // The loop keeps the last matching entry, but only whether any
                                // entry matched is used.
                                for (int i = 0; i < testLadUnit.CountEA; i++)
                                {
                                    ILadEA testLadEA = testLadUnit.GetEA(i);
                                    if (testLadEA.Dir == Enum_LadEADirection.SDOWN &&
                                        testLadUnit.Y + testLadEA.Y == ladScan.Y)
                                    {
                                        exit = testLadEA;
                                    }
                                }
                                if (exit is not null)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.PLOT_START;
                                }
                            }
                        }
                        // PLOT_START_TOP is set when the only neighbour found is the GetV hit for
                        // Y - 1, or when the left neighbour is a horizontal line or input with no
                        // GetV hit for Y - 1.
                        if (testLadUnit2 is not null && testLadUnit3 is null && testLadUnit is null)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.PLOT_START_TOP;
                        }
                        if (testLadUnit is not null)
                        {
                            if (testLadUnit.IsHLine || testLadUnit.IsInput)
                            {
                                if (testLadUnit2 is null)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.PLOT_START_TOP;
                                }
                            }
                        }
                    }
                    // For non-comment items, VLineUp sets LineUp on YI 0 and 1 and also LineDown
                    // on YI 0; VLine sets LineDown on YI 1 and 2 and also LineUp on YI 2. Example:
                    // with only VLineUp, YI 0 gets both flags, YI 1 only LineUp, YI 2 neither.
                    ILadUnit ladUpVLine = ladScan.VLineUp;
                    ILadUnit ladDownVLine = ladScan.VLine;
                    // Comment items are crossed top to bottom whenever VLine is present; VLineUp
                    // alone adds nothing to them.
                    if (ladScan.E == Enum_ILadScanItem.Comment)
                    {
                        if (ladDownVLine is not null)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineUp;
                            imageProp |= Enum_LadViewFrameworkImage.LineDown;
                        }
                    }
                    else
                    {
                        if (ladUpVLine is not null && ladScan.YI <= 1)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineUp;
                        }
                        if (ladUpVLine is not null && ladScan.YI == 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineDown;
                        }
                        if (ladDownVLine is not null && ladScan.YI >= 1)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineDown;
                        }
                        if (ladDownVLine is not null && ladScan.YI == 2)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineUp;
                        }
                    }
                    // Character-shaped input and output units get the Input or Output flag on YI
                    // 1, plus On when the unit IsOn; the On flag later switches the unit text to
                    // Brush_Value_On_Fg.
                    if (ladScan?.E != Enum_ILadScanItem.Comment && ladUnit is not null)
                    {
                        if (ladUnit.Type?.Shape?.E == Enum_ILadUnitShape.InputChar && ladScan.YI == 1)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Input;
                            if (ladUnit.IsOn)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.On;
                            }
                        }
                    }
                    if (ladScan?.E != Enum_ILadScanItem.Comment && ladUnit is not null)
                    {
                        if (ladUnit.Type?.Shape?.E == Enum_ILadUnitShape.OutputChar && ladScan.YI == 1)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Output;
                            if (ladUnit.IsOn)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.On;
                            }
                        }
                    }
                    // Rectangular outputs other than type T467 get a frame of RECT_MIDDLE and side
                    // flags: Leftside at the unit's X, Rightside at X + Width - 1, Downside on YI
                    // 2 at its last Y. A comment item at the unit's last Y gets no frame.
                    if (ladUnit is not null)
                    {
                        if (ladUnit.Type?.Shape?.E == Enum_ILadUnitShape.OutputRect)
                        {
                            if (ladScan?.E != Enum_ILadScanItem.Comment ||
                                ladScan.Y + 1 < ladUnit.Y + ladUnit.Height)
                            {
                                if (ladUnit.Type.E != Enum_ILadUnitType.T467)
                                {
                                    // When GetS7Top returns a value for the unit, YI 0 at the
                                    // unit's first Y stays outside the frame and Upside moves to
                                    // YI 1; without it the frame includes YI 0, which carries
                                    // Upside.
                                    if (App.MC.S7Pro is not null &&
                                        ((LadScanItem)ladScan).GetS7Top(ladUnit) is not null)
                                    {
                                        if (ladScan.YI != 0 || ladScan.Y != ladUnit.Y)
                                        {
                                            imageProp |= Enum_LadViewFrameworkImage.RECT_MIDDLE;
                                            if (ladScan.X == ladUnit.X)
                                            {
                                                imageProp |= Enum_LadViewFrameworkImage.Leftside;
                                            }
                                            if (ladScan.X == ladUnit.X + ladUnit.Width - 1)
                                            {
                                                imageProp |= Enum_LadViewFrameworkImage.Rightside;
                                            }
                                            if (ladScan.E == Enum_ILadScanItem.Unit)
                                            {
                                                if (ladScan.YI == 1 && ladScan.Y == ladUnit.Y)
                                                {
                                                    imageProp |= Enum_LadViewFrameworkImage.Upside;
                                                }
                                                if (ladScan.YI == 2 && ladScan.Y == ladUnit.Y + ladUnit.Height - 1)
                                                {
                                                    imageProp |= Enum_LadViewFrameworkImage.Downside;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        imageProp |= Enum_LadViewFrameworkImage.RECT_MIDDLE;
                                        if (ladScan.X == ladUnit.X)
                                        {
                                            imageProp |= Enum_LadViewFrameworkImage.Leftside;
                                        }
                                        if (ladScan.X == ladUnit.X + ladUnit.Width - 1)
                                        {
                                            imageProp |= Enum_LadViewFrameworkImage.Rightside;
                                        }
                                        if (ladScan.E == Enum_ILadScanItem.Unit)
                                        {
                                            if (ladScan.YI == 0 && ladScan.Y == ladUnit.Y)
                                            {
                                                imageProp |= Enum_LadViewFrameworkImage.Upside;
                                            }
                                            if (ladScan.YI == 2 && ladScan.Y == ladUnit.Y + ladUnit.Height - 1)
                                            {
                                                imageProp |= Enum_LadViewFrameworkImage.Downside;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Single selection outlines a cell that is not part of a rectangular output:
                    // Leftside and Rightside always, Upside on YI 0, Downside on YI 2, and both
                    // when Y equals ladNet.Height. A T467 rectangle is outlined only along its
                    // outer edges; other rectangles get just the flag and keep their frame.
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.SingleSelected)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.SingleSelected;
                        if (ladUnit is null || ladUnit?.Type?.Shape?.E != Enum_ILadUnitShape.OutputRect)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Leftside;
                            imageProp |= Enum_LadViewFrameworkImage.Rightside;
                            if (ladScan.YI == 0 || ladScan.Y == ladNet.Height)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Upside;
                            }
                            if (ladScan.YI == 2 || ladScan.Y == ladNet.Height)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Downside;
                            }
                        }
                        else if (ladUnit?.Type?.E == Enum_ILadUnitType.T467)
                        {
                            if (ladScan.X == ladUnit.X)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Leftside;
                            }
                            if (ladScan.X == ladUnit.X + ladUnit.Width - 1)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Rightside;
                            }
                            if (ladScan.Y == ladUnit.Y && ladScan.YI == 0)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Upside;
                            }
                            if (ladScan.Y == ladUnit.Y + ladUnit.Height - 1 && ladScan.YI == 2)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Downside;
                            }
                        }
                    }
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelected;
                    }
                    // The plot mark adds MultipleSelectedAndPlot to MultipleSelected and outlines
                    // non-rectangular cells the same way single selection does.
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelected;
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelectedAndPlot;
                        if (ladUnit is null || ladUnit?.Type?.Shape?.E != Enum_ILadUnitShape.OutputRect)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Leftside;
                            imageProp |= Enum_LadViewFrameworkImage.Rightside;
                            if (ladScan.YI == 0 || ladScan.Y == ladNet.Height)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Upside;
                            }
                            if (ladScan.YI == 2 || ladScan.Y == ladNet.Height)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.Downside;
                            }
                        }
                    }
                    // EX_UNIT_NORMAL marks a hovered value of a unit: a hit test must land on a
                    // value or unit extra, the view's mouse data must name this item as hit, and
                    // ElderAppEditStyle must be off.
                    if (ladUnit is not null)
                    {
                        if ((ladHitTest?.E == Enum_LadScanHitTest.Value ||
                            ladHitTest?.E == Enum_LadScanHitTest.UnitExtra ||
                            ladHitTest2?.E == Enum_LadScanHitTest.Value) &&
                            ladView?.MouseData is MVirStackHitTestReport testMouseData &&
                            testMouseData.HitUI == this && !App.MC.GS.ElderAppEditStyle)
                            imageProp |= Enum_LadViewFrameworkImage.EX_UNIT_NORMAL;
                    }
                    if (ladUnit?.Breakpoint is not null)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.Breakpoint;
                    }
                    // Changed is set when the program's Difference covers this cell or when the
                    // whole network is modified; both give the same flag.
                    ILadDifference difference = lad?.Difference;
                    if (ladNet is not null && difference is not null &&
                        difference.Inside(ladNet, ladScan.X, ladScan.Y))
                        imageProp |= Enum_LadViewFrameworkImage.Changed;
                    if (ladNet is not null && ladNet.IsModified)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.Changed;
                    }
                    // Power flow: TrueLeft comes from this cell, while TrueRight is read as
                    // TrueLeft of the cell at X + 1, so a cell shows flow on its right edge
                    // exactly when its right neighbour is fed from the left.
                    if (ladView?.LadFlowViewer is not null)
                    {
                        if (ladScan.E == Enum_ILadScanItem.Unit ||
                            ladScan.E == Enum_ILadScanItem.Comment)
                        {
                            if (ladScan.Net is not null)
                            {
                                LadNetCellBoolFlow flow = ladView.LadFlowViewer[
                                    ladScan.Net, ladScan.X, ladScan.Y];
                                LadNetCellBoolFlow flowRight = ladView.LadFlowViewer[
                                    ladScan.Net, ladScan.X + 1, ladScan.Y];
                                if (flow.TrueLeft)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.TrueLeft;
                                }
                                if (flowRight.TrueLeft)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.TrueRight;
                                }
                            }
                        }
                    }
                    // Unused networks add their own flag on top of all others, so an unused cell
                    // keeps its lines and selection marks.
                    if (ladNet is not null && !ladNet.IsUsed)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.Unused;
                    }
                }
                else if (stlScan is not null)
                {
                    // STL cells have no frame of their own, so both single and plot selection
                    // outline all four sides.
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.SingleSelected)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.SingleSelected;
                        imageProp |= Enum_LadViewFrameworkImage.Leftside;
                        imageProp |= Enum_LadViewFrameworkImage.Rightside;
                        imageProp |= Enum_LadViewFrameworkImage.Upside;
                        imageProp |= Enum_LadViewFrameworkImage.Downside;
                    }
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelected;
                    }
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelected;
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelectedAndPlot;
                        imageProp |= Enum_LadViewFrameworkImage.Leftside;
                        imageProp |= Enum_LadViewFrameworkImage.Rightside;
                        imageProp |= Enum_LadViewFrameworkImage.Upside;
                        imageProp |= Enum_LadViewFrameworkImage.Downside;
                    }
                    // An STL cell gets the hover flag only when VI is 0 or more and the view's
                    // mouse data names this item as hit.
                    if (stlUnit is not null && stlScan.VI >= 0)
                    {
                        if (ladView?.MouseData is MVirStackHitTestReport testMouseData &&
                            testMouseData.HitUI == this)
                            imageProp |= Enum_LadViewFrameworkImage.EX_UNIT_NORMAL;
                    }
                    ILadDifference difference = stl?.Lad?.Difference;
                    if (stlNet is not null && difference is not null &&
                        difference.Inside(stlNet, stlScan.X, stlScan.Y))
                        imageProp |= Enum_LadViewFrameworkImage.Changed;
                    if (stlNet is not null && stlNet.IsModified)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.Changed;
                    }
                    if (stlNet?.LadNet is not null && !stlNet.LadNet.IsUsed)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.Unused;
                    }
                }
                else if (fbdScan is not null)
                {
                    // FBD horizontal lines: a cell connects left or right when its unit is a
                    // horizontal line or has a value at X - 1 or X + 1 with this Y. The values'
                    // Conv bits add markers: Not only on the left; Imme, FallingEdge and
                    // RisingEdge on either side.
                    if (fbdUnit is not null && fbdScan.E != Enum_IFbdScanItem.Comment)
                    {
                        if (fbdUnit.IsHLine)
                        {
                            imageProp |= (Enum_LadViewFrameworkImage.LineLeft | Enum_LadViewFrameworkImage.LineRight);
                        }
                        IFbdVal leftVal = fbdUnit.GetValue(FbdScan.X - 1, FbdScan.Y);
                        IFbdVal rightVal = fbdUnit.GetValue(FbdScan.X + 1, FbdScan.Y);

                        if (leftVal is not null)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineLeft;
                        }
                        if (rightVal is not null)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineRight;
                        }
                        if (leftVal is not null && (leftVal.Conv & Enum_FbdValConv.Not) != 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Fbd_LeftNot;
                        }
                        if (leftVal is not null && (leftVal.Conv & Enum_FbdValConv.Imme) != 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Fbd_LeftImme;
                        }
                        if (rightVal is not null && (rightVal.Conv & Enum_FbdValConv.Imme) != 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Fbd_RightImme;
                        }
                        if (leftVal is not null && (leftVal.Conv & Enum_FbdValConv.FallingEdge) != 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Fbd_LeftArrowDown;
                        }
                        if (rightVal is not null && (rightVal.Conv & Enum_FbdValConv.FallingEdge) != 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Fbd_RightArrowDown;
                        }
                        if (leftVal is not null && (leftVal.Conv & Enum_FbdValConv.RisingEdge) != 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Fbd_LeftArrowUp;
                        }
                        if (rightVal is not null && (rightVal.Conv & Enum_FbdValConv.RisingEdge) != 0)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Fbd_RightArrowUp;
                        }
                    }
                    // FBD items whose E is Unit take each vertical line on its own; comment items
                    // are crossed top to bottom whenever VLine is present.
                    if (fbdScan.E == Enum_IFbdScanItem.Unit)
                    {
                        IFbdUnit ladUpVLine = FbdScan.VLineUp;
                        IFbdUnit fbdDownVLine = FbdScan.VLine;
                        if (ladUpVLine is not null)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineUp;
                        }
                        if (fbdDownVLine is not null)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.LineDown;
                        }
                    }
                    else if (fbdScan.E == Enum_IFbdScanItem.Comment && FbdScan.VLine is not null)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.LineUp;
                        imageProp |= Enum_LadViewFrameworkImage.LineDown;
                    }
                    // FBD boxes: a value inside the unit with Y 0 (hlineVal) keeps the unit's
                    // first Y outside the frame and moves Upside one down. Example: a box at Y 5
                    // with such a value frames from 6 with Upside at 6; without it Upside is at 5.
                    // Comment items at the last Y are left out.
                    if (fbdUnit is not null && fbdUnit.IsRect && fbdUnit.IsInside(fbdScan.X, fbdScan.Y))
                    {
                        if (fbdScan.Y != fbdUnit.Y + fbdUnit.Height - 1 ||
                            fbdScan.E != Enum_IFbdScanItem.Comment)
                        {
                            IFbdVal hlineVal = null;
                            for (int i = 0; i < fbdUnit.Count; i++)
                            {
                                IFbdVal val = fbdUnit[i];
                                // The last matching value wins, but only whether one exists is
                                // used below.
                                if (val.IsInside && val.Y == 0)
                                    hlineVal = val;
                            }
                            if (hlineVal is null || fbdScan.Y > fbdUnit.Y)
                            {
                                imageProp |= Enum_LadViewFrameworkImage.RECT_MIDDLE;
                                if (fbdScan.X == fbdUnit.X)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.Leftside;
                                }
                                if (fbdScan.X == fbdUnit.X + fbdUnit.Width - 1)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.Rightside;
                                }
                                if (fbdScan.Y == fbdUnit.Y + (hlineVal is null ? 0 : 1)
                                    && fbdScan.E != Enum_IFbdScanItem.Comment)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.Upside;
                                }
                                if (fbdScan.Y == fbdUnit.Y + fbdUnit.Height - 1)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.Downside;
                                }
                            }
                        }
                    }
                    // Single selection outlines the cell unless it lies inside a rectangular FBD
                    // unit, whose frame then shows the selection together with the flag.
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.SingleSelected)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.SingleSelected;
                        if (fbdUnit is null || !fbdUnit.IsRect || !fbdUnit.IsInside(fbdScan.X, fbdScan.Y))
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Leftside;
                            imageProp |= Enum_LadViewFrameworkImage.Rightside;
                            imageProp |= Enum_LadViewFrameworkImage.Upside;
                            imageProp |= Enum_LadViewFrameworkImage.Downside;
                        }
                    }
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelected;
                    }
                    if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelected;
                        imageProp |= Enum_LadViewFrameworkImage.MultipleSelectedAndPlot;
                        // Plot selection outlines only cells of non-rectangular units; unlike
                        // single selection it does not check IsInside, so every cell of a
                        // rectangular unit keeps just its frame.
                        if (fbdUnit is null || !fbdUnit.IsRect)
                        {
                            imageProp |= Enum_LadViewFrameworkImage.Leftside;
                            imageProp |= Enum_LadViewFrameworkImage.Rightside;
                            imageProp |= Enum_LadViewFrameworkImage.Upside;
                            imageProp |= Enum_LadViewFrameworkImage.Downside;
                        }
                    }
                    // Either an FBD value or a LadEx at this cell, with the view's mouse data
                    // naming this item, gives the hover flag.
                    if (fbdScan.GetFbdVal() is not null)
                    {
                        if (ladView?.MouseData is MVirStackHitTestReport testMouseData &&
                            testMouseData.HitUI == this)
                            imageProp |= Enum_LadViewFrameworkImage.EX_UNIT_NORMAL;
                    }
                    if (fbdScan.GetLadEx() is not null)
                    {
                        if (ladView?.MouseData is MVirStackHitTestReport testMouseData &&
                            testMouseData.HitUI == this)
                            imageProp |= Enum_LadViewFrameworkImage.EX_UNIT_NORMAL;
                    }
                    ILadDifference difference = fbd?.Lad?.Difference;
                    if (fbdNet is not null && difference is not null &&
                        difference.Inside(fbdNet, fbdScan.X, fbdScan.Y))
                        imageProp |= Enum_LadViewFrameworkImage.Changed;
                    if (fbdNet is not null && fbdNet.IsModified)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.Changed;
                    }
                    // FBD flow reads both edges from this cell's own flow entry, unlike the ladder
                    // branch, which borrows the right edge from the next cell.
                    if (ladView?.FbdFlowViewer is not null)
                    {
                        if (fbdScan.E == Enum_IFbdScanItem.Unit ||
                            fbdScan.E == Enum_IFbdScanItem.Comment)
                        {
                            if (fbdScan.FbdNet is not null)
                            {
                                FbdNetCellBoolFlow flow = ladView.FbdFlowViewer[
                                    fbdScan.FbdNet, fbdScan.X, fbdScan.Y];
                                if (flow.TrueLeft)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.TrueLeft;
                                }
                                if (flow.TrueRight)
                                {
                                    imageProp |= Enum_LadViewFrameworkImage.TrueRight;
                                }
                            }
                        }
                    }
                    if (fbdNet?.LadNet is not null && !fbdNet.LadNet.IsUsed)
                    {
                        imageProp |= Enum_LadViewFrameworkImage.Unused;
                    }
                }

                // The image is drawn only for inner items and only when some flag is set,
                // stretched over the item's full Width and Height; a None set draws no image.
                if (!IsOut)
                {
                    ImageSource image = ladView?.ImageBooster(imageProp)?.Source;
                    if (imageProp != Enum_LadViewFrameworkImage.None && image is not null)
                    {
                        ctx.DrawImage(image, new Rect(0, 0, Width, Height));
                    }
                }

                #endregion

                #region ラダー図外部の値

                // Outer title items paint a band: program titles in Brush_ProgramTitle, network
                // titles in Brush_NetworkTitle, with Pen_TitleBorder down the left and right
                // edges.
                if (IsOut)
                {
                    if (ladScan is not null && ladScan.E == Enum_ILadScanItem.ProgramTitle ||
                        (ladScan is not null && ladScan.E == Enum_ILadScanItem.NetworkTitle ||
                        stlScan is not null && stlScan.E == Enum_IStlScanItem.ProgramTitle ||
                        stlScan is not null && stlScan.E == Enum_IStlScanItem.NetworkTitle ||
                        fbdScan is not null && fbdScan.E == Enum_IFbdScanItem.ProgramTitle ||
                        fbdScan is not null && fbdScan.E == Enum_IFbdScanItem.NetworkTitle))
                    {
                        Brush bgBrush = Brush_ProgramTitle;
                        Pen borderBrush = Pen_TitleBorder;
                        if (ladScan is not null && ladScan.E == Enum_ILadScanItem.NetworkTitle)
                            bgBrush = Brush_NetworkTitle;
                        if (stlScan is not null && stlScan.E == Enum_IStlScanItem.NetworkTitle)
                            bgBrush = Brush_NetworkTitle;
                        if (fbdScan is not null && fbdScan.E == Enum_IFbdScanItem.NetworkTitle)
                            bgBrush = Brush_NetworkTitle;

                        ctx.DrawRectangle(bgBrush, null,
                            new Rect(0, 0, Width, Height));
                        ctx.DrawLine(borderBrush,
                            new Point(0, 0), new Point(0, Height));
                        ctx.DrawLine(borderBrush,
                            new Point(Width, 0), new Point(Width, Height));

                        // Top and bottom edges close a multi-line title: the top on YI 0 and the
                        // bottom on YI equal to CommentLines.Count - 1. With three lines YI 0 gets
                        // the top edge and YI 2 the bottom; with no lines the bottom edge needs YI
                        // -1.
                        if (ladScan?.Net is not null)
                        {
                            if (ladScan.YI == 0)
                                ctx.DrawLine(borderBrush,
                                    new Point(0, 0), new Point(Width, 0));
                            if (ladScan.YI == ladScan.Net.CommentLines.Count - 1)
                                ctx.DrawLine(borderBrush,
                                    new Point(0, Height), new Point(Width, Height));

                        }
                        if (stlScan?.StlNet?.LadNet is not null)
                        {
                            if (stlScan.YI == 0)
                                ctx.DrawLine(borderBrush,
                                    new Point(0, 0), new Point(Width, 0));
                            if (stlScan.YI == stlScan.StlNet.LadNet.CommentLines.Count - 1)
                                ctx.DrawLine(borderBrush,
                                    new Point(0, Height), new Point(Width, Height));
                        }
                        if (fbdScan?.FbdNet?.LadNet is not null)
                        {
                            if (fbdScan.YI == 0)
                                ctx.DrawLine(borderBrush,
                                    new Point(0, 0), new Point(Width, 0));
                            if (fbdScan.YI == fbdScan.FbdNet.LadNet.CommentLines.Count - 1)
                                ctx.DrawLine(borderBrush,
                                    new Point(0, Height), new Point(Width, Height));
                        }
                    }
                }

                #endregion

                #region テキストの描画

                // testTexts and testTextp are the first and second texts (testTextc is used only
                // by table rows), each with its own alignment; point is where drawing starts,
                // while point2 only narrows the available width.
                string testTexts = null;
                string testTextp = null;
                string testTextc = null;
                TextAlignment testTextAlignment = TextAlignment.Center;
                TextAlignment testTextAlignment2 = TextAlignment.Center;
                bool isLockt = false;
                bool isLockp = false;
                FontUnit drawFont = null;
                Typeface drawTypeface = null;
                double drawFs = 12;
                Brush drawForeground = null;
                int drawMaxLine = 1;
                Point point = new Point(0, 0);
                Point point2 = new Point(0, 0);

                // A hit value whose Store.Parent is locked according to App.VS puts a lock icon
                // after the first or second text.
                if (ladHitTest is not null && ladHitTest.E == Enum_LadScanHitTest.Value)
                {
                    if (ladHitTest.Val?.Store?.Parent is not null && mySys.IsLock(ladHitTest.Val.Store.Parent))
                    {
                        isLockt = true;
                    }
                }
                if (ladHitTest2 is not null && ladHitTest2.E == Enum_LadScanHitTest.Value)
                {
                    if (ladHitTest2.Val?.Store?.Parent is not null && mySys.IsLock(ladHitTest2.Val.Store.Parent))
                    {
                        isLockp = true;
                    }
                }

                #endregion

                #region テキスト集め

                if (ladScan is not null)
                {
                    switch (ladScan.E)
                    {
                        // Program titles show the program comment left-aligned from
                        // Lad.TitleMargin, with 65535 as an effectively unlimited line count.
                        case Enum_ILadScanItem.ProgramTitle:
                            if (IsOut)
                            {
                                testTexts = lad?.Comment;
                                testTextAlignment = TextAlignment.Left;
                                drawMaxLine = 65535;
                                point = new Point(Draverio.Core.Programs.Ladders.Lad.TitleMargin, 1);
                            }
                            break;
                        case Enum_ILadScanItem.NetworkTitle:
                            if (IsOut)
                            {
                                // Network titles are split by comment line: item YI shows
                                // CommentLines[YI], an out-of-range YI shows an empty string, and
                                // a network without lines shows its whole Comment.
                                if (ladNet is not null && ladNet.CommentLines.Count > 0)
                                {
                                    if (ladScan.YI < 0) testTexts = string.Empty;
                                    else if (ladScan.YI >= ladNet.CommentLines.Count) testTexts = string.Empty;
                                    else testTexts = ladNet.CommentLines[ladScan.YI];
                                }
                                else
                                {
                                    testTexts = ladNet?.Comment;
                                }
                                testTextAlignment = TextAlignment.Left;
                                drawMaxLine = 65535;
                                point = new Point(Draverio.Core.Programs.Ladders.Lad.TitleMargin, 1);
                                // Unless network titles are shown in full (NetworkTitle), the title is cut to one line.
                                if ((App.MC.Pro.ShowMode & Enum_ShowMode.NetworkTitle) == 0)
                                    drawMaxLine = 1;
                            }
                            break;
                        // Unit text comes from the two hit tests. A left-aligned first text starts
                        // 4 pixels in; for a right-aligned second text, point2's 4 only shrinks
                        // the width, since both texts are drawn from point.
                        case Enum_ILadScanItem.Unit:
                            if (!IsOut)
                            {
                                if (ladHitTest is not null)
                                {
                                    testTexts = ladHitTest.Text;
                                    testTextAlignment = ladHitTest.TextAlign;
                                    point = new Point(testTextAlignment == TextAlignment.Left ? 4 : 0, 0);
                                }
                                if (ladHitTest2 is not null)
                                {
                                    testTextp = ladHitTest2.Text;
                                    testTextAlignment2 = ladHitTest2.TextAlign;
                                    point2 = new Point(testTextAlignment2 == TextAlignment.Right ? 4 : 0, 0);
                                }
                            }
                            break;
                        // Invalid networks are explained in priority order: the logic error text,
                        // then a message for the network's program type, then a generic message. A
                        // font is assigned only for outer items, so this text is drawn only when
                        // IsOut is true.
                        case Enum_ILadScanItem.InvalidNetwork:
                            testTextAlignment = TextAlignment.Left;
                            point = new Point(8, 1);
                            if (ladNet?.LogicError is not null)
                            {
                                testTexts = ladNet.LogicError.ToString();
                            }
                            else if (ladNet?.ProgType == Enum_ProgramType.Lad)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsLad;
                            }
                            else if (ladNet?.ProgType == Enum_ProgramType.STL)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsStl;
                            }
                            else if (ladNet?.ProgType == Enum_ProgramType.FBD)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsFbd;
                            }
                            else
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_InvalidNetwork;
                            }
                            break;
                    }
                }
                else if (stlScan is not null)
                {
                    switch (stlScan.E)
                    {
                        case Enum_IStlScanItem.ProgramTitle:
                            if (IsOut)
                            {
                                testTexts = stl?.Lad?.Comment;
                                testTextAlignment = TextAlignment.Left;
                                drawMaxLine = 65535;
                                point = new Point(Draverio.Core.Programs.Ladders.Lad.TitleMargin, 1);
                            }
                            break;
                        case Enum_IStlScanItem.NetworkTitle:
                            if (IsOut)
                            {
                                if (stlNet?.LadNet is not null && stlNet.LadNet.CommentLines.Count > 0)
                                {
                                    if (stlScan.YI < 0) testTexts = string.Empty;
                                    else if (stlScan.YI >= stlNet.LadNet.CommentLines.Count) testTexts = string.Empty;
                                    else testTexts = stlNet.LadNet.CommentLines[stlScan.YI];
                                }
                                else
                                {
                                    testTexts = stlNet?.LadNet?.Comment;
                                }
                                testTextAlignment = TextAlignment.Left;
                                drawMaxLine = 65535;
                                point = new Point(Draverio.Core.Programs.Ladders.Lad.TitleMargin, 1);
                                // The STL network title follows the same one-line rule as ladder
                                // network titles.
                                if ((App.MC.Pro.ShowMode & Enum_ShowMode.NetworkTitle) == 0)
                                    drawMaxLine = 1;
                            }
                            break;
                        case Enum_IStlScanItem.Unit:
                            if (!IsOut)
                            {
                                // STL units are left-aligned on one line. At X 0 a type other than
                                // NULL shows its name, with (P) for a rising-edge unit; otherwise
                                // VI of 0 or more shows GetText for that VI, and anything else
                                // leaves the item blank.
                                testTextAlignment = TextAlignment.Left;
                                drawMaxLine = 1;
                                if (stlUnit is null)
                                {
                                    // This break leaves the switch, not just the if, so a missing
                                    // unit leaves the item blank.
                                    break;
                                }
                                if (stlScan.X == 0 &&
                                    stlUnit.Type.E != Enum_IStlUnitType.NULL)
                                {
                                    testTexts = stlUnit.Type.Name;
                                    if (stlUnit.LadUnit?.IsRisingEdge == true)
                                    {
                                        testTexts += "(P)";
                                    }
                                }
                                else if (stlScan.VI >= 0)
                                {
                                    testTexts = stlScan.GetText(StlScan.VI);
                                }
                            }
                            break;
                        case Enum_IStlScanItem.InvalidNetwork:
                            testTextAlignment = TextAlignment.Left;
                            point = new Point(8, 1);
                            if (stlNet?.LadNet?.LogicError is not null)
                            {
                                testTexts = stlNet.LadNet.LogicError.ToString();
                            }
                            else if (stlNet?.LadNet?.ProgType == Enum_ProgramType.Lad)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsLad;
                            }
                            else if (stlNet?.LadNet?.ProgType == Enum_ProgramType.STL)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsStl;
                            }
                            else if (stlNet?.LadNet?.ProgType == Enum_ProgramType.FBD)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsFbd;
                            }
                            else
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_InvalidNetwork;
                            }
                            break;
                    }
                }
                else if (fbdScan is not null)
                {
                    switch (fbdScan.E)
                    {
                        case Enum_IFbdScanItem.ProgramTitle:
                            if (IsOut)
                            {
                                testTexts = fbd?.Lad?.Comment;
                                testTextAlignment = TextAlignment.Left;
                                testTextp = null;
                                drawMaxLine = 65535;
                                point = new Point(Draverio.Core.Programs.Ladders.Lad.TitleMargin, 1);
                            }
                            break;
                        case Enum_IFbdScanItem.NetworkTitle:
                            if (IsOut)
                            {
                                if (fbdNet?.LadNet is not null && fbdNet.LadNet.CommentLines.Count > 0)
                                {
                                    if (fbdScan.YI < 0) testTexts = string.Empty;
                                    else if (fbdScan.YI >= fbdNet.LadNet.CommentLines.Count) testTexts = string.Empty;
                                    else testTexts = fbdNet.LadNet.CommentLines[fbdScan.YI];
                                }
                                else
                                {
                                    testTexts = fbdNet?.LadNet?.Comment;
                                }
                                testTextAlignment = TextAlignment.Left;
                                testTextp = null;
                                drawMaxLine = 65535;
                                point = new Point(Draverio.Core.Programs.Ladders.Lad.TitleMargin, 1);
                                if ((App.MC.Pro.ShowMode & Enum_ShowMode.NetworkTitle) == 0)
                                    drawMaxLine = 1;
                            }
                            break;
                        case Enum_IFbdScanItem.Unit:
                            if (!IsOut)
                            {
                                // FBD units first try a centred text; only when it is empty are
                                // the left and right texts used, with left and right alignment
                                // inside the same width.
                                drawMaxLine = 1;
                                point = new Point(8, 1);
                                point2 = new Point(8, 1);
                                testTexts = fbdScan.GetTextAlignCenter();
                                testTextAlignment = TextAlignment.Center;
                                testTextp = null;
                                if (!string.IsNullOrEmpty(testTexts))
                                {
                                    break;
                                }
                                testTexts = fbdScan.GetTextAlignLeft();
                                testTextAlignment = TextAlignment.Left;
                                testTextp = fbdScan.GetTextAlignRight();
                                testTextAlignment2 = TextAlignment.Right;
                            }
                            break;
                        case Enum_IFbdScanItem.InvalidNetwork:
                            testTextAlignment = TextAlignment.Left;
                            point = new Point(8, 1);
                            if (fbdNet?.LadNet?.LogicError is not null)
                            {
                                testTexts = fbdNet.LadNet.LogicError.ToString();
                            }
                            else if (fbdNet?.LadNet?.ProgType == Enum_ProgramType.Lad)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsLad;
                            }
                            else if (fbdNet?.LadNet?.ProgType == Enum_ProgramType.STL)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsStl;
                            }
                            else if (fbdNet?.LadNet?.ProgType == Enum_ProgramType.FBD)
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_ProgramTypeIsFbd;
                            }
                            else
                            {
                                testTexts = Draverio.Common.Properties.Resources.Message_InvalidNetwork;
                            }
                            break;
                    }
                }

                #endregion

                #region フォント集め

                // Ladder unit fonts in priority order: Disable for unused networks, Error when
                // either hit value has an error, Selected under multi-selection, Disable in
                // StopTest for a local value not yet determined, else Normal. Example: a
                // multi-selected cell whose value has an error uses the Error font.
                if (ladScan is not null)
                {
                    switch (ladScan.E)
                    {
                        case Enum_ILadScanItem.ProgramTitle:
                        case Enum_ILadScanItem.NetworkTitle:
                            if (IsOut)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadTitle, Enum_FontStatus.Normal];
                            }
                            break;
                        case Enum_ILadScanItem.Unit:
                            if (ladNet is not null && !ladNet.IsUsed)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Disable];
                                break;
                            }
                            if (ladHitTest is not null && ladHitTest.E == Enum_LadScanHitTest.Value)
                            {
                                if (ladHitTest.Val?.Error is not null)
                                {
                                    drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Error];
                                    break;
                                }
                            }
                            if (ladHitTest2 is not null && ladHitTest2.E == Enum_LadScanHitTest.Value)
                            {
                                if (ladHitTest2.Val?.Error is not null)
                                {
                                    drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Error];
                                    break;
                                }
                            }
                            if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                                testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Selected];
                            }
                            else if (lad?.Status == Enum_LadStatus.StopTest &&
                                ladHitTest?.E == Enum_LadScanHitTest.Value &&
                                ladHitTest.Val?.Parent is ILadLocalVal localVal &&
                                    localVal.IsValueDetermined == false)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Disable];
                                break;
                            }
                            else if (lad?.Status == Enum_LadStatus.StopTest &&
                                ladHitTest2?.E == Enum_LadScanHitTest.Value &&
                                ladHitTest2.Val?.Parent is ILadLocalVal localVal2 &&
                                    localVal2.IsValueDetermined == false)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Disable];
                                break;
                            }
                            else
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                            }
                            break;
                        // For ladder comment items this font only decides whether the comment
                        // layer below runs; no text is collected for them, and the comments are
                        // formatted by App.LV.ActivedItem.
                        case Enum_ILadScanItem.Comment:
                            if (!IsOut)
                                drawFont = App.FS[Enum_FontUsage.LadComment, Enum_FontStatus.Normal];
                            break;
                        // Table items get the table font here, but no text is collected for them;
                        // the table layer draws its own text with a separate font lookup.
                        case Enum_ILadScanItem.Table:
                            drawFont = App.FS[Enum_FontUsage.ElementTable, Enum_FontStatus.Normal];
                            break;
                        case Enum_ILadScanItem.InvalidNetwork:
                            if (IsOut)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Error];
                            }
                            break;
                    }
                    // The font supplies typeface, size and brush; items whose E is Unit or
                    // InvalidNetwork then multiply the size by _g_Scale, while title and table
                    // sizes stay as configured, like TitleHeight and TableHeight.
                    if (drawFont is not null)
                    {
                        drawTypeface = drawFont.Typeface;
                        drawFs = drawFont.FontSize;
                        drawForeground = drawFont.Foreground;

                        switch (ladScan.E)
                        {
                            case Enum_ILadScanItem.Unit:
                                drawFs *= _g_Scale;
                                // On YI 1, character-shaped units carrying the On flag switch the
                                // text to Brush_Value_On_Fg, and rectangular outputs get text 6
                                // larger and lifted 3 pixels.
                                if (ladScan.YI == 1)
                                {
                                    switch (ladUnit?.Type?.Shape?.E)
                                    {
                                        case Enum_ILadUnitShape.InputChar:
                                        case Enum_ILadUnitShape.OutputChar:
                                            if ((imageProp & Enum_LadViewFrameworkImage.On) != 0)
                                            {
                                                drawForeground = Brush_Value_On_Fg;
                                            }
                                            break;
                                        case Enum_ILadUnitShape.OutputRect:
                                            drawFs += 6;
                                            point.Y -= 3;
                                            break;
                                    }
                                }
                                // A new Typeface is built on each render from the same family,
                                // style and stretch: Heavy when the first hit test lands on the
                                // unit name, Normal otherwise.
                                if (ladHitTest?.E == Enum_LadScanHitTest.UnitName)
                                {
                                    drawTypeface = new Typeface(
                                        drawTypeface.FontFamily,
                                        drawTypeface.Style,
                                        FontWeights.Heavy,
                                        drawTypeface.Stretch);
                                    break;
                                }
                                drawTypeface = new Typeface(
                                    drawTypeface.FontFamily,
                                    drawTypeface.Style,
                                    FontWeights.Normal,
                                    drawTypeface.Stretch);
                                break;
                            case Enum_ILadScanItem.InvalidNetwork:
                                drawFs *= _g_Scale;
                                break;
                        }
                    }
                }
                if (stlScan is not null)
                {
                    switch (stlScan.E)
                    {
                        case Enum_IStlScanItem.ProgramTitle:
                        case Enum_IStlScanItem.NetworkTitle:
                            if (IsOut)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadTitle, Enum_FontStatus.Normal];
                            }
                            break;
                        case Enum_IStlScanItem.Unit:
                            if (stlNet?.LadNet is not null && !stlNet.LadNet.IsUsed)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Disable];
                                break;
                            }
                            // STL errors come from the unit's value at VI, so only a value with an
                            // error switches the item to the Error font.
                            if (stlUnit is not null && stlUnit[stlScan.VI]?.Error is not null)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Error];
                                break;
                            }
                            if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                                testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Selected];
                            }
                            else
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                            }
                            break;
                        case Enum_IStlScanItem.Comment:
                            if (!IsOut)
                                drawFont = App.FS[Enum_FontUsage.LadComment, Enum_FontStatus.Normal];
                            break;
                        case Enum_IStlScanItem.Table:
                            drawFont = App.FS[Enum_FontUsage.ElementTable, Enum_FontStatus.Normal];
                            break;
                        case Enum_IStlScanItem.InvalidNetwork:
                            if (IsOut)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Error];
                            }
                            break;
                    }
                    if (drawFont is not null)
                    {
                        drawTypeface = drawFont.Typeface;
                        drawFs = drawFont.FontSize;
                        drawForeground = drawFont.Foreground;

                        switch (stlScan.E)
                        {
                            case Enum_IStlScanItem.Unit:
                                drawFs *= _g_Scale;
                                // STL items at X 0 are drawn Heavy and all others Normal.
                                if (stlScan.X == 0)
                                {
                                    drawTypeface = new Typeface(
                                        drawTypeface.FontFamily,
                                        drawTypeface.Style,
                                        FontWeights.Heavy,
                                        drawTypeface.Stretch);
                                    break;
                                }
                                drawTypeface = new Typeface(
                                    drawTypeface.FontFamily,
                                    drawTypeface.Style,
                                    FontWeights.Normal,
                                    drawTypeface.Stretch);
                                break;
                            case Enum_IStlScanItem.InvalidNetwork:
                                drawFs *= _g_Scale;
                                break;
                        }
                    }
                }
                if (fbdScan is not null)
                {
                    switch (fbdScan.E)
                    {
                        case Enum_IFbdScanItem.ProgramTitle:
                        case Enum_IFbdScanItem.NetworkTitle:
                            if (IsOut)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadTitle, Enum_FontStatus.Normal];
                            }
                            break;
                        case Enum_IFbdScanItem.Unit:
                            if (fbdNet?.LadNet is not null && !fbdNet.LadNet.IsUsed)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Disable];
                                break;
                            }
                            if (fbdScan?.GetError() is not null)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Error];
                                break;
                            }
                            if (testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                                testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Selected];
                            }
                            else
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                            }
                            break;
                        case Enum_IFbdScanItem.Comment:
                            if (!IsOut)
                                drawFont = App.FS[Enum_FontUsage.LadComment, Enum_FontStatus.Normal];
                            break;
                        case Enum_IFbdScanItem.Table:
                            drawFont = App.FS[Enum_FontUsage.ElementTable, Enum_FontStatus.Normal];
                            break;
                        case Enum_IFbdScanItem.InvalidNetwork:
                            if (IsOut)
                            {
                                drawFont = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Error];
                            }
                            break;
                    }
                    if (drawFont is not null)
                    {
                        drawTypeface = drawFont.Typeface;
                        drawFs = drawFont.FontSize;
                        drawForeground = drawFont.Foreground;

                        // FBD unit and invalid-network text is scaled like the ladder's; FBD never
                        // changes the font weight.
                        switch (fbdScan.E)
                        {
                            case Enum_IFbdScanItem.Unit:
                            case Enum_IFbdScanItem.InvalidNetwork:
                                drawFs *= _g_Scale;
                                break;
                        }
                    }
                }

                #endregion

                #region テキストの構築

                FormattedText testFormattedText = null;
                FormattedText testFormattedText2 = null;
                // Available text width is Width minus both start offsets, never below 0. Example:
                // Width 100, point.X 4 and point2.X 0 give 96.
                double maxFtWidth = Math.Max(0, Width - point.X - point2.X);

                if (drawFont is not null && !string.IsNullOrEmpty(testTexts))
                {
                    // Ladder values that do not fit are shortened with GetZipText at levels 0, 1
                    // and 2 in turn, stopping once the text fits, after three tries, or when a
                    // level returns nothing.
                    int zipCnt = 0;
                    testFormattedText = WPFExtends.GetFormattedText(
                        testTexts, drawTypeface, drawFs, drawForeground);
                    testFormattedText.TextAlignment = testTextAlignment;
                    testFormattedText.MaxLineCount = drawMaxLine;

                    if (!IsOut && ladScan is not null && testFormattedText.Width > maxFtWidth &&
                        ladHitTest is not null && ladHitTest.E == Enum_LadScanHitTest.Value)
                    {
                        while (testFormattedText.Width > maxFtWidth && zipCnt < 3)
                        {
                            // Text on YI 1 of a non-rectangular unit, and on YI 0 at the first X
                            // of a rectangle, is never shortened.
                            if (ladScan.YI == 1 && ladUnit?.Type?.Shape?.E != Enum_ILadUnitShape.OutputRect)
                                break;
                            if (ladUnit?.Type?.Shape?.E == Enum_ILadUnitShape.OutputRect &&
                                ladScan.X == ladUnit.X && ladScan.YI == 0)
                                break;
                            testTexts = ladScan.GetZipText(ladHitTest.Val, zipCnt++);
                            if (string.IsNullOrEmpty(testTexts))
                                break;
                            testFormattedText = WPFExtends.GetFormattedText(
                                testTexts, drawTypeface, drawFs, drawForeground);
                            testFormattedText.TextAlignment = testTextAlignment;
                            testFormattedText.MaxLineCount = drawMaxLine;
                        }
                    }
                    // STL shortening passes VI to GetZipText and never shortens X 0.
                    if (!IsOut && stlScan is not null && testFormattedText.Width > maxFtWidth)
                    {
                        while (testFormattedText.Width > maxFtWidth && zipCnt < 3)
                        {
                            if (stlScan.X == 0)
                                break;
                            testTexts = stlScan.GetZipText(stlScan.VI, zipCnt++);
                            if (string.IsNullOrEmpty(testTexts))
                                break;
                            testFormattedText = WPFExtends.GetFormattedText(
                                testTexts, drawTypeface, drawFs, drawForeground);
                            testFormattedText.TextAlignment = testTextAlignment;
                            testFormattedText.MaxLineCount = drawMaxLine;
                        }
                    }
                    // Whether shortened or not, MaxTextWidth makes WPF wrap the text at the
                    // available width, and lines beyond MaxLineCount are not shown.
                    testFormattedText.MaxTextWidth = maxFtWidth;
                }
                // The second text is built and shortened the same way, with its own counter and
                // the second hit test's value.
                if (drawFont is not null && !string.IsNullOrEmpty(testTextp))
                {
                    int zipCnt2 = 0;
                    testFormattedText2 = WPFExtends.GetFormattedText(
                        testTextp, drawTypeface, drawFs, drawForeground);
                    testFormattedText2.TextAlignment = testTextAlignment2;
                    testFormattedText2.MaxLineCount = drawMaxLine;

                    if (!IsOut && ladScan is not null && testFormattedText2.Width > maxFtWidth &&
                        ladHitTest2 is not null && ladHitTest2.E == Enum_LadScanHitTest.Value)
                    {
                        while (testFormattedText2.Width > maxFtWidth && zipCnt2 < 3)
                        {
                            if (ladScan.YI == 1 && ladUnit?.Type?.Shape?.E != Enum_ILadUnitShape.OutputRect)
                                break;
                            if (ladUnit?.Type?.Shape?.E == Enum_ILadUnitShape.OutputRect &&
                                ladScan.X == ladUnit.X && ladScan.YI == 0)
                                break;
                            testTextp = ladScan.GetZipText(ladHitTest2.Val, zipCnt2++);
                            if (string.IsNullOrEmpty(testTextp))
                                break;
                            testFormattedText2 = WPFExtends.GetFormattedText(
                                testTextp, drawTypeface, drawFs, drawForeground);
                            testFormattedText2.TextAlignment = testTextAlignment2;
                            testFormattedText2.MaxLineCount = drawMaxLine;
                        }
                    }
                    testFormattedText2.MaxTextWidth = maxFtWidth;
                }

                #endregion

                #region テキストの描画

                // Two texts that fit within maxFtWidth - 4 are both drawn from point, kept apart
                // by their alignments. Otherwise a text under half the width minus 2 keeps its
                // width and the other gets the rest minus 4; if both are wider, each is capped at
                // half minus 2. Example: maxFtWidth 96, widths 30 and 80 sum past 92, so the
                // second is capped at 62.
                if (testFormattedText is not null && testFormattedText2 is not null)
                {
                    if (testFormattedText.Width + testFormattedText2.Width > maxFtWidth - 4)
                    {
                        if (testFormattedText.Width < maxFtWidth / 2 - 2)
                        {
                            testFormattedText2.MaxTextWidth = maxFtWidth - testFormattedText.Width - 4;
                            // A right-aligned text starts at point.X plus the other text's width,
                            // a left-aligned one at point.X.
                            ctx.DrawText(testFormattedText, new Point(
                                testTextAlignment == TextAlignment.Right ? point.X + testFormattedText2.Width : point.X,
                                point.Y));
                            ctx.DrawText(testFormattedText2, new Point(
                                testTextAlignment2 == TextAlignment.Right ? point.X + testFormattedText.Width : point.X,
                                point.Y));
                        }
                        else if (testFormattedText2.Width < maxFtWidth / 2 - 2)
                        {
                            testFormattedText.MaxTextWidth = maxFtWidth - testFormattedText2.Width - 4;
                            ctx.DrawText(testFormattedText, new Point(
                                testTextAlignment == TextAlignment.Right ? point.X + testFormattedText2.Width : point.X,
                                point.Y));
                            ctx.DrawText(testFormattedText2, new Point(
                                testTextAlignment2 == TextAlignment.Right ? point.X + testFormattedText.Width : point.X,
                                point.Y));
                        }
                        else
                        {
                            // In the halved case a right-aligned text starts at the middle,
                            // point.X + maxFtWidth / 2.
                            testFormattedText.MaxTextWidth = maxFtWidth / 2 - 2;
                            testFormattedText2.MaxTextWidth = maxFtWidth / 2 - 2;
                            ctx.DrawText(testFormattedText, new Point(
                                testTextAlignment == TextAlignment.Right ? point.X + maxFtWidth / 2 : point.X,
                                point.Y));
                            ctx.DrawText(testFormattedText2, new Point(
                                testTextAlignment2 == TextAlignment.Right ? point.X + maxFtWidth / 2 : point.X,
                                point.Y));
                        }
                    }
                    else
                    {
                        ctx.DrawText(testFormattedText, point);
                        ctx.DrawText(testFormattedText2, point);
                    }
                }
                else if (testFormattedText is not null)
                {
                    ctx.DrawText(testFormattedText, point);
                }
                else if (testFormattedText2 is not null)
                {
                    ctx.DrawText(testFormattedText2, point);
                }

                // Lock icons are drawn at 75% of the image size: after the text when left-aligned,
                // after the centred text when centred, and just before the text when
                // right-aligned. Example: a 16 by 16 icon becomes 12 by 12.
                if (testFormattedText is not null && isLockt)
                {
                    double width = Icon_Lock.Width * 0.75;
                    double height = Icon_Lock.Height * 0.75;
                    switch (testFormattedText.TextAlignment)
                    {
                        case TextAlignment.Left:
                            ctx.DrawImage(Icon_Lock, new Rect(point.X + testFormattedText.Width, point.Y, width, height));
                            break;
                        case TextAlignment.Center:
                            ctx.DrawImage(Icon_Lock,
                                new Rect(
                                    point.X +
                                    (testFormattedText.MaxTextWidth - testFormattedText.Width) / 2
                                    + testFormattedText.Width, point.Y, width, height));
                            break;
                        case TextAlignment.Right:
                            ctx.DrawImage(Icon_Lock,
                                new Rect(
                                    point.X +
                                    testFormattedText.MaxTextWidth - testFormattedText.Width - width, point.Y, width, height));
                            break;
                    }
                }

                if (testFormattedText2 is not null && isLockp)
                {
                    double width = Icon_Lock.Width * 0.75;
                    double height = Icon_Lock.Height * 0.75;
                    switch (testFormattedText2.TextAlignment)
                    {
                        case TextAlignment.Left:
                            ctx.DrawImage(Icon_Lock, new Rect(point.X + testFormattedText2.Width, point.Y, width, height));
                            break;
                        case TextAlignment.Center:
                            ctx.DrawImage(Icon_Lock,
                                new Rect(
                                    point.X +
                                    (testFormattedText2.MaxTextWidth - testFormattedText2.Width) / 2
                                    + testFormattedText2.Width, point.Y, width, height));
                            break;
                        case TextAlignment.Right:
                            ctx.DrawImage(Icon_Lock,
                                new Rect(
                                    point.X +
                                    testFormattedText2.MaxTextWidth - testFormattedText2.Width - width, point.Y, width, height));
                            break;
                    }
                }

                #endregion

                #region 補色

                // Inner ladder comment items list the comments of a unit's commentable values,
                // stacked from the top. They are drawn only when the item's Y is the unit's last
                // (Y + Height - 1) and a comment font was chosen.
                if (!IsOut && ladScan is not null && ladScan.E == Enum_ILadScanItem.Comment)
                {
                    ILadUnit lu = ladUnit;
                    // With App.MC.S7Pro set, comments belong to a rectangular output next to the
                    // item: the item's own rectangle is dropped, then a rectangle to the left and
                    // then one to the right is taken, the right one winning when both exist.
                    if (App.MC.S7Pro is not null)
                    {
                        ILadUnit ladUnitL = ladNet?.GetU(ladScan.X - 1, ladScan.Y);
                        ILadUnit ladUnitR = ladNet?.GetU(ladScan.X + 1, ladScan.Y);
                        if (lu != null && lu.Type?.Shape.E == Enum_ILadUnitShape.OutputRect)
                            lu = null;
                        if (ladUnitL != null && ladUnitL.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                            lu = ladUnitL;
                        if (ladUnitR != null && ladUnitR.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                            lu = ladUnitR;
                    }
                    if (drawFont is not null && lu is not null && lu.Y + lu.Height - 1 == ladScan.Y)
                    {
                        LadCommentHit ladCommentHit = ladView?.MouseData as LadCommentHit;
                        Brush mouseOverBrush = testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                            testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot ?
                            Brush_MouseOver_Value_Multi : Brush_MouseOver_Value;
                        double startY = 0;
                        // The hover highlight spans the unit's width, Width times lu.Width, e.g.
                        // 100 × 2 = 200 for a unit two cells wide.
                        double cellWidth = Width * lu.Width;
                        foreach (ILadVal val in lu.CommentableChildren)
                        {
                            // Comment text is formatted by App.LV.ActivedItem, in its
                            // multi-selected form while the item is multi-selected.
                            FormattedText ft = testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                                testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot ? 
                                App.LV.ActivedItem?.GetCommentMultiSelected(val) : App.LV.ActivedItem?.GetComment(val);
                            if (App.MC.S7Pro is not null && lu.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                            {
                                // Input pins' comments (En, In, InPtr) appear in the column left of the
                                // box, output pins' (Eno, Out, InOut) in the column right of it.
                                // Other value types are not listed for rectangles.
                                switch (val.Type.E)
                                {
                                    case Enum_ILadValType.En:
                                    case Enum_ILadValType.In:
                                    case Enum_ILadValType.InPtr:
                                        if (ladScan.X != lu.X - 1)
                                            continue;
                                        if (ladView is not null &&
                                            ladView.MouseStatus == Enum_LadViewMouseStatus.PrepareEditComment &&
                                            ladCommentHit is not null &&
                                            ladCommentHit.Val == val)
                                        {
                                            // The highlight appears while the view is preparing a
                                            // comment edit and its comment hit refers to this
                                            // value.
                                            ctx.DrawRectangle(mouseOverBrush, null, new Rect(0, startY, cellWidth, ft.Height));
                                        }
                                        ctx.DrawText(ft, new Point(0, startY));
                                        startY += ft.Height;
                                        break;
                                    case Enum_ILadValType.Eno:
                                    case Enum_ILadValType.Out:
                                    case Enum_ILadValType.InOut:
                                        if (ladScan.X != lu.X + lu.Width)
                                            continue;
                                        if (ladView is not null &&
                                            ladView.MouseStatus == Enum_LadViewMouseStatus.PrepareEditComment &&
                                            ladCommentHit is not null &&
                                            ladCommentHit.Val == val)
                                        {
                                            ctx.DrawRectangle(mouseOverBrush, null, new Rect(0, startY, cellWidth, ft.Height));
                                        }
                                        ctx.DrawText(ft, new Point(0, startY));
                                        startY += ft.Height;
                                        break;
                                }
                                continue;
                            }
                            // Outside rectangles every value's comment is drawn only at the unit's
                            // own X.
                            if (ladScan.X == lu.X)
                            {
                                if (ladView is not null &&
                                    ladView.MouseStatus == Enum_LadViewMouseStatus.PrepareEditComment &&
                                    ladCommentHit is not null &&
                                    ladCommentHit.Val == val)
                                {
                                    ctx.DrawRectangle(mouseOverBrush, null, new Rect(0, startY, cellWidth, ft.Height));
                                }
                                ctx.DrawText(ft, new Point(0, startY));
                                startY += ft.Height;
                            }
                        }
                    }
                }
                if (!IsOut && stlScan is not null && stlScan.E == Enum_IStlScanItem.Comment && stlUnit is not null)
                {
                    // STL comment items show the comment of the unit's value at X - 1, one value
                    // per item.
                    ILadVal v = stlUnit[stlScan.X - 1];
                    if (v is not null)
                    {
                        StlCommentHit stlCommentHit = ladView?.MouseData as StlCommentHit;
                        Brush mouseOverBrush = testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                            testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot ?
                            Brush_MouseOver_Value_Multi : Brush_MouseOver_Value;
                        FormattedText ft = testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                            testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot ?
                            App.LV.ActivedItem?.GetCommentMultiSelected(v) : App.LV.ActivedItem?.GetComment(v);
                        if (ladView is not null &&
                            ladView.MouseStatus == Enum_LadViewMouseStatus.PrepareEditComment &&
                            stlCommentHit is not null &&
                            stlCommentHit.Val == v)
                        {
                            ctx.DrawRectangle(mouseOverBrush, null, new Rect(0, 0, Width, ft.Height));
                        }
                        ctx.DrawText(ft, new Point(0, 0));
                    }
                }
                if (!IsOut && fbdScan is not null && fbdScan.E == Enum_IFbdScanItem.Comment)
                {
                    // FBD comment items use the value from GetVal, falling back to GetVal2 at the
                    // same position.
                    IFbdVal val = fbdNet?.GetVal(fbdScan.X, fbdScan.Y) ?? fbdNet?.GetVal2(fbdScan.X, fbdScan.Y);
                    if (val is not null)
                    {
                        FbdCommentHit fbdCommentHit = ladView?.MouseData as FbdCommentHit;
                        Brush mouseOverBrush = testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                            testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot ?
                            Brush_MouseOver_Value_Multi : Brush_MouseOver_Value;
                        FormattedText ft = testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelected ||
                            testSelectedStatus == Enum_LadViewItemSelectStatus.MultipleSelectedAndPlot ?
                            App.LV.ActivedItem?.GetCommentMultiSelected(val.LadVal) : App.LV.ActivedItem?.GetComment(val.LadVal);
                        if (ladView is not null &&
                            ladView.MouseStatus == Enum_LadViewMouseStatus.PrepareEditComment &&
                            fbdCommentHit is not null &&
                            fbdCommentHit.Val == val)
                        {
                            ctx.DrawRectangle(mouseOverBrush, null, new Rect(0, 0, Width, ft.Height));
                        }
                        ctx.DrawText(ft, new Point(0, 0));
                    }
                }

                #endregion

                #region 表の描画

                // Element-table rows have three cells, label, address and comment, placed from
                // TableMargin with TableWidths. Example: margin 8 and widths 100, 100, 400 give
                // label 8–108, address 108–208, comment 208–608, each TableHeight high.
                if (IsOut)
                {
                    bool isTable = false;
                    bool isInvalid = false;
                    bool isSelected0 = (TableSelectedStatus & Enum_LadViewItemTableSelectStatus.Selected0) != 0;
                    bool isSelected1 = (TableSelectedStatus & Enum_LadViewItemTableSelectStatus.Selected1) != 0;
                    bool isSelected2 = (TableSelectedStatus & Enum_LadViewItemTableSelectStatus.Selected2) != 0;
                    bool isSelectedMulti = (TableSelectedStatus & Enum_LadViewItemTableSelectStatus.MultiSelected) != 0;
                    FontUnit font = App.FS[Enum_FontUsage.ElementTable, Enum_FontStatus.Normal];
                    Rect labelRect = new Rect(TableMargin, 0, TableWidths[0], TableHeight);
                    Rect addrRect = new Rect(labelRect.Right, 0, TableWidths[1], TableHeight);
                    Rect commentRect = new Rect(addrRect.Right, 0, TableWidths[2], TableHeight);
                    Brush bgBrushLabel = MDataGridView.Background_Default;
                    Brush bgBrushAddress = MDataGridView.Background_Default;
                    Brush bgBrushComment = MDataGridView.Background_Default;
                    Brush fgBrushLabel = font.Foreground;
                    Brush fgBrushAddress = font.Foreground;
                    Brush fgBrushComment = font.Foreground;
                    Brush borderBrushLabel = MDataGridView.BorderBrush_Default;
                    Brush borderBrushAddress = MDataGridView.BorderBrush_Default;
                    Brush borderBrushComment = MDataGridView.BorderBrush_Default;
                    IValNetKey tableEntry = null;

                    // Configured table colours replace the defaults for all three cells, falling
                    // back to the MDataGridView defaults when an entry is missing.
                    bgBrushComment =
                    bgBrushAddress =
                    bgBrushLabel = App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Background]?.Brush ??
                        MDataGridView.Background_Default;
                    borderBrushComment =
                    borderBrushAddress =
                    borderBrushLabel = App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Border]?.Brush ??
                        MDataGridView.BorderBrush_Default;

                    // A table item with Y below 0 becomes the header row when it has no entry;
                    // every other table item shows the entry GetTable returns for its Y.
                    if (ladScan is not null && ladScan.E == Enum_ILadScanItem.Table)
                    {
                        isTable = true;
                        isInvalid = ladScan.Y < 0;
                        tableEntry = ladNet.GetTable(ladScan.Y);
                    }
                    if (stlScan is not null && stlScan.E == Enum_IStlScanItem.Table)
                    {
                        isTable = true;
                        isInvalid = stlScan.Y < 0;
                        tableEntry = stlNet.LadNet.GetTable(stlScan.Y);
                    }
                    if (fbdScan is not null && fbdScan.E == Enum_IFbdScanItem.Table)
                    {
                        isTable = true;
                        isInvalid = fbdScan.Y < 0;
                        tableEntry = fbdNet.LadNet.GetTable(fbdScan.Y);
                    }
                    if (isTable)
                    {
                        if (tableEntry is not null)
                        {
                            testTexts = tableEntry.Label;
                            testTextp = tableEntry.Address;
                            testTextc = tableEntry.Comment;
                            // Under multi-selection each selected cell is filled with the
                            // MListGridView multi colours; otherwise selection is shown later as
                            // an inner outline.
                            if (isSelectedMulti)
                            {
                                if (isSelected0)
                                {
                                    bgBrushLabel = MListGridView.Background_Multiply;
                                    fgBrushLabel = MListGridView.Foreground_Multiply;
                                    borderBrushLabel = MListGridView.BorderBrush_Multiply;
                                }
                                if (isSelected1)
                                {
                                    bgBrushAddress = MListGridView.Background_Multiply;
                                    fgBrushAddress = MListGridView.Foreground_Multiply;
                                    borderBrushAddress = MListGridView.BorderBrush_Multiply;
                                }
                                if (isSelected2)
                                {
                                    bgBrushComment = MListGridView.Background_Multiply;
                                    fgBrushComment = MListGridView.Foreground_Multiply;
                                    borderBrushComment = MListGridView.BorderBrush_Multiply;
                                }
                            }
                        }
                        else if (isInvalid)
                        {
                            // The header row shows fixed captions, is moved down by TableMargin,
                            // and uses a vertical gradient between the two ruler colours when both
                            // are solid brushes, else the MDataGridViewX0 default.
                            testTexts = Draverio.Common.Properties.Resources.LadViewItem_Label;
                            testTextp = Draverio.Common.Properties.Resources.LadViewItem_Address;
                            testTextc = Draverio.Common.Properties.Resources.LadViewItem_Comment;
                            labelRect.Y += TableMargin;
                            addrRect.Y += TableMargin;
                            commentRect.Y += TableMargin;
                            bgBrushComment =
                            bgBrushAddress =
                            bgBrushLabel = MDataGridViewX0.Background_Default;
                            List<SolidColorBrush> grads = new List<SolidColorBrush>();
                            grads.Add(App.RS[Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush);
                            grads.Add(App.RS[Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush);
                            if (grads[0] is not null && grads[1] is not null)
                            {
                                LinearGradientBrush grad = new LinearGradientBrush(
                                    new GradientStopCollection() {
                                        new GradientStop(grads[0].Color, 0),
                                        new GradientStop(grads[1].Color, 1)
                                    });
                                grad.StartPoint = new Point(0, 0);
                                grad.EndPoint = new Point(0, 1);
                                bgBrushComment =
                                bgBrushAddress =
                                bgBrushLabel = grad;
                            }
                        }
                        // Clipping to the item's Width and Height cuts off any cell that reaches
                        // past the item; Pop below removes the clip.
                        ctx.PushClip(new RectangleGeometry(new Rect(0, 0, Width, Height)));
                        if (isInvalid)
                        {
                            // Cells are drawn comment, address, label; the address and comment
                            // rectangles reach 2 pixels left so neighbouring borders overlap, and
                            // the label is drawn last. Data rows also reach 2 pixels up to share a
                            // border with the row above.
                            ctx.DrawRectangle(bgBrushComment, new Pen(borderBrushComment, 1),
                                new Rect(commentRect.X - 2, commentRect.Y, commentRect.Width + 2, commentRect.Height));
                            ctx.DrawRectangle(bgBrushAddress, new Pen(borderBrushAddress, 1),
                                new Rect(addrRect.X - 2, addrRect.Y, addrRect.Width + 2, addrRect.Height));
                            ctx.DrawRectangle(bgBrushLabel, new Pen(borderBrushLabel, 1), labelRect);
                        }
                        else
                        {
                            ctx.DrawRectangle(bgBrushComment, new Pen(borderBrushComment, 1),
                                new Rect(commentRect.X - 2, commentRect.Y - 2, commentRect.Width + 2, commentRect.Height + 2));
                            ctx.DrawRectangle(bgBrushAddress, new Pen(borderBrushAddress, 1),
                                new Rect(addrRect.X - 2, addrRect.Y - 2, addrRect.Width + 2, addrRect.Height + 2));
                            ctx.DrawRectangle(bgBrushLabel, new Pen(borderBrushLabel, 1),
                                new Rect(labelRect.X, addrRect.Y - 2, labelRect.Width, labelRect.Height + 2));
                        }
                        // Outside multi-selection, each selected cell gets a 1-pixel outline inset
                        // by one pixel.
                        if (!isSelectedMulti)
                        {
                            Pen selectedPen = new Pen(MListGridView.BorderBrush_Selected, 1);
                            if (isSelected0)
                                ctx.DrawRectangle(null, selectedPen,
                                    new Rect(labelRect.X + 1, labelRect.Y + 1,
                                    labelRect.Width - 2, labelRect.Height - 2));
                            if (isSelected1)
                                ctx.DrawRectangle(null, selectedPen,
                                    new Rect(addrRect.X + 1, addrRect.Y + 1,
                                    addrRect.Width - 2, addrRect.Height - 2));
                            if (isSelected2)
                                ctx.DrawRectangle(null, selectedPen,
                                    new Rect(commentRect.X + 1, commentRect.Y + 1,
                                    commentRect.Width - 2, commentRect.Height - 2));
                        }
                        // Each cell shows one line of text inset by one pixel and limited to its
                        // width minus 2.
                        if (!string.IsNullOrEmpty(testTexts))
                        {
                            FormattedText ft = WPFExtends.GetFormattedText(
                                testTexts, font.Typeface, font.FontSize, fgBrushLabel);
                            ft.MaxTextWidth = labelRect.Width - 2;
                            ft.MaxLineCount = 1;
                            ctx.DrawText(ft, new Point(labelRect.X + 1, labelRect.Y + 1));
                        }
                        if (!string.IsNullOrEmpty(testTextp))
                        {
                            FormattedText ft = WPFExtends.GetFormattedText(
                                testTextp, font.Typeface, font.FontSize, fgBrushAddress);
                            ft.MaxTextWidth = addrRect.Width - 2;
                            ft.MaxLineCount = 1;
                            ctx.DrawText(ft, new Point(addrRect.X + 1, addrRect.Y + 1));
                        }
                        if (!string.IsNullOrEmpty(testTextc))
                        {
                            FormattedText ft = WPFExtends.GetFormattedText(
                                testTextc, font.Typeface, font.FontSize, fgBrushComment);
                            ft.MaxTextWidth = commentRect.Width - 2;
                            ft.MaxLineCount = 1;
                            ctx.DrawText(ft, new Point(commentRect.X + 1, commentRect.Y + 1));
                        }
                        ctx.Pop();
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Rendering errors are logged and kept inside OnRender, so they do not propagate
                // to WPF's render pass.
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// プロパティが変更されたときに呼び出される処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only DataContext changes are handled: pooled items are rebound to new scan items, so
            // handlers move from the old model objects to the new ones. Without removal, the old
            // objects would keep calling into an item that now shows something else.
            base.OnPropertyChanged(e);

            if (e.Property == DataContextProperty)
            {
                ILadScanItem oldLadScan = e.OldValue as ILadScanItem;
                ILadScanItem newLadScan = e.NewValue as ILadScanItem;
                IStlScanItem oldStlScan = e.OldValue as IStlScanItem;
                IStlScanItem newStlScan = e.NewValue as IStlScanItem;
                IFbdScanItem oldFbdScan = e.OldValue as IFbdScanItem;
                IFbdScanItem newFbdScan = e.NewValue as IFbdScanItem;

                // Each handler pair is touched only when the object actually changes, so rebinding
                // within the same program keeps a single subscription.
                if (oldLadScan?.Lad?.Select != newLadScan?.Lad?.Select)
                {
                    if (oldLadScan?.Lad?.Select is not null)
                    {
                        oldLadScan.Lad.Select.SelectChanged
                            -= OnLadSelectChanged;
                    }
                    if (newLadScan?.Lad?.Select is not null)
                    {
                        newLadScan.Lad.Select.SelectChanged
                            += OnLadSelectChanged;
                    }
                }
                if (oldStlScan?.Stl?.Lad?.Select != newStlScan?.Stl?.Lad?.Select)
                {
                    if (oldStlScan?.Stl?.Lad?.Select is not null)
                    {
                        oldStlScan.Stl.Lad.Select.SelectChanged
                            -= OnLadSelectChanged;
                    }
                    if (newStlScan?.Stl?.Lad?.Select is not null)
                    {
                        newStlScan.Stl.Lad.Select.SelectChanged
                            += OnLadSelectChanged;
                    }
                }
                if (oldFbdScan?.Fbd?.Lad?.Select != newFbdScan?.Fbd?.Lad?.Select)
                {
                    if (oldFbdScan?.Fbd?.Lad?.Select is not null)
                    {
                        oldFbdScan.Fbd.Lad.Select.SelectChanged
                            -= OnLadSelectChanged;
                    }
                    if (newFbdScan?.Fbd?.Lad?.Select is not null)
                    {
                        newFbdScan.Fbd.Lad.Select.SelectChanged
                            += OnLadSelectChanged;
                    }
                }

                // Row and ladder program handlers are attached for every ladder item; network
                // handlers, and the STL and FBD program handlers, only when IsOut is true at this
                // moment.
                if (oldLadScan?.Row != newLadScan?.Row)
                {
                    if (oldLadScan?.Row is not null)
                    {
                        oldLadScan.Row.PropertyChanged
                            -= OnLadRowPropertyChanged;
                    }
                    if (newLadScan?.Row is not null)
                    {
                        newLadScan.Row.PropertyChanged
                            += OnLadRowPropertyChanged;
                    }
                }

                if (oldLadScan?.Lad != newLadScan?.Lad)
                {
                    if (oldLadScan?.Lad is not null)
                    {
                        oldLadScan.Lad.PropertyChanged
                            -= OnLadPropertyChanged;
                    }
                    if (newLadScan?.Lad is not null)
                    {
                        newLadScan.Lad.PropertyChanged
                            += OnLadPropertyChanged;
                    }
                }
                // IsOut is read here, so it has to be set before DataContext; changing it later
                // does not move these subscriptions.
                if (IsOut && oldLadScan?.Net != newLadScan?.Net)
                {
                    if (oldLadScan?.Net is not null)
                    {
                        oldLadScan.Net.PropertyChanged
                            -= OnLadNetPropertyChanged;
                    }
                    if (newLadScan?.Net is not null)
                    {
                        newLadScan.Net.PropertyChanged
                            += OnLadNetPropertyChanged;
                    }
                }
                if (IsOut && oldStlScan?.Stl?.Lad != newStlScan?.Stl?.Lad)
                {
                    if (oldStlScan?.Stl?.Lad is not null)
                    {
                        oldStlScan.Stl.Lad.PropertyChanged
                            -= OnLadPropertyChanged;
                    }
                    if (newStlScan?.Stl?.Lad is not null)
                    {
                        newStlScan.Stl.Lad.PropertyChanged
                            += OnLadPropertyChanged;
                    }
                }
                if (IsOut && oldStlScan?.StlNet?.LadNet != newStlScan?.StlNet?.LadNet)
                {
                    if (oldStlScan?.StlNet?.LadNet is not null)
                    {
                        oldStlScan.StlNet.LadNet.PropertyChanged
                            -= OnLadNetPropertyChanged;
                    }
                    if (newStlScan?.StlNet?.LadNet is not null)
                    {
                        newStlScan.StlNet.LadNet.PropertyChanged
                            += OnLadNetPropertyChanged;
                    }
                }
                if (IsOut && oldFbdScan?.Fbd?.Lad != newFbdScan?.Fbd?.Lad)
                {
                    if (oldFbdScan?.Fbd?.Lad is not null)
                    {
                        oldFbdScan.Fbd.Lad.PropertyChanged
                            -= OnLadPropertyChanged;
                    }
                    if (newFbdScan?.Fbd?.Lad is not null)
                    {
                        newFbdScan.Fbd.Lad.PropertyChanged
                            += OnLadPropertyChanged;
                    }
                }
                if (IsOut && oldFbdScan?.FbdNet?.LadNet != newFbdScan?.FbdNet?.LadNet)
                {
                    if (oldFbdScan?.FbdNet?.LadNet is not null)
                    {
                        oldFbdScan.FbdNet.LadNet.PropertyChanged
                            -= OnLadNetPropertyChanged;
                    }
                    if (newFbdScan?.FbdNet?.LadNet is not null)
                    {
                        newFbdScan.FbdNet.LadNet.PropertyChanged
                            += OnLadNetPropertyChanged;
                    }
                }
                // Update runs on every DataContext change, including a change to null, which
                // resets the size to automatic and both selection states to None.
                Update();
            }
        }

        /// <summary>
        /// ラダー図の選択状態が変更されたときに呼び出される処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLadSelectChanged(object sender, EventArgs e)
        {
            // Dispatcher.Invoke runs UpdateSelect on the item's own thread and returns to the
            // raiser only when it has finished.
            Dispatcher.Invoke(() => UpdateSelect());
        }

        /// <summary>
        /// ラダー図のプロパティが変更されたときに呼び出される処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLadPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Program size changes refresh only outer program-title items; a Difference change
            // redraws inner items, whose Changed flag depends on it.
            if (e.PropertyName.Equals("ActualWidth") ||
                e.PropertyName.Equals("ActualHeight"))
            {
                Dispatcher.Invoke(() =>
                {
                    if (LadScan?.E == Enum_ILadScanItem.ProgramTitle && IsOut)
                    {
                        Update();
                    }
                    if (StlScan?.E == Enum_IStlScanItem.ProgramTitle && IsOut)
                    {
                        Update();
                    }
                    if (FbdScan?.E == Enum_IFbdScanItem.ProgramTitle && IsOut)
                    {
                        Update();
                    }
                });
            }
            if(e.PropertyName.Equals("Difference"))
            {
                Dispatcher.Invoke(() =>
                {
                    if (!IsOut)
                    {
                        InvalidateVisual();
                    }
                });
            }
        }

        /// <summary>
        /// ラダー図のネットワークのプロパティが変更されたときに呼び出される処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLadNetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Network size changes refresh outer network-title and invalid-network items, whose
            // sizes come from the network.
            if (e.PropertyName.Equals("ActualWidth") ||
                e.PropertyName.Equals("ActualHeight"))
            {
                Dispatcher.Invoke(() =>
                {
                    if (LadScan?.E == Enum_ILadScanItem.NetworkTitle && IsOut)
                    {
                        Update();
                    }
                    if (StlScan?.E == Enum_IStlScanItem.NetworkTitle && IsOut)
                    {
                        Update();
                    }
                    if (FbdScan?.E == Enum_IFbdScanItem.NetworkTitle && IsOut)
                    {
                        Update();
                    }
                    if (LadScan?.E == Enum_ILadScanItem.InvalidNetwork && IsOut)
                    {
                        Update();
                    }
                    if (StlScan?.E == Enum_IStlScanItem.InvalidNetwork && IsOut)
                    {
                        Update();
                    }
                    if (FbdScan?.E == Enum_IFbdScanItem.InvalidNetwork && IsOut)
                    {
                        Update();
                    }
                });
            }
        }

        /// <summary>
        /// ラダー図の行のプロパティが変更されたときに呼び出される処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLadRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the row's comment height resizes comment items; other row properties are
            // ignored.
            if (e.PropertyName.Equals("CommentHeight"))
            {
                Dispatcher.Invoke(() =>
                {
                    if (LadScan?.E == Enum_ILadScanItem.Comment)
                    {
                        Update();
                    }
                    if (StlScan?.E == Enum_IStlScanItem.Comment)
                    {
                        Update();
                    }
                    if (FbdScan?.E == Enum_IFbdScanItem.Comment)
                    {
                        Update();
                    }
                });
            }
        }
    }
}
