/*
 * Draws one cell of an SFC grid as a WPF control and maps the grid's cells onto rows of a virtual
 * stack. SfcScanner turns a stack (x, y) into an SfcScanItem. When comments are visible, a unit
 * row and a comment row alternate. The stack gets controls through CreateView and DisposeView,
 * which reuse SfcItemView instances from a free list. Setting a view's DataContext to a scan item
 * recomputes its size and a flag set in EnumFwImage. OnRender draws the image that
 * SfcView.ImageBooster returns for those flags, then the step number or comment text. Sizes are
 * static and shared by every view; SetScale and InvalidateWidthAndHeight recompute them and then
 * call App.SV.
 */
using Draverio.Common;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.ImageBooster;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.VirStacks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Programs.SFCs
{
    /// <summary>
    /// Control for a single grid cell whose DataContext is an ISfcScanItem; it needs no template
    /// because OnRender paints everything itself.
    /// </summary>
    public class SfcItemView : Control
    {
        public static Brush Brush_Line = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        public static Brush Brush_Multi = new SolidColorBrush(Color.FromArgb(255, 23, 36, 113));
        public static Brush Brush_Line_Multi = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        public static Brush Brush_Value_On = new SolidColorBrush(Color.FromArgb(255, 50, 147, 39));
        public static Brush Brush_Single_Select = new SolidColorBrush(Color.FromArgb(255, 26, 115, 7));
        public static Brush Brush_Background = Brushes.White;
        private static double _g_Scale = 1;
        private static double _g_UnitWidth = 80;
        private static double _g_UnitHeight = 32;
        private static double _g_CommentHeight = 16;
        /// <summary>
        /// Every view ever allocated by Create; entries are added but never removed, because
        /// Dispose only pushes a view back onto the free list.
        /// </summary>
        public static readonly List<SfcItemView> List = new List<SfcItemView>();
        /// <summary>
        /// Freezing makes the default brushes immutable, so one instance can be shared by all
        /// views.
        /// </summary>
        static SfcItemView()
        {
            Brush_Line.Freeze();
            Brush_Multi.Freeze();
            Brush_Line_Multi.Freeze();
            Brush_Value_On.Freeze();
            Brush_Single_Select.Freeze();
            Brush_Background.Freeze();
            return;
        }
        /// <summary>
        /// Pops the head of the free list. When the list is empty, a new view is allocated,
        /// recorded in List and pushed first, so the pop always returns a non-null view.
        /// </summary>
        public static SfcItemView Create()
        {
            if (FreeEntry == null)
            {
                SfcItemView item = new SfcItemView();
                List.Add(item);
                FreeEntry = item;
            }
            SfcItemView ret = FreeEntry;
            FreeEntry = FreeEntry.freenext;
            return ret;
        }
        /// <summary>
        /// Pushes the view back onto the free list; its DataContext and event subscriptions are
        /// left as they are until Create hands it out again and a new DataContext is set.
        /// </summary>
        public static void Dispose(SfcItemView item)
        {
            item.freenext = FreeEntry;
            FreeEntry = item;
        }
        /// <summary>
        /// Head of an intrusive singly linked free list chained through each view's freenext field;
        /// null means empty.
        /// </summary>
        private static SfcItemView FreeEntry = null;

        /// <summary>
        /// 스케일. 이 값에 따라 크기가 변한다.
        /// </summary>
        public static double Scale => _g_Scale;
        /// <summary>
        /// 단위 넓이. 셀 하나의 넓이가 이 값과 똑같지는 않다.
        /// </summary>
        public static double UnitWidth => _g_UnitWidth;
        /// <summary>
        /// 단위 높이. 셀 하나의 높이가 이 값과 똑같지는 않다. 
        /// </summary>
        public static double UnitHeight => _g_UnitHeight;
        /// <summary>
        /// 사각형 모우드에서 레이더의 거리
        /// </summary>
        public static double RectMargin => 1.0;
        /// <summary>
        /// 사가각형 모우드에서 바로 너비 polygon width
        /// </summary>
        public static double RectWidth => RectHeight * 0.75;
        /// <summary>
        /// 사각형 모우드에서 바 높이  polygon height
        /// </summary>
        public static double RectHeight => Math.Max(4, UnitHeight - RectMargin * 2);
        /// <summary>
        /// Fixed size used for the arrow drawn by Jump cells; unlike the other sizes it does not
        /// follow Scale.
        /// </summary>
        public static double ArrowSize => 4;
        /// <summary>
        /// 댓글 영역의 높이 - Comment Height
        /// </summary>
        public static double CommentHeight => _g_CommentHeight;

        /// <summary>
        /// The equality check skips a full relayout when the scale is unchanged.
        /// </summary>
        public static void SetScale(double value)
        {
            if (value == _g_Scale) return;
            _g_Scale = value;
            InvalidateWidthAndHeight();
        }

        /// <summary>
        /// Height follows the SfcUnit normal font size times scale, plus 4, but never drops below
        /// 32, and width keeps the 80:32 ratio. For example, font 12 at scale 1 gives max(32, 16) =
        /// 32 by 80; at scale 3 it gives 36 + 4 = 40 by 100, and RectHeight becomes 38. Order
        /// matters: the sizes must be set before App.SV is told to refresh.
        /// </summary>
        public static void InvalidateWidthAndHeight()
        {
            double fheight = App.FS[Enum_FontUsage.SfcUnit, Enum_FontStatus.Normal].FontSize * _g_Scale;
            _g_UnitHeight = Math.Max(32, fheight + 4);
            _g_UnitWidth = (_g_UnitHeight * 80) / 32;
            _g_CommentHeight = App.FS[Enum_FontUsage.SfcComment, Enum_FontStatus.Normal].FontSize * _g_Scale + 4;
            App.SV.InvalidateUnitSize();
            App.SV.Update();
        }

        /// <summary>
        /// Replaces the static brushes with configured ones; because of ?., a missing entry leaves
        /// the brush null rather than keeping the default.
        /// </summary>
        public static void ApplyConfig()
        {
            Brush_Background = App.RS[Enum_ColorUsage.SfcView, Enum_ColorStatus.Background]?.Brush;
            Brush_Line = App.RS[Enum_ColorUsage.SfcView, Enum_ColorStatus.Border]?.Brush;
            Brush_Single_Select = App.RS[Enum_ColorUsage.SfcView, Enum_ColorStatus.Selected]?.Brush;
            Brush_Value_On = App.RS[Enum_ColorUsage.SfcView, Enum_ColorStatus.BoolOn]?.Brush;
            Brush_Multi = App.RS[Enum_ColorUsage.SfcView_MultiSelected, Enum_ColorStatus.Background]?.Brush;
            Brush_Line_Multi = App.RS[Enum_ColorUsage.SfcView_MultiSelected, Enum_ColorStatus.Border]?.Brush;
            return;
        }

        /// <summary>
        /// Link to the next pooled view while this one sits on the free list.
        /// </summary>
        private SfcItemView freenext = null;
        #region  DEPENDENCY PROPERTIES

        /// <summary>
        /// Flag set describing what the cell looks like; only this class sets it, through
        /// UpdateFwImage.
        /// </summary>
        public Enum_SfcViewFrameworkImage EnumFwImage
        {
            get => (Enum_SfcViewFrameworkImage)GetValue(EnumFwImageProperty);
            protected set { SetValue(EnumFwImageProperty, value); }
        }
        public static readonly DependencyProperty EnumFwImageProperty = DependencyProperty.Register(
            "EnumFwImage", typeof(Enum_SfcViewFrameworkImage), typeof(SfcItemView), new PropertyMetadata(Enum_SfcViewFrameworkImage.None,
                new PropertyChangedCallback(OnPropertyChanged_EnumFwImage))
        );
        /// <summary>
        /// Static dependency-property callback that forwards to the instance so subclasses can
        /// override the reaction.
        /// </summary>
        private static void OnPropertyChanged_EnumFwImage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcItemView view) view.OnEnumFwImageChanged(e);
        }
        /// <summary>
        /// While a DataContext change is being applied the redraw is suppressed, so the whole
        /// refresh ends in a single InvalidateVisual.
        /// </summary>
        protected virtual void OnEnumFwImageChanged(DependencyPropertyChangedEventArgs e)
        {
            if (ignorefwimagechanged) return;
            InvalidateVisual();
        }
        private bool ignorefwimagechanged = false;
        #endregion
        // 속성
        public ISfcScanItem SfcScan => DataContext is ISfcScanItem scan ? scan : null;
        /// <summary>
        /// Both ISfc and ISfcView come from the scan item and are null while the DataContext is not
        /// an ISfcScanItem.
        /// </summary>
        public ISfc Sfc => SfcScan?.Sfc;
        public ISfcView SfcView => Sfc?.View;

        // Update

        public void Update()
        {
            UpdateSize();
            UpdateFwImage();
        }
        /// <summary>
        /// Unit rows are always UnitWidth by UnitHeight. Comment rows grow to fit the comment
        /// wrapped to the cell width, up to 256 lines. For example, with UnitHeight 32 and three
        /// 16-pixel lines, the height becomes max(32, 2 + 48) = 50. The layout here must match the
        /// one in OnRender so the text fits.
        /// </summary>
        protected void UpdateSize()
        {
            var scan = SfcScan;
            if (scan == null) return;
            var item = scan.Unit;
            FontUnit fu = null;
            System.Windows.Media.FormattedText ft = null;
            double xoffset = 0, yoffset = 0;
            double w = UnitWidth, h = UnitHeight;
            switch (scan.E)
            {
                case Enum_SfcScanItem.Comment:
                    fu = App.FS[Enum_FontUsage.SfcComment, Enum_FontStatus.Normal];
                    if (item != null && !string.IsNullOrEmpty(item.Comment))
                    {
                        ft = WPFExtends.GetFormattedText(item.Comment, fu.Typeface, fu.FontSize, fu.Foreground);
                        xoffset = RectWidth / 2 + RectMargin;
                        yoffset = 2;
                        ft.MaxTextWidth = w - xoffset;
                        ft.MaxLineCount = 256;
                    }
                    if (ft != null) h = Math.Max(h, yoffset + ft.Height);
                    break;
            }
            Width = w;
            Height = h;
        }
        /// <summary>
        /// Builds EnumFwImage from the cell kind, comment visibility, selection state, the unit's
        /// type and its links; the result is the key ImageBooster draws from.
        /// </summary>
        protected void UpdateFwImage()
        {
            var scan = SfcScan;
            if (scan == null) return;
            var sfc = scan.Sfc;
            var item = scan.Unit;
            var sfcselect = sfc?.Select;
            var firmimage = Enum_SfcViewFrameworkImage.None;

            // Every cell starts with the step number and step rect flags; some unit types later
            // add HideStepRect to hide the rect.
            firmimage |= Enum_SfcViewFrameworkImage.DisplayStepNumber;
            firmimage |= Enum_SfcViewFrameworkImage.DisplayStepRect;

            // 코멘트
            if (sfc?.IsCommentVisible ?? false)
            {
                // With comments visible, a unit cell gets only the step-comment flag and a comment
                // cell only the comment-rect flag; with comments hidden, both flags are set on
                // every cell.
                if (scan.E == Enum_SfcScanItem.Unit) firmimage |= Enum_SfcViewFrameworkImage.DisplayStepComment;
                if (scan.E == Enum_SfcScanItem.Comment) firmimage |= Enum_SfcViewFrameworkImage.DisplayCommentRect;

            } else
            {
                firmimage |= Enum_SfcViewFrameworkImage.DisplayStepComment;
                firmimage |= Enum_SfcViewFrameworkImage.DisplayCommentRect;
            }
            // 선택 여부
            if (sfcselect != null && sfcselect.IsSelected(scan.X, scan.Y))
            {
                // A multi-selection marks every covered cell. A single selection marks the cell at
                // the select's X and Y as SingleSelected, and any other covered cell as
                // UnSelectSingle.
                if (sfcselect.E == Enum_ISfcSelect.Multi) firmimage |= Enum_SfcViewFrameworkImage.MultipleSelected;
                else if (sfcselect.X == scan.X && sfcselect.Y == scan.Y) firmimage |= Enum_SfcViewFrameworkImage.SingleSelected;
                else firmimage |= Enum_SfcViewFrameworkImage.UnSelectSingle;
            }

            // The type switch matches no case when the unit or its type is null, so such cells get
            // no type flags.
            if (scan.E == Enum_SfcScanItem.Unit)
            {
                // 단독컨트롤
                switch (item?.Type?.E)
                {
                    case Enum_SfcType.Start:
                        firmimage |= Enum_SfcViewFrameworkImage.Start;
                        break;
                    // Transitions and NONE cells hide the step rect and add On while the unit is
                    // on.
                    case Enum_SfcType.Tran:
                        firmimage |= Enum_SfcViewFrameworkImage.HideStepRect;
                        firmimage |= Enum_SfcViewFrameworkImage.Tran;
                        if (item.IsOn) firmimage |= Enum_SfcViewFrameworkImage.On;
                        break;
                    case Enum_SfcType.Step:
                        firmimage |= Enum_SfcViewFrameworkImage.Rect;
                        break;
                    case Enum_SfcType.NONE:
                        firmimage |= Enum_SfcViewFrameworkImage.HideStepRect;
                        if (item.IsOn) firmimage |= Enum_SfcViewFrameworkImage.On;
                        break;
                    case Enum_SfcType.Jump:
                        firmimage |= Enum_SfcViewFrameworkImage.Arrow;
                        break;
                    case Enum_SfcType.End:
                        firmimage |= Enum_SfcViewFrameworkImage.End;
                        break;
                }
                // 방향
                if (item != null && item.IsLinkTo(Enum_ISfcDirect.Up)) firmimage |= Enum_SfcViewFrameworkImage.LineUp;
                // One line flag is added for each direction the unit links to; these flags are
                // independent, so a cell can carry all four.
                if (item != null && item.IsLinkTo(Enum_ISfcDirect.Down)) firmimage |= Enum_SfcViewFrameworkImage.LineDown;
                if (item != null && item.IsLinkTo(Enum_ISfcDirect.Left)) firmimage |= Enum_SfcViewFrameworkImage.LineLeft;
                if (item != null && item.IsLinkTo(Enum_ISfcDirect.Right)) firmimage |= Enum_SfcViewFrameworkImage.LineRight;
            }
            else if (scan.E == Enum_SfcScanItem.Comment)
            {
                // 방향
                if (item != null && item.IsLinkTo(Enum_ISfcDirect.Right)) firmimage |= Enum_SfcViewFrameworkImage.LineRight;
            }
            // A dependency property raises its changed callback only when the new value differs,
            // so an unchanged flag set causes no redraw.
            EnumFwImage = firmimage;
        }
        /// <summary>
        /// Pooled views receive new DataContexts, so the SelectChanged subscription moves from the
        /// old item's selection to the new one. The suppression flag makes UpdateSize and
        /// UpdateFwImage finish before the single explicit InvalidateVisual.
        /// </summary>
        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                if (e.OldValue is ISfcScanItem s0) if (s0?.Sfc?.Select != null) s0.Sfc.Select.SelectChanged -= OnSfcSelectedChanged;
                if (e.NewValue is ISfcScanItem s1) if (s1?.Sfc?.Select != null) s1.Sfc.Select.SelectChanged += OnSfcSelectedChanged;
                ignorefwimagechanged = true;
                UpdateSize();
                UpdateFwImage();
                ignorefwimagechanged = false;
                InvalidateVisual();
            }
            return;
        }
        /// <summary>
        /// Draws the image for the current flags across the whole cell, then the text on top of it,
        /// using the same offsets UpdateSize used.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            var scp = SfcScan;
            if (scp == null) return;

            var sfc = scp.Sfc;
            var item = scp.Unit;
            var select = sfc?.Select;

            var firmimage = EnumFwImage;
            // 자체적으로 그리는 것
            {
                FontUnit fu = null;
                FormattedText ft = null;
                double xoffset = 0, yoffset = 0;

                double w = ActualWidth, h = ActualHeight;
 
                switch (scp.E)
                {
                    // The selected font is used when the cell is the single-selection anchor or is
                    // covered by a single selection; multi-selected cells keep the normal font.
                    case Enum_SfcScanItem.Unit:
                        // 폰트 선택. 
                        if ((firmimage & (Enum_SfcViewFrameworkImage.SingleSelected | Enum_SfcViewFrameworkImage.UnSelectSingle)) != 0) 
                            fu = App.FS[Enum_FontUsage.SfcUnit, Enum_FontStatus.Selected];
                        else fu = App.FS[Enum_FontUsage.SfcUnit, Enum_FontStatus.Normal];


                        // 넘버그리기 
                        if (item != null && !item.Type.IsLine && item.Type.E != Enum_SfcType.End)
                        {
                            // The step number comes from Arg0, and empty units get a "?" prefix,
                            // so Arg0 5 on an empty unit shows "?5".
                            int step = item.Arg0;
                            string text = step.ToString();
                            if (item.IsEmpty) text = "?" + text;
                            ft = WPFExtends.GetFormattedText(text, fu.Typeface, fu.FontSize, fu.Foreground);
                            // The text starts after the full rect width plus two margins: with
                            // UnitHeight 32, RectHeight is 30, RectWidth is 22.5 and xoffset is
                            // 24.5; it stays on one line.
                            xoffset = RectWidth + RectMargin * 2;
                            yoffset = 2;
                            ft.MaxTextWidth = w - xoffset;
                            ft.MaxLineCount = 1;
                        }
                        break;
                    // Comment text starts at half the rect width plus one margin, which is the
                    // same layout UpdateSize measured.
                    case Enum_SfcScanItem.Comment:
                        if ((firmimage & (Enum_SfcViewFrameworkImage.SingleSelected | Enum_SfcViewFrameworkImage.UnSelectSingle)) != 0)
                            fu = App.FS[Enum_FontUsage.SfcComment, Enum_FontStatus.Selected];
                        else fu = App.FS[Enum_FontUsage.SfcComment, Enum_FontStatus.Normal];
                        
                        if (item != null && !string.IsNullOrEmpty(item.Comment))
                        {
                            ft = WPFExtends.GetFormattedText(item.Comment, fu.Typeface, fu.FontSize, fu.Foreground);
                            xoffset = RectWidth / 2 + RectMargin;
                            yoffset = 2;
                            ft.MaxTextWidth = w - xoffset;
                            ft.MaxLineCount = 256;
                        }
                        break;
                }

                // When there is no view or no image, only the text is drawn over the base
                // background.
                var factor = SfcView?.ImageBooster(firmimage);
                var img = factor?.Source;
     
                if (img != null) ctx.DrawImage(img, new Rect(0, 0, w, h));
                if (ft != null) ctx.DrawText(ft, new Point(xoffset, yoffset));
                return;
            }
        }
        /// <summary>
        /// Invoke runs UpdateFwImage synchronously on the view's dispatcher, so the event can be
        /// raised from another thread; the raiser waits until the update finishes.
        /// </summary>
        private void OnSfcSelectedChanged(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                UpdateFwImage();
            });
            return;
        }
    }

    /// <summary>
    /// Immutable address of one grid cell and its kind. Unit looks the cell up on every access, so
    /// it always reflects the grid's current contents.
    /// </summary>
    public class SfcScanItem : ISfcScanItem
    {
        private Enum_SfcScanItem e;
        private ISfc sfc;
        private int x, y;
        public SfcScanItem(Enum_SfcScanItem _e, ISfc _sfc, int _x, int _y)
        {
            e = _e;
            sfc = _sfc;
            x = _x;
            y = _y;
            return;
        }
        public Enum_SfcScanItem E => e;
        public ISfc Sfc => sfc;
        public int X => x;
        public int Y => y;
        public ISfcUnit Unit => sfc?[x, y];
    }
    /// <summary>
    /// Maps between virtual stack coordinates and grid cells, and hands pooled SfcItemView controls
    /// to the stack.
    /// </summary>
    public class SfcScanner : ISfcScanner, IMVirStackItemProvider
    {
        private ISfc sfc;
        public SfcScanner(ISfc _sfc)
        {
            Sfc = _sfc;
            return;
        }
        public ISfc Sfc { get => sfc; set => _SetSfc(value); }
        /// <summary>
        /// Falls back to a 4-column, 4-row grid while no Sfc is set.
        /// </summary>
        public int XCount => sfc?.Width ?? 4;
        /// <summary>
        /// Visible comments double the row count, because each unit row is followed by its comment
        /// row.
        /// </summary>
        public int YCount => (sfc?.IsCommentVisible ?? false) ? sfc.Height * 2: (sfc?.Height ?? 4);
        public double ItemWidth => SfcItemView.UnitWidth;
        /// <summary>
        /// Reports the smaller of the comment and unit heights; heights are not uniform, because
        /// each view sets its own Height in UpdateSize.
        /// </summary>
        public double ItemHeight => Math.Min(SfcItemView.CommentHeight, SfcItemView.UnitHeight);
        public bool IsItemWidthUniform => true;
        public bool IsItemHeightUniform => false;

        /// <summary>
        /// Only stores the grid; it does not raise Changed, so the caller must call IvChanged
        /// itself.
        /// </summary>
        protected virtual void _SetSfc(ISfc value)
        {
            sfc = value;
        }

        // VirStack 관련 
        public System.Windows.UIElement CreateView() => SfcItemView.Create(); 
        /// <summary>
        /// Only SfcItemView instances return to the pool; any other element is ignored.
        /// </summary>
        public void DisposeView(System.Windows.UIElement ue) { if (ue is SfcItemView siv) SfcItemView.Dispose(siv);  }
        public void NotifyView(System.Windows.UIElement ue, int x, int y) { }
        /// <summary>
        /// Returns null outside the grid. With comments visible, even rows are units and odd rows
        /// are comments of row y / 2. For example, y = 5 gives the comment of row 2, and with
        /// Height 3, y = 6 gives 6 / 2 = 3, which is out of range, so null.
        /// </summary>
        public object GetItem(int x, int y)
        {
            if (sfc == null) return null;
            if (x < 0 || y < 0 || x >= sfc.Width) return null;
            if (sfc.IsCommentVisible)
            {
                if (y / 2 >= sfc.Height) return null;
                if ((y & 1) != 0) return new SfcScanItem(Enum_SfcScanItem.Comment, sfc, x, y / 2);
                else return new SfcScanItem(Enum_SfcScanItem.Unit, sfc, x, y / 2);
            } 
            else
            {
                if (y >= sfc.Height) return null;
                return new SfcScanItem(Enum_SfcScanItem.Unit, sfc, x, y);
            }
        }
        public int GetX(ISfcScanItem item) => item.X;
        /// <summary>
        /// Inverse of GetItem: with comments visible, the comment of row 2 maps back to 2 * 2 + 1 =
        /// 5. Sfc must be non-null here.
        /// </summary>
        public int GetY(ISfcScanItem item)
        {
            int ret = item.Y;
            if (sfc.IsCommentVisible)
            {
                ret *= 2;
                if (item.E == Enum_SfcScanItem.Comment) ret += 1;
            }
            return ret;
        }

        public event MVirStackEventHandler Changed;
        public void IvChanged() => IvChangedOnly();
        /// <summary>
        /// Raises Changed with a Reset event and index -1; it does nothing when there are no
        /// handlers.
        /// </summary>
        public void IvChangedOnly() 
            => Changed?.Invoke(this, new MVirStackEventArgs(Enum_MVirStackEvent.Reset, -1));
    }
}
