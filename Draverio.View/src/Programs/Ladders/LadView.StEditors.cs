/*
 * Keeps a pool of structured-text editors laid over the ladder or FBD view, one for each
 * structured-text block that is inside the current viewport, and sends "add unit" commands to the
 * right program model. ShowInsideStbs, HideOutsideStbs and HideAllStbs share three collections:
 * steditor_useds (editors in use), steditor_frees (editors free for reuse) and stb_visibleds
 * (blocks that have an editor). CV_Sts.Children is also indexed in step with steditor_useds.
 * LocateStb places an editor by hit-testing one on-screen cell of its unit and working back to the
 * unit's origin. Becoming visible starts two dispatcher timers and becoming hidden disposes them.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.UI;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.STLs;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Draverio.View.Programs.Ladders
{
    public partial class LadView : UserControl,
        ILadView
    {
        /// <summary>
        /// Builds a rectangle in the coordinates of related that covers the target block's text
        /// range from TargetSTB_TextStart to TargetSTB_TextStart + TargetSTB_TextCount. The start
        /// point uses the middle of its line and the end point the bottom of its line. Each point
        /// is moved by the text view's origin in related, less the scroll offsets, and then padded
        /// by 2 up and left and 4 down and right. It returns false with a default rect when any
        /// input is null, stview is not an StEditor, or either offset has no position.
        /// </summary>
        public bool SpotBoard_TargetSTB_Measure(ILadSpotBoardCore core, IStView stview, UIElement related, out Rect rect)
        {
            if (
                core != null &&
                core.TargetSTB != null &&
                stview != null &&
                related != null)
            {
                var _stview = stview as StEditor;
                var _tview = _stview?.CodeTextBox?.TextArea?.TextView;
                if (_tview != null)
                {
                    var _pstart = _stview.CodeTextBox.GetPositionFromOffset(core.TargetSTB_TextStart);
                    var _pend = _stview.CodeTextBox.GetPositionFromOffset(core.TargetSTB_TextStart + core.TargetSTB_TextCount);
                    if (_pstart.HasValue && _pend.HasValue)
                    {
                        var a = _tview.GetVisualPosition(
                            _pstart.Value,
                            ICSharpCode.AvalonEdit.Rendering.VisualYPosition.LineMiddle);
                        var b = _tview.GetVisualPosition(
                            _pend.Value,
                            ICSharpCode.AvalonEdit.Rendering.VisualYPosition.LineBottom);

                        // c is the text view's top-left corner in related. GetVisualPosition
                        // measures from the top of the document, so subtracting the scroll offsets
                        // turns those points into on-screen points.
                        var c = _tview.TranslatePoint(new Point(0, 0), related);

                        c.X -= _tview.HorizontalOffset;
                        c.Y -= _tview.VerticalOffset;

                        // Example: a=(10,20), b=(200,90), c=(100,50) after scrolling gives
                        // a=(108,68) and b=(304,144), so the rect is 196 by 76 at (108,68).
                        a += (Vector)c;
                        b += (Vector)c;
                        a.X -= 2;
                        a.Y -= 2;
                        b.X += 4;
                        b.Y += 4;

                        rect = new Rect(a, b);

                        return true;
                    }
                }
            }
            rect = default;
            return false;
        }

        /// <summary>
        /// STL and FBD programs get a unit type of their own kind, matched by the shared E value,
        /// and go to their own overloads. Other programs go to S7Lad when it exists and to Lad
        /// otherwise. IsInsertMode picks insert or append.
        /// </summary>
        public void CmdAdd(ILadUnitType type)
        {
            if (type == null) { return; }
            if (Lad == null) { return; }
            if (Lad?.ProgType == Enum_ProgramType.STL)
            {
                CmdAdd(StlUnitType.Get(type.E));
                return;
            }
            if (Lad?.ProgType == Enum_ProgramType.FBD)
            {
                CmdAdd(FbdUnitType.Get(type.E));
                return;
            }
            if (S7Lad != null)
            {
                if (IsInsertMode)
                {
                    S7Lad.CmdInsertU(type);
                }
                else
                {
                    S7Lad.CmdAddU(type);
                }
            }
            else
            {
                if (IsInsertMode)
                {
                    Lad.CmdInsertU(type);
                }
                else
                {
                    Lad.CmdAddU(type);
                }
            }
        }

        /// <summary>
        /// If the program is not STL, this falls back to the ladder type. The ladder overload
        /// dispatches on program type again, so an FBD program ends up in the FBD overload.
        /// </summary>
        public void CmdAdd(IStlUnitType type)
        {
            if (type == null) { return; }
            if (Lad == null) { return; }
            if (Lad?.ProgType != Enum_ProgramType.STL)
            {
                CmdAdd(type.LadType);
                return;
            }
            if (IsInsertMode)
            {
                Lad.CmdInsertU(type);
            }
            else
            {
                Lad.CmdAddU(type);
            }
        }

        /// <summary>
        /// Same rule as the STL overload: for a program that is not FBD, it goes back to the ladder
        /// type and re-dispatches.
        /// </summary>
        public void CmdAdd(IFbdUnitType type)
        {
            if (type == null) { return; }
            if (Lad == null) { return; }
            if (Lad?.ProgType != Enum_ProgramType.FBD)
            {
                CmdAdd(type.LadType);
                return;
            }
            if (IsInsertMode)
            {
                Lad.CmdInsertU(type);
            }
            else
            {
                Lad.CmdAddU(type);
            }
        }


        /// <summary>
        /// Adds the unit with arguments. isrisingedge picks the ...UP variants and IsInsertMode
        /// picks insert or add. Only the Lad branch checks for null, so the S7Lad branch runs even
        /// when Lad is null.
        /// </summary>
        public void CmdAdd(ILadUnitType type, IList<string> args, bool isrisingedge)
        {
            if (type == null) { return; }
            if (Lad?.ProgType == Enum_ProgramType.STL)
            {
                CmdAdd(StlUnitType.Get(type.E), args, isrisingedge);
                return;
            }
            if (Lad?.ProgType == Enum_ProgramType.FBD)
            {
                CmdAdd(FbdUnitType.Get(type.E), args, isrisingedge);
                return;
            }

            if (S7Lad != null)
            {
                if (IsInsertMode)
                {
                    if(isrisingedge)
                    {
                        S7Lad.CmdInsertUP(type, args);
                    }
                    else
                    {
                        S7Lad.CmdInsertU(type, args);
                    }
                }
                else
                {
                    if (isrisingedge)
                    {
                        S7Lad.CmdAddUP(type, args);
                    }
                    else
                    {
                        S7Lad.CmdAddU(type, args);
                    }
                }
            }
            else
            {
                if (Lad == null) { return; }
                if (IsInsertMode)
                {
                    if (isrisingedge)
                    {
                        Lad.CmdInsertUP(type, args);
                    }
                    else
                    {
                        Lad.CmdInsertU(type, args);
                    }
                }
                else
                {
                    if (isrisingedge)
                    {
                        Lad.CmdAddUP(type, args);
                    }
                    else
                    {
                        Lad.CmdAddU(type, args);
                    }
                }
            }
        }

        /// <summary>
        /// For a program that is not STL, this sends the arguments and the edge flag on to the
        /// ladder overload, which re-dispatches by program type.
        /// </summary>
        public void CmdAdd(IStlUnitType type, IList<string> args, bool isrisingedge)
        {
            if (type == null) { return; }
            if (Lad == null) { return; }
            if (Lad?.ProgType != Enum_ProgramType.STL)
            {
                CmdAdd(type.LadType, args, isrisingedge);
                return;
            }
            if (IsInsertMode)
            {
                if (isrisingedge)
                {
                    Lad.CmdInsertUP(type, args);
                }
                else
                {
                    Lad.CmdInsertU(type, args);
                }
            }
            else
            {
                if (isrisingedge)
                {
                    Lad.CmdAddUP(type, args);
                }
                else
                {
                    Lad.CmdAddU(type, args);
                }
            }
        }

        /// <summary>
        /// Mirrors the STL overload for FBD programs, with the same four choices between insert or
        /// add and rising-edge or plain.
        /// </summary>
        public void CmdAdd(IFbdUnitType type, IList<string> args, bool isrisingedge)
        {
            if (type == null) { return; }
            if (Lad == null) { return; }
            if (Lad.ProgType != Enum_ProgramType.FBD)
            {
                CmdAdd(type.LadType, args, isrisingedge);
                return;
            }
            if (IsInsertMode)
            {
                if (isrisingedge)
                {
                    Lad.CmdInsertUP(type, args);
                }
                else
                {
                    Lad.CmdInsertU(type, args);
                }
            }
            else
            {
                if (isrisingedge)
                {
                    Lad.CmdAddUP(type, args);
                }
                else
                {
                    Lad.CmdAddU(type, args);
                }
            }
        }

        /// <summary>
        /// Acts only on a plain ladder program with no S7Lad and does nothing otherwise. It always
        /// inserts, whatever IsInsertMode is, and does nothing when Lad is null.
        /// </summary>
        public void CmdAdd(ILadUnitType type, IList<string> args, Enum_LogicalRelation logic)
        {
            if (type == null) { return; }
            if (Lad?.ProgType == Enum_ProgramType.STL)
            {
                return;
            }
            if (Lad?.ProgType == Enum_ProgramType.FBD)
            {
                return;
            }
            if (S7Lad != null)
            {
                return;
            }
            Lad?.CmdInsertU(type, args, logic);
        }

        /// <summary>
        /// Returns true when the unit lies outside the viewport, false when it is inside or the
        /// program type is not Lad or FBD, and null when the unit has no parent net or an FBD unit
        /// has no FbdUnit. Nets outside N0..N1 are outside. Columns are tested against X0..X1 in
        /// every net. Y0 applies only to the first net and Y1 only to the last.
        /// </summary>
        protected bool? CheckOutsideStb(ILadViewportReport viewport, ILadUnit unit)
        {
            var net = unit?.Parent;
            if (net == null)
            {
                return null;
            }
            if (net.ID < viewport.N0)
            {
                return true;
            }
            if (net.ID > viewport.N1)
            {
                return true;
            }
            switch (net.Parent?.ProgType)
            {
                case Enum_ProgramType.Lad:
                    // The last column a unit covers is X + Width - 1. Example: X=3 and Width=2
                    // cover columns 3 and 4, so with X0=5 the unit is outside.
                    if (unit.X + unit.Width - 1 < viewport.X0)
                    {
                        return true;
                    }
                    if (unit.X > viewport.X1)
                    {
                        return true;
                    }
                    // Nets strictly between the first and last visible net show every row, so no
                    // row test is needed.
                    if (net.ID > viewport.N0 && net.ID < viewport.N1)
                    {
                        return false;
                    }
                    if (net.ID == viewport.N0 && unit.Y + unit.Height - 1 < viewport.Y0)
                    {
                        return true;
                    }
                    if (net.ID == viewport.N1 && unit.Y > viewport.Y1)
                    {
                        return true;
                    }
                    break;
                case Enum_ProgramType.FBD:
                    // FBD layout coordinates come from FbdUnit, not from the ladder unit. Without
                    // FbdUnit the position is unknown.
                    if (unit.FbdUnit == null)
                    {
                        return null;
                    }
                    if (unit.FbdUnit.X + unit.FbdUnit.Width - 1 < viewport.X0)
                    {
                        return true;
                    }
                    if (unit.FbdUnit.X > viewport.X1)
                    {
                        return true;
                    }
                    if (net.ID > viewport.N0 && net.ID < viewport.N1)
                    {
                        return false;
                    }
                    if (net.ID == viewport.N0 && unit.FbdUnit.Y + unit.FbdUnit.Height - 1 < viewport.Y0)
                    {
                        return true;
                    }
                    if (net.ID == viewport.N1 && unit.FbdUnit.Y > viewport.Y1)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Places the editor over its unit in CV_Sts. It searches the unit's cells, row by row,
        /// then column, then sub-row, for one the viewport reports as inside and whose hit-test UI
        /// element is arranged. It then subtracts that cell's offset from the unit's top-left
        /// corner. If no such cell is found, the editor stays where it is.
        /// </summary>
        protected void LocateStb(StEditor steditor)
        {
            var lad = Lad;
            if (lad == null)
            {
                return;
            }
            var unit = (steditor.Core as ISTB)?.Parent;
            var net = unit?.Parent;
            // The viewport is worked out before the null check on the net, and the Lad branch uses
            // it for every cell test.
            var viewport = _AnalyzeViewport(lad);
            if (net == null)
            {
                return;
            }
            switch (lad.ProgType)
            {
                case Enum_ProgramType.Lad:
                    {
                        LadScanItem i = null;
                        UIElement hit = null;
                        // Each ladder unit row is three sub-rows of UnitHeight, so a unit Height
                        // rows tall needs Height * 3 * UnitHeight, plus each row's comment height
                        // when comments are shown.
                        double s_width = unit.Width * LadViewItem.UnitWidth;
                        double s_height = unit.Height * LadViewItem.UnitHeight * 3;
                        double s_offset_x = 0;
                        double s_offset_s = 0;
                        // The loop keeps going after a hit so that every row's comment height is
                        // added to s_height. Only the rows above the hit row add to the vertical
                        // offset.
                        for (int yy = unit.Y; yy < unit.Y + unit.Height; yy++)
                        {
                            if (hit == null)
                            {
                                for (int xx = unit.X; xx < unit.X + unit.Width; xx++)
                                {
                                    if (hit != null)
                                    {
                                        break;
                                    }
                                    for (int yy0 = 0; yy0 < 3; yy0++)
                                    {
                                        if (hit != null)
                                        {
                                            break;
                                        }
                                        // Only cells the viewport reports as inside are
                                        // hit-tested.
                                        if (viewport.Inside(net.ID, xx, yy, yy0))
                                        {
                                            //forward
                                            i = new LadScanItem(Enum_ILadScanItem.Unit, lad);
                                            i.Net = net;
                                            i.X = xx;
                                            i.Y = yy;
                                            i.YI = yy0;
                                            //scan item to pos
                                            var x = LadScanner.GetX(i);
                                            var y = LadScanner.GetY(i);
                                            //hit test
                                            hit = UI_In.HitLogic(x, y)?.HitUI;
                                            if (hit != null)
                                            {
                                                // A hit element whose arrangement is not valid is
                                                // dropped, so the search goes on to the next cell or
                                                // sub-row.
                                                if (hit.IsArrangeValid == false)
                                                {
                                                    hit = null;
                                                }
                                                else
                                                {
                                                    // Example: unit at Y=4 with the hit at yy=5, xx=X+1,
                                                    // yy0=2 and comments off. Then s_offset_s is
                                                    // 3*UnitHeight for row 4 plus 2*UnitHeight =
                                                    // 5*UnitHeight, and s_offset_x is one UnitWidth.
                                                    s_offset_x = (xx - unit.X) * LadViewItem.UnitWidth;
                                                    s_offset_s += (yy0) * LadViewItem.UnitHeight;
                                                    break;
                                                }
                                            }
                                            //end hit test
                                        }
                                    }
                                }
                            }

                            // A row with no hit lies fully above the found cell, so its three
                            // sub-rows count toward the offset.
                            if (hit == null)
                            {
                                s_offset_s += LadViewItem.UnitHeight * 3;
                            }

                            if ((lad.ShowMode & Enum_ShowMode.Comment) != 0)
                            {
                                var row = net[yy];
                                s_height += row.CommentHeight;
                                if (hit == null)
                                {
                                    s_offset_s += row.CommentHeight;
                                }
                            }
                        }
                        if (hit == null || hit.IsArrangeValid == false)
                        {
                            return;
                        }
                        // The hit cell's origin on the canvas, less the offsets, gives the unit's
                        // top-left corner on the canvas.
                        var hpos = hit.TranslatePoint(new Point(0, 0), CV_Sts);
                        Canvas.SetLeft(steditor, hpos.X - s_offset_x);
                        Canvas.SetTop(steditor, hpos.Y - s_offset_s);
                        steditor.Width = s_width;
                        steditor.Height = s_height;
                    }
                    break;
                case Enum_ProgramType.FBD:
                    {
                        Draverio.View.Programs.FBDs.FbdScanItem i = null;
                        UIElement hit = null;
                        // FBD rows are one UnitHeight each. The yy0 loop only changes the Inside
                        // check; the scan item and the offset ignore it.
                        double s_width = unit.FbdUnit.Width * LadViewItem.UnitWidth;
                        double s_height = unit.FbdUnit.Height * LadViewItem.UnitHeight;
                        double s_offset_x = 0;
                        double s_offset_s = 0;
                        for (int yy = unit.FbdUnit.Y; yy < unit.FbdUnit.Y + unit.FbdUnit.Height; yy++)
                        {
                            if (hit == null)
                            {
                                for (int xx = unit.FbdUnit.X; xx < unit.FbdUnit.X + unit.FbdUnit.Width; xx++)
                                {
                                    if (hit != null)
                                    {
                                        break;
                                    }
                                    for (int yy0 = 0; yy0 < 3; yy0++)
                                    {
                                        if (hit != null)
                                        {
                                            break;
                                        }
                                        if (viewport.Inside(net.ID, xx, yy, yy0))
                                        {
                                            //forward
                                            i = new Draverio.View.Programs.FBDs.FbdScanItem(Enum_IFbdScanItem.Unit, lad.Fbd);
                                            i.FbdNet = net.FbdNet;
                                            i.X = xx;
                                            i.Y = yy;
                                            //scan item to pos
                                            var x = LadScanner.GetX(i);
                                            var y = LadScanner.GetY(i);
                                            //hit test
                                            hit = UI_In.HitLogic(x, y)?.HitUI;
                                            if (hit != null)
                                            {
                                                if (hit.IsArrangeValid == false)
                                                {
                                                    hit = null;
                                                }
                                                else
                                                {
                                                    s_offset_x = (xx - unit.FbdUnit.X) * LadViewItem.UnitWidth;
                                                    break;
                                                }
                                            }
                                            //end hit test
                                        }
                                    }
                                }
                            }

                            if (hit == null)
                            {
                                // Each FBD row above the hit row adds one UnitHeight, plus its
                                // comment height below.
                                s_offset_s += LadViewItem.UnitHeight;
                            }

                            if ((lad.ShowMode & Enum_ShowMode.Comment) != 0)
                            {
                                var row = net.FbdNet[yy];
                                s_height += row.CommentHeight;
                                if (hit == null)
                                {
                                    s_offset_s += row.CommentHeight;
                                }
                            }
                        }
                        if (hit != null && hit.IsArrangeValid)
                        {
                            var hpos = hit.TranslatePoint(new Point(0, 0), CV_Sts);
                            Canvas.SetLeft(steditor, hpos.X - s_offset_x);
                            Canvas.SetTop(steditor, hpos.Y - s_offset_s);
                            steditor.Width = s_width;
                            steditor.Height = s_height;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Places every in-use editor again against the current layout.
        /// </summary>
        protected void LocateVisibledStbs()
        {
            foreach (var e in steditor_useds)
            {
                LocateStb(e);
            }
        }

        /// <summary>
        /// Clears each editor's Core and moves all in-use editors to the free pool so
        /// ShowInsideStbs can reuse them. It also empties the visible-block set and the canvas, so
        /// the next ShowInsideStbs builds everything again.
        /// </summary>
        protected void HideAllStbs()
        {
            foreach (var e in steditor_useds)
            {
                e.Core = null;
            }
            steditor_useds.Reverse();
            steditor_frees.AddRange(steditor_useds);
            steditor_useds.Clear();
            stb_visibleds.Clear();
            CV_Sts.Children.Clear();
        }

        /// <summary>
        /// Removes the editors whose unit CheckOutsideStb reports as outside and returns them to
        /// the free pool. A null result keeps the editor. RemoveAt(i) on CV_Sts.Children relies on
        /// the children being in the same order as steditor_useds, as ShowInsideStbs and
        /// HideAllStbs keep them.
        /// </summary>
        protected void HideOutsideStbs()
        {
            if (Lad == null)
            {
                return;
            }
            var viewport = _AnalyzeViewport(Lad);
            for (int i = 0; i < steditor_useds.Count(); i++)
            {
                var e = steditor_useds[i];
                var stb = e.Core as ISTB;
                var unit = stb?.Parent;
                bool? b = CheckOutsideStb(viewport, unit);
                if (b == true)
                {
                    e.Core = null;
                    CV_Sts.Children.RemoveAt(i);
                    steditor_useds.RemoveAt(i);
                    steditor_frees.Add(e);
                    stb_visibleds.Remove(stb);
                    // Removal moves the next editor into slot i, so i is stepped back to avoid
                    // skipping it.
                    i--;
                }
            }
        }

        /// <summary>
        /// Walks every cell in the viewport: nets N0..N1 and columns X0..X1, starting at row Y0 in
        /// the first net and stopping after row Y1 in the last. Each block found that has no editor
        /// yet gets one from the free pool, or a new one, and is then placed. Because of the
        /// stb_visibleds check, a block spanning several cells gets a single editor.
        /// </summary>
        protected void ShowInsideStbs()
        {
            var lad = Lad;
            if (lad == null)
            {
                return;
            }
            var viewport = _AnalyzeViewport(lad);
            // Clears the flag that ShowInsideStbsAsync sets.
            iswaitingshowsstb = false;
            for (int nid = viewport.N0; nid <= viewport.N1; nid++)
            {
                var net = lad[nid];
                if (net != null)
                {
                    for (int uy = 0; uy < net.Height; uy++)
                    {
                        if (nid == viewport.N0 && uy < viewport.Y0)
                        {
                            // Jumps ahead to the first visible row of the first net. The loop's
                            // uy++ then carries on from there.
                            uy = viewport.Y0;
                        }
                        if (nid == viewport.N1 && uy > viewport.Y1)
                        {
                            break;
                        }
                        for (int ux = viewport.X0; ux <= viewport.X1; ux++)
                        {
                            var stb = net.GetU(ux, uy)?.Ex as ISTB;
                            if (stb != null && stb_visibleds.Contains(stb) == false)
                            {
                                // Reuses the last free editor. Only a new editor gets the
                                // mouse-down handler, so a reused one is not subscribed twice.
                                var editor = steditor_frees.LastOrDefault();
                                if (editor == null)
                                {
                                    editor = new StEditor();
                                    editor.CodeTextBox.PreviewMouseDown += StEditor_MouseDown;
                                }
                                else
                                {
                                    steditor_frees.RemoveAt(steditor_frees.Count() - 1);
                                }
                                // IsMonitor follows App.MW.IsMonitor one way, the same binding
                                // CreateStEditor sets.
                                BindingOperations.SetBinding(editor, StEditor.IsMonitorProperty, new Binding()
                                {
                                    Source = App.MW,
                                    Path = new PropertyPath("IsMonitor"),
                                    Mode = BindingMode.OneWay
                                });
                                editor.Core = stb;
                                steditor_useds.Add(editor);
                                CV_Sts.Children.Add(editor);
                                stb_visibleds.Add(stb);
                                LocateStb(editor);
                                editor.IsShowedInTab = App.MW.MainTab.Item_IsShowing(stb);
                                editor.ContextMenu = stbmenu;
                                // Applies an offset that SetOffsetInStb saved while this block had
                                // no editor. That call now finds the editor just added and clears
                                // the saved request.
                                if (_stb_setofs != null && _stb_setofs == stb)
                                {
                                    SetOffsetInStb(stb, _stb_setofs_start, _stb_setofs_count);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only sets iswaitingshowsstb. ShowInsideStbs clears the flag when it runs.
        /// </summary>
        protected void ShowInsideStbsAsync()
        {
            iswaitingshowsstb = true;
        }

        /// <summary>
        /// Calls CodeBack on every in-use editor. Free editors are not touched.
        /// </summary>
        public void StbCodeBack()
        {
            foreach (var e in steditor_useds)
            {
                e.CodeBack();
            }
        }

        /// <summary>
        /// Calls CodeReload on every in-use editor.
        /// </summary>
        public void StbCodeReload()
        {
            foreach (var e in steditor_useds)
            {
                e.CodeReload();
            }
        }
        /// <summary>
        /// Reloads only the editors whose Core is this block, compared by reference.
        /// </summary>
        public void StbCodeReload(Draverio.Common.Programs.Ladders.ISTB stb)
        {
            foreach (var e in steditor_useds)
            {
                if (e.Core == stb)
                {
                    e.CodeReload();
                }
            }
        }

        /// <summary>
        /// Refreshes IsShowedInTab from the main tab for each in-use editor. Editors whose Core is
        /// not an ISTB are skipped.
        /// </summary>
        public void CheckoutStbIsShowedInTab()
        {
            foreach (StEditor se in steditor_useds)
            {
                var st = se.Core as ISTB;
                if (st != null)
                {
                    se.IsShowedInTab = App.MW.MainTab.Item_IsShowing(st);
                }
            }
        }

        /// <summary>
        /// Returns the error under the mouse from the first in-use editor that has both a Core and
        /// a MouseHitError, and gives out its block. Returns null for both when none matches.
        /// </summary>
        public IStError StbMouseHitError(out ISTB stb)
        {
            foreach (StEditor se in steditor_useds)
            {
                if (se.Core != null && se.MouseHitError != null)
                {
                    stb = se.Core as ISTB;
                    return se.MouseHitError;
                }
            }
            stb = null;
            return null;
        }
        
        /// <summary>
        /// Makes an editor that is not in the pool or on the canvas. It gets the IsMonitor binding
        /// but not the mouse-down handler that pooled editors get.
        /// </summary>
        public IStView CreateStEditor()
        {
            var editor = new StEditor();
            BindingOperations.SetBinding(editor, StEditor.IsMonitorProperty, new Binding()
            {
                Source = App.MW,
                Path = new PropertyPath("IsMonitor"),
                Mode = BindingMode.OneWay
            });
            return editor;
        }

        /// <summary>
        /// Searches only in-use editors, so it returns null for a block that is not shown at
        /// present.
        /// </summary>
        public IStView GetStEditor(ISTB stb)
        {
            return steditor_useds.FirstOrDefault((StEditor _editor) =>
            {
                return _editor.Core == stb;
            });
        }

        /// <summary>
        /// When App.MC.GXW3Pro is set, the call goes to the active item of App.GXW3LV. Otherwise an
        /// in-use editor for the block takes the offset and any saved request is cleared. If there
        /// is no such editor, the request is saved for ShowInsideStbs; -1 and 0 mean nothing is
        /// saved.
        /// </summary>
        public void SetOffsetInStb(ISTB stb, int start, int count)
        {
            if(App.MC.GXW3Pro != null)
            {
                App.GXW3LV.ActivedItem?.SetOffsetInStb(stb, start, count);
                return;
            }

            StEditor editor = steditor_useds.FirstOrDefault((StEditor _editor) =>
            {
                return _editor.Core == stb;
            });
            if (editor != null)
            {
                editor.SetOffset(start, count);
                _stb_setofs = null;
                _stb_setofs_start = -1;
                _stb_setofs_count = 0;
                return;
            }
            _stb_setofs = stb;
            _stb_setofs_start = start;
            _stb_setofs_count = count;
        }

        /// <summary>
        /// Starts timers on the change from hidden to visible and disposes them on the change from
        /// visible to hidden, so each visible period has one pair. The hide branch uses timer and
        /// timer_5s, which the show branch set.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    MouseExtension.ListenDragBegin(this);
                    {
                        // OnTimer runs every 10 ms at Normal priority. OnTimer5s runs every 5
                        // seconds at ApplicationIdle priority.
                        timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                        timer.Interval = TimeSpan.FromMilliseconds(10);
                        timer.Tick += OnTimer;
                        timer.Start();
                    }
                    timer_5s = App.MW.CreateDispatcherTimer(DispatcherPriority.ApplicationIdle);
                    timer_5s.Interval = TimeSpan.FromSeconds(5);
                    timer_5s.Tick += OnTimer5s;
                    timer_5s.Start();
                    var win = Window.GetWindow(this);
                    // A window with no parent and no owner means the view is docked. It is not
                    // floating and CV_Out_CastOut runs. Any other case, including no window at
                    // all, counts as floating.
                    if (win != null &&
                        win.Parent == null &&
                        win.Owner == null)
                    {
                        IsFloating = false;
                        CV_Out_CastOut();
                    }
                    else
                    {
                        IsFloating = true;
                    }
                }
                else
                if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                {
                    MouseExtension.ListenDragEnd(this);
                    {
                        timer.Tick -= OnTimer;
                        App.MW.DisposeDispatcherTimer(timer);
                        timer = null;
                    }
                    {
                        timer_5s.Tick -= OnTimer5s;
                        App.MW.DisposeDispatcherTimer(timer_5s);
                        timer_5s = null;
                    }
                    // CV_Out_HideAll runs after both timers are unhooked and disposed.
                    CV_Out_HideAll();
                }
            }
        }

        /// <summary>
        /// Takes keyboard focus as a cue to become App.LV's active item, but only if no item is
        /// active. An existing active item is not replaced.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);
            if (App.LV.ActivedItem == null)
            {
                App.LV.ActivedItem = this;
            }
        }
    }
}
