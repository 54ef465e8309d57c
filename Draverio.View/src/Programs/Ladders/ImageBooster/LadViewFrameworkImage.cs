/*
 * Renders one ladder-diagram cell from a flag set into a GDI+ bitmap and hands it to WPF as a
 * frozen ImageSource. The constructor only stores the flags. The first read of Source calls
 * Drawing at LadViewItem's unit size. Drawing picks colours from the flags and paints background,
 * wires, contacts, output brackets, selection edges and small table-driven glyphs with SetPixel,
 * in a fixed order so later layers overwrite earlier ones, then converts the result under
 * lock(this). Reset, under the same lock, drops both images so the next Source read redraws. The
 * static GetEquvialent reduces flag combinations by a fixed list of rules, and the static
 * IsInsertMode changes how selection edges are drawn for every instance.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.ImageBooster;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using D = System.Drawing;

namespace Draverio.View.Programs.Ladders.ImageBooster
{
    /// <summary>
    /// An instance keeps one flag value for its whole life. Its only changing state is the pair of
    /// cached images, which Drawing replaces and Reset clears, both while holding the lock on the
    /// instance.
    /// </summary>
    public class LadViewFrameworkImage : ILadViewFrameworkImage
    {
        /// <summary>
        /// Shared by all instances and read only by Drawing's selection block. Changing it leaves
        /// already cached sources as they are; it takes effect on the next Drawing call.
        /// </summary>
        static bool _g_isinsertmode;

        /// <summary>
        /// Flag set chosen in the constructor; no member here changes it afterwards.
        /// </summary>
        private Enum_LadViewFrameworkImage e;
        /// <summary>
        /// Last rendered GDI+ bitmap, owned by this instance: Drawing disposes the previous one
        /// before storing a new one, and Reset disposes it.
        /// </summary>
        private D.Bitmap bitmap;
        /// <summary>
        /// Frozen WPF copy of bitmap. Null means not drawn yet or cleared by Reset, which is the
        /// signal _GetSource uses to draw.
        /// </summary>
        private System.Windows.Media.ImageSource source;

        /// <summary>
        /// Copies the alpha, red, green and blue channels one to one, so the GDI+ colour matches
        /// the WPF colour exactly.
        /// </summary>
        public static D.Color GetDrawingColor(System.Windows.Media.Color color)
        {
            return D.Color.FromArgb(color.A,color.R,color.G,color.B);
        }
        /// <summary>
        /// Only a SolidColorBrush has a single colour to take. Any other brush, and null (for which
        /// the type test is false), yields default(D.Color).
        /// </summary>
        public static D.Color GetDrawingColor(System.Windows.Media.Brush brush)
        {
            if(brush is System.Windows.Media.SolidColorBrush scb)
            {
                return GetDrawingColor(scb.Color);
            }
            else
            {
                return default(D.Color);
            }
        }
        /// <summary>
        /// Applies its rules in order and returns after the first one that matches, so one call
        /// strips at most one group of flags. For example, Leftside|Connect returns Connect, and
        /// only a second call would strip Connect too. Null means the combination has more than one
        /// of Input, Contact_Inv and Output. The result also depends on App.MC.S7Pro and on the
        /// active program type, so the same input can map differently at different times.
        /// </summary>
        public static Enum_LadViewFrameworkImage? GetEquvialent(Enum_LadViewFrameworkImage e)
        {
            // Drawing reads the side flags only in its Output block and in its SingleSelected/Copy
            // block, so without those three flags the side flags cannot change the picture and are
            // dropped.
            if((e & (Enum_LadViewFrameworkImage.Output | Enum_LadViewFrameworkImage.Copy | Enum_LadViewFrameworkImage.SingleSelected))==0 
                && (e & (Enum_LadViewFrameworkImage.Leftside | Enum_LadViewFrameworkImage.Rightside | Enum_LadViewFrameworkImage.Upside | Enum_LadViewFrameworkImage.Downside)) != 0)
            {
                return e & ~(Enum_LadViewFrameworkImage.Leftside | Enum_LadViewFrameworkImage.Rightside | Enum_LadViewFrameworkImage.Upside | Enum_LadViewFrameworkImage.Downside);
            }
            // Any Connect bit is removed here. Because this returns, every later rule only ever
            // sees e with Connect clear.
            if ((e & Enum_LadViewFrameworkImage.Connect)!=0)
            {
                return e & ~Enum_LadViewFrameworkImage.Connect;
            }
            // Drawing reads Breakpoint and Changed only in its non-routing colour branch, so when
            // Routing_Cont_A_N is set these flags make no difference and are dropped.
            if((e & Enum_LadViewFrameworkImage.Breakpoint)!=0 && (e & Enum_LadViewFrameworkImage.Routing_Cont_A_N)!=0)
            {
                return e & ~Enum_LadViewFrameworkImage.Breakpoint;
            }
            if ((e & Enum_LadViewFrameworkImage.Changed)!=0 && (e & Enum_LadViewFrameworkImage.Routing_Cont_A_N)!=0)
            {
                return e & ~Enum_LadViewFrameworkImage.Changed;
            }
            // Counts how many of the three body shapes (Input, Contact_Inv, Output) are present.
            // Two or more of them cannot be reduced, and the method gives null.
            int _CountNonSpecified = 0;
            if((e & Enum_LadViewFrameworkImage.Input)!=0)
            {
                _CountNonSpecified++;
            }
            if ((e & Enum_LadViewFrameworkImage.Contact_Inv) != 0)
            {
                _CountNonSpecified++;
            }
            if ((e & Enum_LadViewFrameworkImage.Output) != 0)
            {
                _CountNonSpecified++;
            }
            if(_CountNonSpecified>1)
            {
                return null;
            }
            // An inverted contact with LineLeft loses LineLeft only while App.MC.S7Pro is null.
            if((e & Enum_LadViewFrameworkImage.Contact_Inv)!=0
                && (e & Enum_LadViewFrameworkImage.LineLeft)!=0
                && App.MC.S7Pro == null)
            {
                return e & ~Enum_LadViewFrameworkImage.LineLeft;
            }
            // Without Rightside, a coil drops Line_R_U first. Line_R_D is dropped only when
            // Line_R_U was already clear, so a value carrying both needs two calls.
            if ((e & (Enum_LadViewFrameworkImage.Output))!=0)
            {
                if (
                    (e & Enum_LadViewFrameworkImage.Rightside)==0 
                    )
                {
                    if ((e & Enum_LadViewFrameworkImage.Line_R_U)!=0)
                    {
                        return e & ~Enum_LadViewFrameworkImage.Line_R_U;
                    }
                    if ((e & Enum_LadViewFrameworkImage.Line_R_D)!=0)
                    {
                        return e & ~Enum_LadViewFrameworkImage.Line_R_D;
                    }
                }
                // Reached only when the Line_R rules above did not return. If there is no active
                // item, the null-conditional chain yields null, the comparison with LadS7 is false
                // and LineLeft stays.
                if ((e & Enum_LadViewFrameworkImage.LineLeft) != 0)
                {
                    var _Current=App.LV;
                    if (_Current?.ActivedItem?.Lad?.ProgType == Enum_ProgramType.LadS7
                    && App.MC.S7Pro == null)
                    {
                        return e & ~Enum_LadViewFrameworkImage.LineLeft;
                    }
                }
            }
            // Drawing reads Change_P only inside the Input and Contact_Inv blocks, so without
            // either body the flag has no effect and is stripped.
            if ((e & (Enum_LadViewFrameworkImage.Input | Enum_LadViewFrameworkImage.Contact_Inv)) == 0
                && (e & (Enum_LadViewFrameworkImage.Change_P | Enum_LadViewFrameworkImage.Connect))!=0 
                )
            {
                return e & ~(Enum_LadViewFrameworkImage.Change_P | Enum_LadViewFrameworkImage.Connect);
            }
            // No rule matched; the value is already in reduced form.
            return e;
        }

        /// <summary>
        /// Plain static accessor over _g_isinsertmode. Setting it redraws nothing by itself.
        /// </summary>
        public static bool IsInsertMode
        {
            get
            {
                return _g_isinsertmode;
            }
            set
            {
                _g_isinsertmode = value;
            }
        }

        /// <summary>
        /// Leaving source null is what makes the first Source read trigger a draw.
        /// </summary>
        public LadViewFrameworkImage(Enum_LadViewFrameworkImage _e)
        {
            e = _e;
            source = null;
        }
        

        public Enum_LadViewFrameworkImage E
        {
            get
            {
                return e;
            }
        }
        /// <summary>
        /// Null before the first draw and after Reset. A caller holding this object sees it
        /// disposed once Drawing replaces it or Reset runs.
        /// </summary>
        public D.Bitmap Bitmap
        {
            get
            {
                return bitmap;
            }
        }
        public System.Windows.Media.ImageSource Source
        {
            get
            {
                return _GetSource();
            }
        }
        /// <summary>
        /// Looks only at whether source is null. A source already produced by an explicit Drawing
        /// call at another size is returned as is, and Drawing here always uses
        /// LadViewItem.UnitWidth by UnitHeight.
        /// </summary>
        protected System.Windows.Media.ImageSource _GetSource()
        {
            while (source == null)
            {
                Drawing(new System.Windows.Rect(0, 0, LadViewItem.UnitWidth, LadViewItem.UnitHeight));
            };
            return source;
        }


        /// <summary>
        /// Only the rectangle's size is used; its origin is ignored and width and height are
        /// truncated to int. Worked case: a 40 by 20 cell gives _cx 20 and _cy 10. Layers are
        /// painted in this order: background, wires, contact bodies, coil, selection edges, edge
        /// marks, glyphs. Each later layer overwrites pixels set by earlier ones.
        /// </summary>
        public void Drawing(Rect rect)
        {
            int _width = (int)rect.Width;
            int _height = (int)rect.Height;
            int _cx = _width / 2;
            int _cy = _height / 2;
            bool f_bg = false;

            // When no flag asks for a background fill, the pixels keep the state a new Bitmap
            // starts with.
            D.Bitmap bmp = new D.Bitmap(_width, _height);

            // Defaults that the flag checks below may override; these two colours also serve as
            // the blend endpoints for every anti-aliased edge and glyph.
            D.Color _colorline = GetDrawingColor(LadViewItem.Brush_Line);
            D.Color _colorbg = GetDrawingColor(LadViewItem.Brush_Background);

            // Routing cells always get a filled background. Their colours come only from
            // MouseOverValue and Unused, and Unused is checked last, so it wins over mouse-over.
            if ((e & Enum_LadViewFrameworkImage.Routing_Cont_A_N) != 0)
            {
                _colorline = GetDrawingColor(LadViewItem.Brush_Line_Multi);
                f_bg = true;

                if ((e & Enum_LadViewFrameworkImage.MouseOverValue) != 0)
                {
                    _colorbg = GetDrawingColor(LadViewItem.Brush_MouseOver_Value_Multi);
                }
                else
                {
                    _colorbg = GetDrawingColor(LadViewItem.Brush_Multi);
                }
                if ((e & Enum_LadViewFrameworkImage.Unused) != 0)
                {
                    _colorbg = GetDrawingColor(LadViewItem.Brush_Unused_Multi);
                    _colorline = GetDrawingColor(LadViewItem.Brush_Unused_Line_Multi);
                }
            }
            else
            {
                // Each check can override the one before it, so precedence rises down the list.
                // For example, Breakpoint with MouseOverValue ends with the mouse-over background,
                // and Changed with Unused ends with both unused colours.
                if ((e & Enum_LadViewFrameworkImage.Breakpoint) != 0)
                {
                    f_bg = true;
                    _colorbg = GetDrawingColor(LadViewItem.Brush_Breakpoint);
                }

                if ((e & Enum_LadViewFrameworkImage.Changed) != 0)
                {
                    f_bg = true;
                    _colorbg = GetDrawingColor(LadViewItem.Brush_Changed);
                    _colorline = GetDrawingColor(LadViewItem.Brush_Line_Changed);
                }
                if ((e & Enum_LadViewFrameworkImage.MouseOverValue) != 0)
                {
                    f_bg = true;
                    _colorbg = GetDrawingColor(LadViewItem.Brush_MouseOver_Value);
                }
                if ((e & Enum_LadViewFrameworkImage.Unused) != 0)
                {
                    f_bg = true;
                    _colorline = GetDrawingColor(LadViewItem.Brush_Unused_Line);
                    _colorbg = GetDrawingColor(LadViewItem.Brush_Unused);
                }
            }

            // The fill writes every pixel of the cell, so later layers are drawn over a solid
            // colour instead of the bitmap's initial pixels.
            if (f_bg)
            {
                for (int i = 0; i < _width; i++)
                {
                    for (int j = 0; j < _height; j++)
                    {
                        bmp.SetPixel(i, j, _colorbg);
                    }
                }
            }
            D.Color _colortemp;

            //Line
            //Line(Rect.R)
            if ((e & Enum_LadViewFrameworkImage.Line_Value)!=0
                || (e & Enum_LadViewFrameworkImage.Connect_Rising) != 0
                || (e & Enum_LadViewFrameworkImage.Connect_Falling) != 0)
            {
                _colortemp = _colorline;
                if ((e & Enum_LadViewFrameworkImage.On)!=0)
                {
                    _colortemp = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                for (int i = 0; i <= _cx; i++)
                {
                    bmp.SetPixel(i, _cy, _colortemp);
                }
                // Both edge variants add a right-pointing chevron whose tip is at (_cx, _cy). In a
                // 40 by 20 cell it runs from (10,0) to (20,10) and back to (11,19). This needs _cx
                // at least _cy, or SetPixel gets a negative x.
                if ((e & Enum_LadViewFrameworkImage.Connect_Rising)!=0
                    || (e & Enum_LadViewFrameworkImage.Connect_Falling) != 0)
                {
                    for (int i = 0; i <= _cy; i++)
                    {
                        bmp.SetPixel(_cx - (_cy - i), i, _colortemp);
                    }
                    for (int i = _cy; i < _height; i++)
                    {
                        bmp.SetPixel(_cx - (i - _cy), i, _colortemp);
                    }
                }
                // Adds a second chevron shifted 4 pixels left, which needs _cx to be at least _cy
                // plus 4.
                if ((e & Enum_LadViewFrameworkImage.Connect_Falling) != 0)
                {
                    for (int i = 0; i <= _cy; i++)
                    {
                        bmp.SetPixel(_cx - (_cy - i) - 4, i, _colortemp);
                    }
                    for (int i = _cy; i < _height; i++)
                    {
                        bmp.SetPixel(_cx - (i - _cy) - 4, i, _colortemp);
                    }
                }
                // Adds a full-height vertical line through _cx, crossing the chevron tip.
                if ((e & Enum_LadViewFrameworkImage.Connect_Rising) != 0)
                {
                    for (int i = 0; i < _height; i++)
                    {
                        bmp.SetPixel(_cx, i, _colortemp);
                    }
                }
            }
            //Line(Rect.L)
            if ((e & Enum_LadViewFrameworkImage.LineLeft) != 0)
            {
                _colortemp = _colorline;
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _colortemp = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                for (int i = _cx; i < _width; i++)
                {
                    bmp.SetPixel(i, _cy, _colortemp);
                }
            }
            //Line(R.U)
            if ((e & Enum_LadViewFrameworkImage.Line_R_U) != 0)
            {
                _colortemp = _colorline;
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _colortemp = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                for (int i = 0; i <= _cy; i++)
                {
                    bmp.SetPixel(_width - 2, i, _colortemp);
                }
            }
            //Line(R.D)
            if ((e & Enum_LadViewFrameworkImage.Line_R_D) != 0)
            {
                _colortemp = _colorline;
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _colortemp = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                for (int i = _cy; i < _height; i++)
                {
                    bmp.SetPixel(_width - 2, i, _colortemp);
                }
            }

            //[ ]
            if ((e & Enum_LadViewFrameworkImage.Input) != 0)
            {
                int _line_width = (int)(_width * .35);
                int _line_width_r = (int)(_width * .65);
                D.Color _colorval = _colorbg;
                if ((e & Enum_LadViewFrameworkImage.Change_P) != 0)
                {
                    _colorval = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                for (int j = 0; j < _height; j++)
                {
                    bmp.SetPixel(_line_width, j, _colorline);
                    bmp.SetPixel(_line_width_r, j, _colorline);
                    for (int i = _line_width + 1; i < _line_width_r; i++)
                    {
                        bmp.SetPixel(i, j, _colorval);
                    }
                }
            }
            //[/]
            if ((e & Enum_LadViewFrameworkImage.Contact_Inv) !=0)
            {
                int _line_width = (int)(_width * .35);
                int _line_width_r = (int)(_width * .65);
                D.Color _colorline_inv = _colorline;
                D.Color _colorline_double = _colorline;
                D.Color _colorbg_inv= _colorbg;
                if ((e & Enum_LadViewFrameworkImage.On) != 0)
                {
                    _colorline_inv = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _colorline_double = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                if ((e & Enum_LadViewFrameworkImage.Change_P) != 0)
                {
                    _colorbg_inv = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                // Each row finds the half-width of a circle centred at (_cx, _cy). Worked case,
                // 40-wide cell: radius 6. On row _cy+3, sqrt(36-9) is about 5.196. Rows 6 or more
                // away from _cy clamp to a half-width of 0, so both edges collapse onto _cx and
                // draw a one-pixel vertical line above and below the circle.
                for (int j = 0; j < _height; j++)
                {
                    // Integer division happens before the value becomes double, so an odd gap
                    // loses its half pixel: (26-14)/2 gives 6, and (27-14)/2 also gives 6.
                    double _halfwidth = (_line_width_r - _line_width) / 2;
                    double _basewidth = Math.Min(Math.Abs(j-_cy), _halfwidth);
                    _halfwidth = Math.Sqrt(_halfwidth * _halfwidth - _basewidth * _basewidth);

                    double _linexbase1 = _cx - _halfwidth;
                    double _linexbase2 = _cx + _halfwidth;
                    // The fractional part of each edge position splits the line colour over two
                    // neighbouring pixels. For a left edge at 14.804, pixel 14 gets about 80%
                    // background and pixel 15 about 20%, so the line appears mostly in pixel 15.
                    double _linexrate1 = _linexbase1 - (int)_linexbase1;
                    double _linexrate2 = _linexbase2 - (int)_linexbase2;
                    byte _r1_1 = (byte)(_colorline_inv.R + ((double)_colorbg.R - _colorline_inv.R) * _linexrate1);
                    byte _r1_2 = (byte)(_colorline_inv.R + ((double)_colorbg.R - _colorline_inv.R) * (1- _linexrate1));
                    byte _g1_1 = (byte)(_colorline_inv.G + ((double)_colorbg.G - _colorline_inv.G) * _linexrate1);
                    byte _g1_2 = (byte)(_colorline_inv.G + ((double)_colorbg.G - _colorline_inv.G) * (1- _linexrate1));
                    byte _b1_1 = (byte)(_colorline_inv.B + ((double)_colorbg.B - _colorline_inv.B) * _linexrate1);
                    byte _b1_2 = (byte)(_colorline_inv.B + ((double)_colorbg.B - _colorline_inv.B) * (1 - _linexrate1));

                    // Edge pixels always blend against _colorbg, even when the interior uses
                    // another colour.
                    bmp.SetPixel((int)_linexbase1, j, D.Color.FromArgb(255,_r1_1,_g1_1,_b1_1));
                    bmp.SetPixel((int)_linexbase1+1, j, D.Color.FromArgb(255, _r1_2, _g1_2, _b1_2));

                    byte _r2_1 = (byte)(_colorline_double.R + ((double)_colorbg.R - _colorline_double.R) * _linexrate2);
                    byte _r2_2 = (byte)(_colorline_double.R + ((double)_colorbg.R - _colorline_double.R) * (1 - _linexrate2));
                    byte _g2_1 = (byte)(_colorline_double.G + ((double)_colorbg.G - _colorline_double.G) * _linexrate2);
                    byte _g2_2 = (byte)(_colorline_double.G + ((double)_colorbg.G - _colorline_double.G) * (1 - _linexrate2));
                    byte _b2_1 = (byte)(_colorline_double.B + ((double)_colorbg.B - _colorline_double.B) * _linexrate2);
                    byte _b2_2 = (byte)(_colorline_double.B + ((double)_colorbg.B - _colorline_double.B) * (1 - _linexrate2));

                    bmp.SetPixel((int)_linexbase2, j, D.Color.FromArgb(255, _r2_1, _g2_1, _b2_1));
                    bmp.SetPixel((int)_linexbase2 + 1, j, D.Color.FromArgb(255, _r2_2, _g2_2, _b2_2));
                    // Starts two pixels past the left edge because the two blended edge pixels are
                    // already set. The upper bound excludes the right edge's first pixel, and the
                    // loop is empty when the edges meet.
                    for (int i = (int)_linexbase1 + 2; i < (int)_linexbase2; i++)
                    {
                        bmp.SetPixel(i, j, _colorbg_inv);
                    }
                }
            }
            //-()-
            if ((e & Enum_LadViewFrameworkImage.Output) !=0)
            {
                int _left_p = 0;
                int _right_p = _width - 1;
                int _up_p = 0;
                int _down_p = _height - 1;
                D.Color _colorbrace = _colorline;
                D.Color _colorbrace_u = _colorline;
                if ((e & Enum_LadViewFrameworkImage.On)!=0)
                {
                    _colorbrace = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _colorbrace_u = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                // The left side moves in 4 pixels, or 8 when the active program is LadGX3.
                // Example: a 40-wide cell with Leftside and Rightside under LadGX3 gives columns 8
                // to 31.
                if ((e & Enum_LadViewFrameworkImage.Leftside) != 0)
                {
                    _left_p += 4;
                    var _current = App.LV;
                    if (_current?.ActivedItem?.Lad?.ProgType == Enum_ProgramType.LadGX3)
                    {
                        _left_p += 4;
                    }
                }
                // The right side moves in 8 pixels for LadGX3, else 4 when App.MC.S7Pro is set,
                // else not at all.
                if ((e & Enum_LadViewFrameworkImage.Rightside) != 0)
                {
                    var _current = App.LV;
                    if (_current?.ActivedItem?.Lad?.ProgType == Enum_ProgramType.LadGX3)
                    {
                        _right_p -= 8;
                    }
                    else if (App.MC.S7Pro != null)
                    {
                        _right_p -= 4;
                    }
                }
                if ((e & Enum_LadViewFrameworkImage.Upside) != 0)
                {
                    _up_p += 2;
                }
                if ((e & Enum_LadViewFrameworkImage.Downside) != 0)
                {
                    _down_p -= 2;
                }
                for (int i = _left_p; i <= _right_p; i++)
                {
                    for (int j = _up_p; j <= _down_p; j++)
                    {
                        bmp.SetPixel(i, j, _colorbg);
                    }
                }
                // The left bracket takes the On colour, while the right, top and bottom sides take
                // the Change_N colour.
                if ((e & Enum_LadViewFrameworkImage.Leftside) != 0)
                {
                    for (int i = _up_p; i <= _down_p; i++)
                    {
                        bmp.SetPixel(_left_p, i, _colorbrace);
                    }
                }
                if ((e & Enum_LadViewFrameworkImage.Rightside) != 0)
                {
                    for (int i = _up_p; i <= _down_p; i++)
                    {
                        bmp.SetPixel(_right_p, i, _colorbrace_u);
                    }
                }
                if ((e & Enum_LadViewFrameworkImage.Upside) != 0)
                {
                    for (int i = _left_p; i <= _right_p; i++)
                    {
                        bmp.SetPixel(i, _up_p, _colorbrace_u);
                    }
                }
                if ((e & Enum_LadViewFrameworkImage.Downside) != 0)
                {
                    for (int i = _left_p; i <= _right_p; i++)
                    {
                        bmp.SetPixel(i, _down_p, _colorbrace_u);
                    }
                }
            }
            // Selection edges are two pixels thick along the cell border, in white for Copy and in
            // the single-select colour otherwise.
            if ((e & (Enum_LadViewFrameworkImage.SingleSelected | Enum_LadViewFrameworkImage.Copy)) != 0)
            {
                var _colorselsingle = GetDrawingColor(LadViewItem.Brush_Single_Select);
                if ((e & Enum_LadViewFrameworkImage.Copy) != 0)
                {
                    _colorselsingle = GetDrawingColor(System.Windows.Media.Brushes.White);
                }
                int _left=0, _right= _width-1;
                int _up=0, _down= _height-1;
                var _actlad = App.LV.ActivedItem;
                // In Sfc programs the top edge is drawn in any mode. The left, right and bottom
                // edges are left out in insert mode unless Copy is set.
                if (_actlad?.Lad?.ProgType == Enum_ProgramType.Sfc)
                {
                    if ((e & Enum_LadViewFrameworkImage.Upside) != 0)
                    {
                        for (int i = _left; i <= _right; i++)
                        {
                            bmp.SetPixel(i, _up, _colorselsingle);
                            bmp.SetPixel(i, _up+1, _colorselsingle);
                        }
                    }
                    if (!IsInsertMode || (e & Enum_LadViewFrameworkImage.Copy) != 0)
                    {
                        if ((e & Enum_LadViewFrameworkImage.Leftside) != 0)
                        {
                            for (int i = _up; i <= _down; i++)
                            {
                                bmp.SetPixel(_left, i, _colorselsingle);
                                bmp.SetPixel(_left + 1, i, _colorselsingle);
                            }
                        }
                        if ((e & Enum_LadViewFrameworkImage.Rightside) != 0)
                        {
                            for (int i = _up; i <= _down; i++)
                            {
                                bmp.SetPixel(_right, i, _colorselsingle);
                                bmp.SetPixel(_right-1, i, _colorselsingle);
                            }
                        }
                        if ((e & Enum_LadViewFrameworkImage.Downside) != 0)
                        {
                            for (int i = _left; i <= _right; i++)
                            {
                                bmp.SetPixel(i, _down, _colorselsingle);
                                bmp.SetPixel(i, _down-1, _colorselsingle);
                            }
                        }
                    }
                }
                else
                {
                    // Outside Sfc the left edge is drawn in any mode. The other three edges are
                    // left out in insert mode unless Copy is set.
                    if ((e & Enum_LadViewFrameworkImage.Leftside) != 0)
                    {
                        for (int i = _up; i <= _down; i++)
                        {
                            bmp.SetPixel(_left, i, _colorselsingle);
                            bmp.SetPixel(_left+1, i, _colorselsingle);
                        }
                    }
                    if (!IsInsertMode || (e & Enum_LadViewFrameworkImage.Copy) != 0)
                    {
                        if ((e & Enum_LadViewFrameworkImage.Rightside) != 0)
                        {
                            for (int i = _up; i <= _down; i++)
                            {
                                bmp.SetPixel(_right, i, _colorselsingle);
                                bmp.SetPixel(_right-1, i, _colorselsingle);
                            }
                        }
                        if ((e & Enum_LadViewFrameworkImage.Upside) != 0)
                        {
                            for (int i = _left; i <= _right; i++)
                            {
                                bmp.SetPixel(i, _up, _colorselsingle);
                                bmp.SetPixel(i, _up+1, _colorselsingle);
                            }
                        }
                        if ((e & Enum_LadViewFrameworkImage.Downside) != 0)
                        {
                            for (int i = _left; i <= _right; i++)
                            {
                                bmp.SetPixel(i, _down, _colorselsingle);
                                bmp.SetPixel(i, _down-1, _colorselsingle);
                            }
                        }
                    }
                }
            }

            // One-pixel vertical mark on column 0 covering the middle half of the height, rows 5
            // to 15 in a 20-high cell, in the On colour when On is set.
            if ((e & Enum_LadViewFrameworkImage.Value_On_R_U) != 0)
            {
                var _cv0 = _height / 4;
                var _cv1 = _height*3 / 4;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.On) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                for (int i = _cv0; i <= _cv1; i++)
                {
                    bmp.SetPixel(0, i, _cline);
                }
            }

            // Same middle-half mark on the last column, coloured by Change_N instead of On.
            if ((e & Enum_LadViewFrameworkImage.Value_On_L_U) != 0)
            {
                var _cv0 = _height / 4;
                var _cv1 = _height * 3 / 4;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                for (int i = _cv0; i <= _cv1; i++)
                {
                    bmp.SetPixel(_width - 1, i, _cline);
                }
            }

            // The 6 by 6 patch is placed at its centre minus 3, so centre x 5 covers columns 2 to
            // 7 and rows _py-3 to _py+2.
            if ((e & Enum_LadViewFrameworkImage.Value_On_L_fig66) != 0)
            {
                int _px = 5;
                int _py = _height / 2;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.On) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                DrawCircle66(bmp, _px, _py, _cline, _colorbg);
            }
            // Centre x _width-3 puts the patch on columns _width-6 to _width-1, ending exactly at
            // the right border.
            if ((e & Enum_LadViewFrameworkImage.Value_On_R_fig66) != 0)
            {
                int _px = _width - 3;
                int _py = _height / 2;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                DrawCircle66(bmp, _px, _py, _cline, _colorbg);
            }
            // Centre x 5 with the 8-column table shifted by 4 covers columns 1 to 7 and rows _py-5
            // to _py+4.
            if ((e & Enum_LadViewFrameworkImage.Value_On_L_fig8a_UP) != 0)
            {
                int _size = 5;
                int _px = _size;
                int _py = _height / 2;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.On) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                DrawArrowUp8a(bmp, _px, _py, _cline, _colorbg);
            }
            // Centre x _width-4 places the glyph on columns _width-8 to _width-2.
            if ((e & Enum_LadViewFrameworkImage.Value_On_R_fig8a_UP) != 0)
            {
                int _px = _width - 4;
                int _py = _height / 2;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                DrawArrowUp8a(bmp, _px, _py, _cline, _colorbg);
            }
            // Same placement as the upward glyph on this side, but DrawArrowDown8a flips the table
            // vertically.
            if ((e & Enum_LadViewFrameworkImage.Value_On_L_fig8a_DOWN) != 0)
            {
                int _size = 5;
                int _px = _size;
                int _py = _height / 2;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.On) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                DrawArrowDown8a(bmp, _px, _py, _cline, _colorbg);
            }
            if ((e & Enum_LadViewFrameworkImage.Value_On_R_fig8a_DOWN) != 0)
            {
                int _px = _width - 4;
                int _py = _height / 2;
                var _cline = _colorline;
                if ((e & Enum_LadViewFrameworkImage.Change_N) != 0)
                {
                    _cline = GetDrawingColor(LadViewItem.Brush_Value_On);
                }
                DrawArrowDown8a(bmp, _px, _py, _cline, _colorbg);
            }

            // Swaps in the new bitmap and copies it into a WPF bitmap. source is assigned last, so
            // if any step throws, source keeps its previous value.
            void _func()
            {
                // Disposes the previous bitmap before the reference is overwritten; after that
                // nothing here can reach it.
                this.bitmap?.Dispose();
                this.bitmap = bmp;
                // Reads the pixels as premultiplied 32-bit ARGB, which has the same byte layout as
                // WPF's Pbgra32, so the bytes can be copied without any per-pixel conversion.
                System.Drawing.Imaging.BitmapData bitmapData = this.bitmap.LockBits(
                    new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadOnly,
                    System.Drawing.Imaging.PixelFormat.Format32bppPArgb
                );
                // At 96 dpi one bitmap pixel maps to one WPF device-independent unit, so the image
                // shows at the cell's nominal size.
                var _newsource = new WriteableBitmap(
                    bitmapData.Width, bitmapData.Height,
                    96, 96,
                    System.Windows.Media.PixelFormats.Pbgra32,
                    null
                );
                _newsource.Lock();
                // Copies Stride times Height bytes from the locked GDI+ buffer, using the same
                // stride on both sides, so any row padding is carried over unchanged.
                _newsource.WritePixels(
                    new System.Windows.Int32Rect(0, 0, bitmapData.Width, bitmapData.Height),
                    bitmapData.Scan0,
                    bitmapData.Stride * bitmapData.Height,
                    bitmapData.Stride
                );
                _newsource.Unlock();
                System.Windows.WPFExtends.HighestOptimize(_newsource,true);
                // A frozen bitmap is read-only and can be used from threads other than the one
                // that created it.
                _newsource.Freeze();
                // Unlocking comes after WritePixels has copied the data, so the GDI+ buffer is
                // still valid during the copy.
                bitmap.UnlockBits(bitmapData);

                source = _newsource;
            }
            // Reset takes the same lock, so clearing and swapping images cannot interleave. An
            // exception from the conversion goes to App.MW.ShowUnder instead of the caller.
            lock (this)
            {
                try
                {
                    _func();
                }
                catch (Exception ex)
                {
                    App.MW.ShowUnder(ex.Message);
                }
            }
        }
        #region ucategory
        /// <summary>
        /// Blend weights indexed [row][column]: 0 gives the line colour, 1 the background, and
        /// fractions mix the two.
        /// </summary>
        double[][] c66 = new double[][]
        {
            new double[] { 249d/255, 110/255d, 18/255d, 18/255d, 110/255d, 249d/255 },
            new double[] { 111/255d, 72/255d, 230/255d, 230/255d, 72/255d, 111/255d },
            new double[] { 18/255d, 230/255d, 1, 1, 230/255d, 18/255d },
            new double[] { 18/255d, 230/255d, 1, 1, 230/255d, 18/255d },
            new double[] { 111/255d, 72/255d, 230/255d, 230/255d, 72/255d, 111/255d },
            new double[] {249d/255, 110/255d, 18/255d,18/255d,110/255d,249d/255 }
        };
        double[][] t68 = new double[][]
        {
            new double[]{1,1,58d/255,191d/255,1,1},
            new double[]{1,112d/255,2d/255,25d/255,213d/255,1},
            new double[]{1,171d/255,75d/255,213d/255,171d/255,1 },
            new double[]{1,1,75d/255,213d/255,1,1 },
            new double[]{1,1,75d/255,213d/255,1,1 },
            new double[]{1,1,75d/255,213d/255,1,1 },
            new double[]{1,1,75d/255,213d/255,1,1 },
            new double[]{1,1,75d/255,213d/255,1,1 }
        };
        /// <summary>
        /// Ten rows by eight columns of blend weights, with the same 0 for line and 1 for
        /// background meaning, shared by the upward and downward glyph routines.
        /// </summary>
        double[][] t8a = new double[][]
        {
            new double[]{ 1,1,1, 128d/255, 128d/255, 1,1,1},
            new double[]{ 1,1, 128d/255, 0, 0, 128d/255, 1 ,1},
            new double[]{ 1,128d/255,0,0,0,0, 128d/255, 1 },
            new double[]{ 128d/255, 0,0,0,0,0,0, 128d/255},
            new double[]{ 1,1,1,0,0,1, 1 ,1 },
            new double[]{ 1,1,1,0,0,1,1,1 },
            new double[]{ 1,1,1,0,0,1,1,1 },
            new double[]{ 1,1,1,0,0,1,1,1 },
            new double[]{ 1,1,1,0,0,1,1,1 },
            new double[]{ 1,1,1,0,0,1,1,1 }
        };
        #endregion
        /// <summary>
        /// Each pixel is line + (background - line) × weight, per channel, with full alpha. A
        /// weight of 1 reproduces the background. Pixels go from (cx-3, cy-3) to (cx+2, cy+2), and
        /// the caller must keep that area inside the bitmap.
        /// </summary>
        private void DrawCircle66(D.Bitmap bmp, int cx, int cy, D.Color cline, D.Color cback)
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    byte _r = (byte)(cline.R + ((double)cback.R - cline.R) * c66[j][i]);
                        byte _g = (byte)(cline.G + ((double)cback.G - cline.G) * c66[j][i]);
                        byte _b = (byte)(cline.B + ((double)cback.B - cline.B) * c66[j][i]);
                        bmp.SetPixel(cx - 3 + i, cy - 3 + j, D.Color.FromArgb(255, _r, _g, _b));
                }
            }
        }
        private void DrawArrowUp68(D.Bitmap bmp, int cx, int cy, D.Color cline, D.Color cback)
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (j != 4)
                    {
                        byte _r = (byte)(cline.R + ((double)cback.R - cline.R) * t68[j][i]);
                        byte _g = (byte)(cline.G + ((double)cback.G - cline.G) * t68[j][i]);
                        byte _b = (byte)(cline.B + ((double)cback.B - cline.B) * t68[j][i]);
                        bmp.SetPixel(cx - 3 + i, cy - 4 + j, D.Color.FromArgb(255, _r, _g, _b));
                    }
                }
            }
        }

        /// <summary>
        /// Skips table row 5 and column 7, so 7 by 9 pixels are written. Pixel row cy, the row
        /// where the cell's horizontal wire lies when cy is _height/2, keeps whatever was drawn
        /// there.
        /// </summary>
        private void DrawArrowUp8a(D.Bitmap bmp, int cx, int cy, D.Color cline, D.Color cback)
        {
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (j != 5 && i!=7)
                    {
                        byte _r = (byte)(cline.R + ((double)cback.R - cline.R) * t8a[j][i]);
                        byte _g = (byte)(cline.G + ((double)cback.G - cline.G) * t8a[j][i]);
                        byte _b = (byte)(cline.B + ((double)cback.B - cline.B) * t8a[j][i]);
                        bmp.SetPixel(cx - 4 + i, cy - 5 + j, D.Color.FromArgb(255, _r, _g, _b));
                    }
                }
            }
        }
        private void DrawArrowDown68(D.Bitmap bmp, int cx, int cy, D.Color cline, D.Color cback)
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (j != 4)
                    {
                        byte _r = (byte)(cline.R + ((double)cback.R - cline.R) * t68[j][i]);
                        byte _g = (byte)(cline.G + ((double)cback.G - cline.G) * t68[j][i]);
                        byte _b = (byte)(cline.B + ((double)cback.B - cline.B) * t68[j][i]);
                        bmp.SetPixel(cx - 3 + i, cy + 4 - j, D.Color.FromArgb(255, _r, _g, _b));
                    }
                }
            }
        }

        /// <summary>
        /// Maps table row j to y = cy+5-j, so the table is mirrored vertically: row 0 lands at cy+5
        /// and row 9 at cy-4. Row 5, which would land on cy, is skipped as in the upward version.
        /// </summary>
        private void DrawArrowDown8a(D.Bitmap bmp, int cx, int cy, D.Color cline, D.Color cback)
        {
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (j != 5 && i!= 7)
                    {
                        byte _r = (byte)(cline.R + ((double)cback.R - cline.R) * t8a[j][i]);
                        byte _g = (byte)(cline.G + ((double)cback.G - cline.G) * t8a[j][i]);
                        byte _b = (byte)(cline.B + ((double)cback.B - cline.B) * t8a[j][i]);
                        bmp.SetPixel(cx - 4 + i, cy + 5 - j, D.Color.FromArgb(255, _r, _g, _b));
                    }
                }
            }
        }

        /// <summary>
        /// Disposes and clears both images under the instance lock. The next Source read then
        /// redraws at unit size with the current colours and insert mode.
        /// </summary>
        public void Reset()
        {
            lock(this)
            {
                bitmap?.Dispose();
                bitmap = null;
                source = null;
            }
        }
    }
}
