/*
 * Runs once per timer tick and moves every overlay of the editor so it follows the logic element
 * it belongs to. For each overlay a grid cell is found from the selected scan item or from the
 * overlay's DataContext through LadScanner, UI_In.HitLogic turns that cell into the rendered
 * element, and the element's screen point becomes pos, from MW.GetPos when docked or relative to
 * CV_Out when floating. Open overlays step their Tick toward TickMax and closed ones step toward
 * zero, which drives their open and close animation. The local pos is shared by the sections in
 * order, so later sections see whatever earlier ones last wrote into it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using static Draverio.Common.App;

namespace Draverio.View.Programs.Ladders
{
	#region Class "LadView"
	public partial class LadView : UserControl, ILadView
	{
		#region OnTimer
		/// <summary>
		/// Neither sender nor e is read. All input comes from the view's selection, its open flags,
		/// MouseStatus and MouseData, and the only output is the state written back to the overlay
		/// controls.
		/// </summary>
		private void OnTimer(object sender, EventArgs e)
		{
			// Any of the three selections may be null. When more than one is set, the later
			// assignments of x and y win, so FBD overrides STL, which overrides Ladder.
			ILadScanItem item_Lad = this.GetSelectedLadScanItem();
			IStlScanItem item_Stl = this.GetSelectedStlScanItem();
			IFbdScanItem item_Fbd = this.GetSelectedFbdScanItem();
			UIElement ui = null;
			Point pos = new Point();
			// With nothing selected, ui stays null, and the block below then closes the selector,
			// line, value box and bool overlays.
			if (item_Lad != null || item_Stl != null || item_Fbd != null)
			{
				int x = 0;
				int y = 0;
				if (item_Lad != null)
				{
					x = LadScanner.GetX(item_Lad);
					y = LadScanner.GetY(item_Lad);
				}
				if (item_Stl != null)
				{
					x = LadScanner.GetX(item_Stl);
					y = LadScanner.GetY(item_Stl);
				}
				if (item_Fbd != null)
				{
					x = LadScanner.GetX(item_Fbd);
					y = LadScanner.GetY(item_Fbd);
				}
				// HitLogic may find nothing. The null-conditional then leaves ui null, which
				// counts the same as having no element.
				ui = this.UI_In.HitLogic(x, y)?.HitUI;
				// When floating, any non-null UIElement is translated, but when docked only a
				// FrameworkElement is measured. A hit that is not a FrameworkElement still closes
				// the four overlays below.
				if (ui is FrameworkElement && !IsFloating) pos = MW.GetPos(4, (FrameworkElement)ui);
				else if (IsFloating && ui != null) pos = ui.TranslatePoint(new Point(0, 0), this.CV_Out);
			}
			// Only these four flags depend on the selection hit. The title box and comment box
			// work out their own hit further down.
			if (!(ui is FrameworkElement))
			{
				IsSelectorOpened = false;
				IsLineOpened = false;
				IsValBoxOpened = false;
				IsBoolOpened = false;
			}
			if (IsSelectorOpened)
			{
				// Target moves only while the selector is open. After it closes it keeps its last
				// point while Tick counts down.
				UI_Selector.Target = pos;
			}
			// Tick rises by 10 while open and falls by 10 while closed, clamped to 0..TickMax.
			// Example with TickMax 100: open at 95 gives min(100,105)=100, and closed at 5 gives
			// max(0,-5)=0.
			UI_Selector.Tick = Math.Max(0, Math.Min(UI_Selector.TickMax, UI_Selector.Tick + (IsSelectorOpened ? 10 : -10)));
			// TickSub only grows here, by 10 up to TickMax, whether or not the selector is open.
			UI_Selector.TickSub = Math.Min(UI_Selector.TickSub + 10, UI_Selector.TickMax);
			if (IsLineOpened)
			{
				UI_Line.Target = pos;
			}
			UI_Line.Tick = Math.Max(0, Math.Min(UI_Line.TickMax, UI_Line.Tick + (IsLineOpened ? 10 : -10)));
			// The list's tick follows UI_Line.IsListOpened, not IsLineOpened, so the list can
			// close while the line overlay stays open.
			UI_Line.TickList = Math.Max(0, Math.Min(UI_Line.TickMax, UI_Line.TickList + (UI_Line.IsListOpened ? 10 : -10)));
			// IsFreezed stays true across the RectOut, RectIn, Tick and TickList assignments below
			// and is cleared only after all of them.
			UI_ValBox.IsFreezed = true;
			if (IsValBoxOpened)
			{
				if (item_Lad != null)
				{
					// For a ladder item, RectOut covers the whole unit, starting ty above pos.
					// RectIn marks the one row at offset ty inside it. Example with YI=2, HI=3 and
					// UnitHeight=20: RectOut starts 40 above pos and is 62 high, and RectIn is at
					// y=40 and 22 high.
					double ty = item_Lad.YI * LadViewItem.UnitHeight;
					double width = LadViewItem.UnitWidth;
					double height = item_Lad.HI * LadViewItem.UnitHeight;
					UI_ValBox.RectOut = new Rect(pos.X, pos.Y - ty, width, height + 2);
					UI_ValBox.RectIn = new Rect(0, ty, width, LadViewItem.UnitHeight + 2);
				}
				if (item_Stl != null)
				{
					// STL and FBD items span one cell, so RectIn fills the whole of RectOut.
					double width = LadViewItem.UnitWidth;
					double height = LadViewItem.UnitHeight;
					UI_ValBox.RectOut = new Rect(pos.X, pos.Y, width, height + 2);
					UI_ValBox.RectIn = new Rect(0, 0, width, height + 2);
				}
				if (item_Fbd != null)
				{
					double width = LadViewItem.UnitWidth;
					double height = LadViewItem.UnitHeight;
					UI_ValBox.RectOut = new Rect(pos.X, pos.Y, width, height + 2);
					UI_ValBox.RectIn = new Rect(0, 0, width, height + 2);
				}
			}
			// The value box opens at 2 per tick but closes at 10. With TickMax 20 it takes 10
			// ticks to open and 2 to close.
			UI_ValBox.Tick = Math.Max(0, Math.Min(UI_ValBox.TickMax, UI_ValBox.Tick + (IsValBoxOpened ? 2 : -10)));
			UI_ValBox.TickList = Math.Max(0, Math.Min(UI_ValBox.TickMax, UI_ValBox.TickList + (UI_ValBox.IsListOpened ? 2 : -10)));
			UI_ValBox.IsFreezed = false;
			// The title box ignores the selection. Each tick it rebuilds a scan item from its own
			// DataContext and overwrites the item_* locals with it.
			if (IsTitleBoxOpened)
			{
				int x = 0;
				int y = 0;
				// For a program context the switch uses ctx.ProgType. Any other type leaves x and
				// y at 0.
				if (UI_TitleBox.DataContext is ILad)
				{
					ILad ctx = (ILad)UI_TitleBox.DataContext;
					switch (ctx?.ProgType)
					{
						case Enum_ProgramType.Ladder:
							item_Lad = new LadScanItem(Enum_ILadScanItem.ProgramTitle, ctx);
							x = LadScanner.GetX(item_Lad);
							y = LadScanner.GetY(item_Lad);
							break;
						case Enum_ProgramType.Stl:
							item_Stl = new Draverio.View.Programs.STLs.StlScanItem(Draverio.Common.Programs.STLs.Enum_IStlScanItem.ProgramTitle, ctx.Stl);
							x = LadScanner.GetX(item_Stl);
							y = LadScanner.GetY(item_Stl);
							break;
						case Enum_ProgramType.FBD:
							item_Fbd = new Draverio.View.Programs.FBDs.FbdScanItem(Enum_IFbdScanItem.ProgramTitle, ctx.Fbd);
							x = LadScanner.GetX(item_Fbd);
							y = LadScanner.GetY(item_Fbd);
							break;
					}
				}
				if (UI_TitleBox.DataContext is ILadNet)
				{
					ILadNet ctx = (ILadNet)UI_TitleBox.DataContext;
					// For a network context the switch uses this view's Lad.ProgType, not the
					// context. If DataContext is both ILad and ILadNet, this block overwrites x
					// and y.
					switch (Lad?.ProgType)
					{
						case Enum_ProgramType.Ladder:
							item_Lad = new LadScanItem(Enum_ILadScanItem.NetworkTitle, ctx);
							x = LadScanner.GetX(item_Lad);
							y = LadScanner.GetY(item_Lad);
							break;
						case Enum_ProgramType.Stl:
							item_Stl = new Draverio.View.Programs.STLs.StlScanItem(Draverio.Common.Programs.STLs.Enum_IStlScanItem.NetworkTitle, ctx.StlNet);
							x = LadScanner.GetX(item_Stl);
							y = LadScanner.GetY(item_Stl);
							break;
						case Enum_ProgramType.FBD:
							item_Fbd = new Draverio.View.Programs.FBDs.FbdScanItem(Enum_IFbdScanItem.NetworkTitle, ctx.FbdNet);
							x = LadScanner.GetX(item_Fbd);
							y = LadScanner.GetY(item_Fbd);
							break;
					}
				}
				ui = this.UI_In.HitLogic(x, y)?.HitUI;
				if (!(ui is FrameworkElement) && UI_TitleBox.DataContext is ILadNet)
				{
					ILadNet ctx = (ILadNet)UI_TitleBox.DataContext;
					// If the title row itself has no element, the rows below it are tried in turn.
					// With CommentLines.Count 3 it tries y+1 and y+2. If ctx is null, the lifted
					// comparison is false and the loop does not run.
					for (int i = 1; i < ctx?.CommentLines.Count; i++)
					{
						ui = this.UI_In.HitLogic(x, y + i)?.HitUI;
						if (ui is FrameworkElement)
							break;
					}
				}
				// The title box closes itself when no row was hit. Otherwise pos is taken from the
				// hit element, docked or floating.
				if (!(ui is FrameworkElement))
					IsTitleBoxOpened = false;
				else if (!IsFloating) pos = MW.GetPos(4, (FrameworkElement)ui);
				else pos = ui.TranslatePoint(new Point(0, 0), this.CV_Out);
				if (IsTitleBoxOpened)
				{
					UI_TitleBox.Target = pos;
				}
			}
			// The comment box works out its own cell from the value in its DataContext. Unlike the
			// other overlays, it only uses MW.GetPos and has no floating branch.
			if (IsCommentOpened)
			{
				int x = 0;
				int y = 0;
				if (UI_Comment.DataContext is ILadVal)
				{
					ILadVal ctx = (ILadVal)UI_Comment.DataContext;
					// The null-conditional chain leaves net null when the value or its unit is
					// missing, and then x and y stay 0.
					ILadUnit unit = ctx?.Parent;
					ILadNet net = unit?.Parent;
					if (net != null)
					{
						switch (Lad?.ProgType)
						{
							case Enum_ProgramType.Ladder:
								// For coil units when MC.S7Pro is set, Coil and ErrorCoil
								// values anchor one column left of the unit and other
								// values one column right of it. In every other case the anchor is
								// the unit's own column. The row is always the unit's bottom row.
								if (MC.S7Pro != null && unit.Type.Shape.E == Enum_ILadUnitShape.Output)
								{
									if (ctx.Type.E == Enum_ILadValType.Coil || ctx.Type.E == Enum_ILadValType.ErrorCoil)
									{
										item_Lad = new LadScanItem(Enum_ILadScanItem.Unit, net, unit.X - 1, unit.Y + unit.Height - 1, 0);
										x = LadScanner.GetX(item_Lad);
										y = LadScanner.GetY(item_Lad);
									}
									else
									{
										item_Lad = new LadScanItem(Enum_ILadScanItem.Unit, net, unit.X + unit.Width, unit.Y + unit.Height - 1, 0);
										x = LadScanner.GetX(item_Lad);
										y = LadScanner.GetY(item_Lad);
									}
								}
								else
								{
									item_Lad = new LadScanItem(Enum_ILadScanItem.Unit, net, unit.X, unit.Y + unit.Height - 1, 0);
									x = LadScanner.GetX(item_Lad);
									y = LadScanner.GetY(item_Lad);
								}
								break;
							case Enum_ProgramType.Stl:
								// For STL, the scan item is built from the STL network, the
								// value's ID plus one, and the unit's StlUnit.ID. Program types
								// other than Ladder and STL leave x and y at 0.
								item_Stl = new Draverio.View.Programs.STLs.StlScanItem(Draverio.Common.Programs.STLs.Enum_IStlScanItem.Unit, net.StlNet, ctx.ID + 1, unit.StlUnit.ID);
								x = LadScanner.GetX(item_Stl);
								y = LadScanner.GetY(item_Stl);
								break;
						}
					}
				}
				if (UI_Comment.DataContext is IFbdVal)
				{
					IFbdVal ctx = (IFbdVal)UI_Comment.DataContext;
					IFbdUnit unit = ctx?.Parent;
					IFbdNet net = unit?.Parent;
					if (net != null)
					{
						switch (Lad?.ProgType)
						{
							case Enum_ProgramType.FBD:
								// An FBD value's cell is its own X/Y offset added to its unit's
								// position.
								item_Fbd = new Draverio.View.Programs.FBDs.FbdScanItem(Enum_IFbdScanItem.Unit, net, unit.X + ctx.X, unit.Y + ctx.Y);
								x = LadScanner.GetX(item_Fbd);
								y = LadScanner.GetY(item_Fbd);
								break;
						}
					}
				}
				ui = this.UI_In.HitLogic(x, y)?.HitUI;
				if (!(ui is FrameworkElement))
					IsCommentOpened = false;
				else pos = MW.GetPos(4, (FrameworkElement)ui);
				if (IsCommentOpened)
				{
					FrameworkElement elem = (FrameworkElement)ui;
					// The box is 320 wide and at least 24 high, or as tall as the hit element. It
					// is then pushed back inside MW. Example: with MW 1000 wide and pos.X 800,
					// 800+320 exceeds 1000, so pos.X becomes 680.
					UI_Comment.Width = 320;
					UI_Comment.Height = Math.Max(24, elem.ActualHeight);
					if (pos.X + UI_Comment.Width > MW.ActualWidth) pos.X = MW.ActualWidth - UI_Comment.Width;
					if (pos.Y + UI_Comment.Height > MW.ActualHeight) pos.Y = MW.ActualHeight - UI_Comment.Height;
					UI_Comment.Target = pos;
				}
			}
			// The line-drawing point marker follows drawinglineprepare's target cell. A ladder net
			// takes priority over an FBD net. If neither is set, the hit test uses cell (0,0).
			if (this.Lad?.Status == Enum_LadStatus.Editable && this.drawinglineprepare != null)
			{
				int x = 0;
				int y = 0;
				if (this.drawinglineprepare.Net != null)
				{
					// The last argument is 0 when TY is at or beyond the net's Height and 1
					// otherwise.
					item_Lad = new LadScanItem(Enum_ILadScanItem.Unit, this.drawinglineprepare.Net, this.drawinglineprepare.TX, this.drawinglineprepare.TY, this.drawinglineprepare.TY >= this.drawinglineprepare.Net.Height ? 0 : 1);
					x = LadScanner.GetX(item_Lad);
					y = LadScanner.GetY(item_Lad);
				}
				else if (this.drawinglineprepare.FbdNet != null)
				{
					item_Fbd = new Draverio.View.Programs.FBDs.FbdScanItem(Enum_IFbdScanItem.Unit, this.drawinglineprepare.FbdNet, this.drawinglineprepare.TX, this.drawinglineprepare.TY);
					x = LadScanner.GetX(item_Fbd);
					y = LadScanner.GetY(item_Fbd);
				}
				ui = this.UI_In.HitLogic(x, y)?.HitUI;
				// With no element hit, the marker is not moved and keeps its previous place.
				if (ui is FrameworkElement)
				{
					FrameworkElement elem = (FrameworkElement)ui;
					if (!IsFloating) pos = MW.GetPos(4, elem);
					else pos = elem.TranslatePoint(new Point(0, 0), this.CV_Out);
					// By operator precedence, only the marker's width is halved. This puts the
					// marker's centre on the element's right edge and centres it vertically.
					// Example with a 60x20 element and a 10x10 marker: X gains 55 and Y gains 5.
					pos.X += (elem.ActualWidth - UI_DrawingLinePointView.ActualWidth / 2);
					pos.Y += (elem.ActualHeight - UI_DrawingLinePointView.ActualHeight) / 2;
					Canvas.SetLeft(UI_DrawingLinePointView, pos.X);
					Canvas.SetTop(UI_DrawingLinePointView, pos.Y);
				}
			}
			// The L-shaped preview shows only while editing with the mouse in DrawingLine mode and
			// a mode other than None.
			if (this.Lad?.Status == Enum_LadStatus.Editable && this.MouseStatus == Enum_LadViewMouseStatus.DrawingLine && this.MouseData is ILadDrawingLineObject && ((ILadDrawingLineObject)this.MouseData).E != Enum_LadDrawingLineObject.None)
			{
				ILadDrawingLineObject data = (ILadDrawingLineObject)this.MouseData;
				ILadViewportReport report = this.AnalyzeViewport();
				// The ladder net's ID is preferred, then the FBD net's, and 0 when neither is set.
				int t = data.Net?.ID ?? data.FbdNet?.ID ?? 0;
				// The preview is made of start (gx0,gy0), corner (gx1,gy1) and end (gx2,gy2). The
				// corner starts equal to the start point.
				int gx0 = data.SX;
				int gy0 = data.SY;
				int gx1 = gx0;
				int gy1 = gy0;
				int gx2 = data.TX;
				int gy2 = data.TY;
				Point p0 = new Point();
				Point p1 = new Point();
				Point p2 = new Point();
				// This is true on entry, because None was already excluded. Each GetGlobalPosition
				// call ANDs its success into it, and the line shows only if every call succeeds.
				bool result = data.E != Enum_LadDrawingLineObject.None;
				// HorizontalFirst puts the corner in the end's column on the start's row, and
				// VerticalFirst puts it in the start's column on the end's row. Example: start
				// (2,5), end (7,1) and HorizontalFirst give a corner at (7,5).
				if (data.E == Enum_LadDrawingLineObject.HorizontalFirst) gx1 = gx2;
				if (data.E == Enum_LadDrawingLineObject.VerticalFirst) gy1 = gy2;
				// When the corner is on screen, both ends are clamped to the viewport. An end off
				// the left edge snaps to column X0 at its centre (no attribute). Other ends are
				// limited to column X1, or to rows Y0/Y1 in the first and last visible nets.
				if (report.Inside(t, gx1, gy1, 1))
				{
					result &= this.GetGlobalPosition(t, gx1, gy1, 1, Enum_GlobalPositionAttributes.Left, out p1);
					if (data.E == Enum_LadDrawingLineObject.HorizontalFirst)
					{
						if (gx0 < gx1)
						{
							if (gx0 < report.X0) result &= this.GetGlobalPosition(t, report.X0, gy0, 1, Enum_GlobalPositionAttributes.None, out p0);
							else result &= this.GetGlobalPosition(t, gx0, gy0, 1, Enum_GlobalPositionAttributes.Left, out p0);
						}
						else result &= this.GetGlobalPosition(t, Math.Min(report.X1, gx0), gy0, 1, Enum_GlobalPositionAttributes.Left, out p0);
					}
					else if (data.E == Enum_LadDrawingLineObject.VerticalFirst)
					{
						int ty = gy0;
						// Rows are clamped to Y0 only in the first visible net (N0) and to Y1 only
						// in the last (N1). Nets in between keep the raw row.
						if (t == report.N0) ty = Math.Max(ty, report.Y0);
						if (t == report.N1) ty = Math.Min(ty, report.Y1);
						result &= this.GetGlobalPosition(t, gx0, ty, 1, Enum_GlobalPositionAttributes.Left, out p0);
					}
					if (data.E == Enum_LadDrawingLineObject.VerticalFirst)
					{
						if (gx2 < gx0)
						{
							if (gx2 < report.X0) result &= this.GetGlobalPosition(t, report.X0, gy2, 1, Enum_GlobalPositionAttributes.None, out p2);
							else result &= this.GetGlobalPosition(t, gx2, gy2, 1, Enum_GlobalPositionAttributes.Left, out p2);
						}
						else result &= this.GetGlobalPosition(t, Math.Min(report.X1, gx2), gy2, 1, Enum_GlobalPositionAttributes.Left, out p2);
					}
					else if (data.E == Enum_LadDrawingLineObject.HorizontalFirst)
					{
						int ty = gy2;
						if (t == report.N0) ty = Math.Max(ty, report.Y0);
						if (t == report.N1) ty = Math.Min(ty, report.Y1);
						result &= this.GetGlobalPosition(t, gx2, ty, 1, Enum_GlobalPositionAttributes.Left, out p2);
					}
				}
				else if (data.E == Enum_LadDrawingLineObject.HorizontalFirst &&
					report.InsideY(t, gy1, 1) && report.CompareX(gx0) <= 0 && report.CompareX(gx1) >= 0)
				{
					// Here the corner is off screen but its row is visible. The first leg is cut
					// at the viewport edge: a negative CompareX uses X0 with no attribute, and the
					// corner is drawn at X1. Copying p1 into p2 gives the second leg zero length.
					if (report.CompareX(gx0) < 0) result &= this.GetGlobalPosition(t, report.X0, gy0, 1, Enum_GlobalPositionAttributes.None, out p0);
					else result &= this.GetGlobalPosition(t, gx0, gy0, 1, Enum_GlobalPositionAttributes.Left, out p0);
					result &= this.GetGlobalPosition(t, report.X1, gy1, 1, Enum_GlobalPositionAttributes.Left, out p1);
					if (result) p2 = p1;
				}
				else if (data.E == Enum_LadDrawingLineObject.HorizontalFirst &&
					report.InsideY(t, gy1, 1) && report.CompareX(gx0) >= 0 && report.CompareX(gx1) <= 0)
				{
					// This is the mirror case: the start is clamped to at most X1, the corner is
					// drawn at X0, and the second leg again collapses into p1.
					result &= this.GetGlobalPosition(t, Math.Min(report.X1, gx0), gy0, 1, Enum_GlobalPositionAttributes.Left, out p0);
					result &= this.GetGlobalPosition(t, report.X0, gy1, 1, Enum_GlobalPositionAttributes.None, out p1);
					if (result) p2 = p1;
				}
				else if (data.E == Enum_LadDrawingLineObject.VerticalFirst &&
					report.InsideX(gx1) && report.CompareY(t, gy0, 1) <= 0 && report.CompareY(t, gy1, 1) >= 0)
				{
					// The column is visible and the vertical first leg runs from max(Y0,gy0) to
					// Y1. Unlike the inside case, these rows are clamped whatever net t is.
					result &= this.GetGlobalPosition(t, gx0, Math.Max(report.Y0, gy0), 1, Enum_GlobalPositionAttributes.Left, out p0);
					result &= this.GetGlobalPosition(t, gx1, report.Y1, 1, Enum_GlobalPositionAttributes.Left, out p1);
					if (result) p2 = p1;
				}
				else if (data.E == Enum_LadDrawingLineObject.VerticalFirst &&
					report.InsideX(gx1) && report.CompareY(t, gy0, 1) >= 0 && report.CompareY(t, gy1, 1) <= 0)
				{
					// This is the mirror of the case above: the vertical leg runs from min(Y1,gy0)
					// to Y0.
					result &= this.GetGlobalPosition(t, gx0, Math.Min(report.Y1, gy0), 1, Enum_GlobalPositionAttributes.Left, out p0);
					result &= this.GetGlobalPosition(t, gx1, report.Y0, 1, Enum_GlobalPositionAttributes.Left, out p1);
					if (result) p2 = p1;
				}
				else if (data.E == Enum_LadDrawingLineObject.VerticalFirst &&
					report.InsideY(t, gy1, 1) && report.CompareX(gx2) <= 0 && report.CompareX(gx0) >= 0)
				{
					// In the next four cases the clipped leg is the second one. p0 is copied from
					// p1, so only the corner-to-end leg is drawn.
					if (report.CompareX(gx2) < 0) result &= this.GetGlobalPosition(t, report.X1, gy2, 1, Enum_GlobalPositionAttributes.None, out p2);
					else result &= this.GetGlobalPosition(t, gx2, gy2, 1, Enum_GlobalPositionAttributes.Left, out p2);
					result &= this.GetGlobalPosition(t, report.X1, gy1, 1, Enum_GlobalPositionAttributes.Left, out p1);
					if (result) p0 = p1;
				}
				else if (data.E == Enum_LadDrawingLineObject.VerticalFirst &&
					report.InsideY(t, gy1, 1) && report.CompareX(gx2) >= 0 && report.CompareX(gx1) <= 0)
				{
					result &= this.GetGlobalPosition(t, Math.Min(report.X1, gx2), gy2, 1, Enum_GlobalPositionAttributes.Left, out p2);
					result &= this.GetGlobalPosition(t, report.X0, gy1, 1, Enum_GlobalPositionAttributes.None, out p1);
					if (result) p0 = p1;
				}
				else if (data.E == Enum_LadDrawingLineObject.HorizontalFirst &&
					report.InsideX(gx1) && report.CompareY(t, gy2, 1) <= 0 && report.CompareY(t, gy1, 1) >= 0)
				{
					// HorizontalFirst with the corner's column visible: the vertical second leg is
					// clipped to Y0 or Y1, and the first leg collapses into p1.
					result &= this.GetGlobalPosition(t, gx2, Math.Max(report.Y0, gy2), 1, Enum_GlobalPositionAttributes.Left, out p2);
					result &= this.GetGlobalPosition(t, gx1, report.Y1, 1, Enum_GlobalPositionAttributes.Left, out p1);
					if (result) p0 = p1;
				}
				else if (data.E == Enum_LadDrawingLineObject.HorizontalFirst &&
					report.InsideX(gx1) && report.CompareY(t, gy2, 1) >= 0 && report.CompareY(t, gy1, 1) <= 0)
				{
					result &= this.GetGlobalPosition(t, gx2, Math.Min(report.Y1, gy2), 1, Enum_GlobalPositionAttributes.Left, out p2);
					result &= this.GetGlobalPosition(t, gx1, report.Y0, 1, Enum_GlobalPositionAttributes.Left, out p1);
					if (result) p0 = p1;
				}
				// DashTick cycles through 0..DashTickMax inclusive. With DashTickMax 3 it runs
				// 0,1,2,3,0.
				data.DashTick++;
				if (data.DashTick > data.DashTickMax) data.DashTick = 0;
				// Only the two L-shaped modes draw the line view. Any other mode clears and hides
				// it.
				if (data.E == Enum_LadDrawingLineObject.HorizontalFirst || data.E == Enum_LadDrawingLineObject.VerticalFirst)
				{
					this.UI_DrawingLineView.Start = p0;
					this.UI_DrawingLineView.Middle = p1;
					this.UI_DrawingLineView.End = p2;
					this.UI_DrawingLineView.Core = data;
					this.UI_DrawingLineView.Update();
					this.UI_DrawingLineView.Visibility = result ? Visibility.Visible : Visibility.Hidden;
				}
				else
				{
					this.UI_DrawingLineView.Core = null;
					this.UI_DrawingLineView.Visibility = Visibility.Hidden;
				}
				// For AddRow modes a hint is placed at row SY-1 for AddRow_Down or SY+1 for
				// AddRow_Up, raised by half a unit. Whether GetGlobalPosition succeeds is not
				// checked, and the hint is shown either way.
				if (data.E == Enum_LadDrawingLineObject.AddRow_Down || data.E == Enum_LadDrawingLineObject.AddRow_Up)
				{
					int gx = data.SX;
					int gy = data.SY;
					if (data.E == Enum_LadDrawingLineObject.AddRow_Down) gy--;
					if (data.E == Enum_LadDrawingLineObject.AddRow_Up) gy++;
					this.GetGlobalPosition(t, gx, gy, 1, Enum_GlobalPositionAttributes.None, out p0);
					Canvas.SetLeft(this.UI_DrawingHint, p0.X);
					Canvas.SetTop(this.UI_DrawingHint, p0.Y - LadViewItem.UnitHeight / 2);
					this.UI_DrawingHint.Core = data;
					this.UI_DrawingHint.Update();
					this.UI_DrawingHint.UpdateDashTick();
					this.UI_DrawingHint.Visibility = Visibility.Visible;
				}
				else
				{
					this.UI_DrawingHint.Core = null;
					this.UI_DrawingHint.Visibility = Visibility.Hidden;
				}
			}
			else
			{
				this.UI_DrawingLineView.Core = null;
				this.UI_DrawingLineView.Visibility = Visibility.Hidden;
				this.UI_DrawingHint.Core = null;
				this.UI_DrawingHint.Visibility = Visibility.Hidden;
			}
			// All three drag kinds share UI_DraggingView. The out argument writes the enclosing
			// pos, which the bool button below reads. When Net is null the view stays visible at
			// its last position.
			Action timerdragging = delegate()
			{
				if (this.Lad?.Status == Enum_LadStatus.Editable && this.MouseStatus == Enum_LadViewMouseStatus.Dragging)
				{
					if (MouseData is ILadDraggingObject)
					{
						ILadDraggingObject data = (ILadDraggingObject)this.MouseData;
						if (data.Net != null)
						if (this.GetGlobalPosition(data.Net.ID, data.X, data.Y, 0, Enum_GlobalPositionAttributes.Left | Enum_GlobalPositionAttributes.Up, out pos))
						{
							Canvas.SetLeft(this.UI_DraggingView, pos.X);
							Canvas.SetTop(this.UI_DraggingView, pos.Y);
						}
						this.UI_DraggingView.Core = data;
						this.UI_DraggingView.Visibility = Visibility.Visible;
						data.DashTick++;
						if (data.DashTick > data.DashTickMax) data.DashTick = 0;
						this.UI_DraggingView.UpdateDashTick();
					}
					else if (MouseData is IStlDraggingObject)
					{
						IStlDraggingObject data = (IStlDraggingObject)this.MouseData;
						if (data.Net != null)
						if (this.GetGlobalPosition(data.Net.ID, data.X, data.Y, 0, Enum_GlobalPositionAttributes.Left | Enum_GlobalPositionAttributes.Up, out pos))
						{
							Canvas.SetLeft(this.UI_DraggingView, pos.X);
							Canvas.SetTop(this.UI_DraggingView, pos.Y);
						}
						this.UI_DraggingView.Core = data;
						this.UI_DraggingView.Visibility = Visibility.Visible;
						data.DashTick++;
						if (data.DashTick > data.DashTickMax) data.DashTick = 0;
						this.UI_DraggingView.UpdateDashTick();
					}
					else if (MouseData is IFbdDraggingObject)
					{
						IFbdDraggingObject data = (IFbdDraggingObject)this.MouseData;
						if (data.Net != null)
						if (this.GetGlobalPosition(data.Net.ID, data.X, data.Y, 0, Enum_GlobalPositionAttributes.Left | Enum_GlobalPositionAttributes.Up, out pos))
						{
							Canvas.SetLeft(this.UI_DraggingView, pos.X);
							// FBD units that are not base units are drawn one unit height higher.
							Canvas.SetTop(this.UI_DraggingView, pos.Y - (data.Unit?.IsBase == true ? 0 : LadViewItem.UnitHeight));
						}
						this.UI_DraggingView.Core = data;
						this.UI_DraggingView.Visibility = Visibility.Visible;
						data.DashTick++;
						if (data.DashTick > data.DashTickMax) data.DashTick = 0;
						this.UI_DraggingView.UpdateDashTick();
					}
					else
					{
						this.UI_DraggingView.Core = null;
						this.UI_DraggingView.Visibility = Visibility.Hidden;
					}
				}
				else
				{
					this.UI_DraggingView.Core = null;
					this.UI_DraggingView.Visibility = Visibility.Hidden;
				}
			};
			timerdragging();
			// The value-drag preview only has its Core set or cleared here. Its Visibility is
			// never changed in this method.
			Action timervaldragging = delegate()
			{
				if (Lad?.Status == Enum_LadStatus.Editable && this.MouseStatus == Enum_LadViewMouseStatus.Dragging)
				{
					if (this.MouseData is IValDraggingObject)
					{
						IValDraggingObject data = (IValDraggingObject)this.MouseData;
						if (data.DropNet != null)
						if (this.GetGlobalPosition(data.DropNet.ID, data.X, data.Y, 0, Enum_GlobalPositionAttributes.Left | Enum_GlobalPositionAttributes.Up, out pos))
						{
							Canvas.SetLeft(this.UI_ValDraggingView, pos.X);
							Canvas.SetTop(this.UI_ValDraggingView, pos.Y);
						}
						this.UI_ValDraggingView.Core = data;
						data.DashTick++;
						if (data.DashTick > data.DashTickMax) data.DashTick = 0;
						this.UI_ValDraggingView.UpdateDashTick();
					}
					else this.UI_ValDraggingView.Core = null;
				}
				else this.UI_ValDraggingView.Core = null;
			};
			timervaldragging();
			// The bool button reads pos as it stands at this point. That can be the selection's
			// point, or a value written later by the title, comment, point-marker or drag
			// sections, including the marker's offsets.
			if (IsBoolOpened)
			{
				Canvas.SetLeft(this.UI_BoolButton, pos.X);
				Canvas.SetTop(this.UI_BoolButton, pos.Y);
				UI_BoolButton.Width = LadViewItem.UnitWidth;
				UI_BoolButton.Height = LadViewItem.UnitHeight;
			}
			if (IsSpotOpened)
			{
				SpotBoardAnim_Update1(null);
				// The spot board's Tick only counts up, by 1 to TickMax. Closing just hides the
				// board without resetting Tick.
				this.UI_SpotBoard.Tick = Math.Min(this.UI_SpotBoard.Tick + 1, this.UI_SpotBoard.TickMax);
				this.UI_SpotBoard.UpdateTick();
			}
			else
			{
				this.UI_SpotBoard.Visibility = Visibility.Hidden;
			}
			if (iswaitingshowsstb) ShowInsideStbs();
			// LocateVisibledStbs runs on every tick, while ShowInsideStbs runs only while
			// iswaitingshowsstb is set.
			LocateVisibledStbs();
			if (IsNetSelectorOpened)
			{
				// The net selector's buttons are refreshed against this view on every tick while
				// it is open.
				UI_NetSelector.UpdateSelectButtons(this);
			}
		}
		#endregion
    }
    #endregion
}
