/*
 * Handles layout, scrolling, keyboard and mouse hit-testing for the ladder view. Size and scroll
 * events from UI_In go through IvResize, which pushes a clamped width into the Lad and each of its
 * nets, and IvRuler, which sizes the UI_H and UI_V rulers from UI_In. Key and text input move the
 * Lad selection or open the line, selector, value-box and comment popups. IvMouseBase fills the
 * shared hit fields (hit0, hititem0, tablecolumn and so on) that other handlers read. Depending on
 * MouseStatus, it also prepares or retargets drawinglineprepare.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;

using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.STLs;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.Ladders.Rulers;
using Draverio.View.Programs.Ladders.Drawings;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UI;

using App = Draverio.Common.App;
using DPP = System.Windows.DependencyProperty;
using DPM = System.Windows.DependencyPropertyChangedEventArgs;

namespace Draverio.View.Programs.Ladders
{
	public partial class LadView : UserControl, ILadView, IMonitorViewport
	{
		/// <summary>
		/// Counts the rows of every net, but only while the Lad is in Run status. Because
		/// &amp;&amp; binds tighter than ||, the small change is recomputed when there are rows and
		/// the count differs by more than 5 from the last stored count, or whenever the small
		/// change is still zero. For example, ActualHeight 800 with 20 rows gives 800 / 20 / 4 /
		/// 100 = 0.1.
		/// </summary>
		private void OnTimer5s(object sender, EventArgs e)
		{
			if(Lad?.Status == Enum_LadStatus.Run)
			{
				int rows = 0;
				for(int netc = 0; netc < Lad.Count; ++netc)
				{
					rows += Lad[netc].Count;
				}
				if(rows > 0 && Math.Abs(modified_netcount - rows) > 5 || UI_In.SB_V_SamllChange == 0)
				{
					UI_In.SB_V_SamllChange = UI_In.ActualHeight / rows / 4 / 100;
					modified_netcount = rows;
				}
			}
		}

		/// <summary>
		/// Refreshes the Lad's language-dependent content first, so that Update redraws with the
		/// new text.
		/// </summary>
		public void IvLang()
		{
			Lad?.IvLang();
			Update();
		}
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			// Clips rendering to the control's new bounds, so content scrolled past the edges is
			// not drawn outside the control.
			Clip = new RectangleGeometry(new Rect(sizeInfo.NewSize));

		}
		/// <summary>
		/// Works out the drawing width from UI_In, leaving 32 units spare. If that leaves 4 or
		/// less, it uses the full width capped at the ladder's natural width (lad.Width *
		/// UnitWidth). Example: ActualWidth 30 gives -2, which falls back to 30, and the floor then
		/// raises it to 80.
		/// </summary>
		protected void IvResize()
		{
			double w = UI_In.ActualWidth - 32;
			ILad lad=Lad;
			if(lad != null)
			{
				if(w <= 4)
				{
					w = UI_In.ActualWidth;
					w = Math.Min(w, lad.Width * LadViewItem.UnitWidth);
				}
				w = Math.Max(w, 80);
				// The width is only pushed into the Lad and its nets, and UpdateInternal only
				// runs, when it actually changed. This keeps repeated size or measure events from
				// re-laying out the same width.
				if(lad.ActualWidth != w)
				{
					lad.ActualWidth = w;
					for(int netc = 0; netc < lad.Count; ++netc)
					{
						lad[netc].ActualWidth = w;
					}
					UpdateInternal();
				}
			}
		}
		/// <summary>
		/// Copies UI_In's overflow and actual sizes into the two rulers and invalidates them so
		/// they re-measure. The vertical ruler's grid never extends wider than the visible
		/// viewport.
		/// </summary>
		protected void IvRuler()
		{
			UI_H.OverflowWidth = UI_In.GetOverflowWidth();
			UI_H.DashGridHeight = UI_In.GetActualHeight();
			UI_H.InvalidateMeasure();
			UI_H.InvalidateArrange();
			UI_V.OverflowHeight = UI_In.GetOverflowHeight();
			UI_V.DashGridWidth = Math.Min(UI_In.GetActualWidth(), UI_In.GetViewportWidth());
			UI_V.InvalidateMeasure();
			UI_V.InvalidateArrange();
		}
		private void UI_In_Measured(object sender, RoutedEventArgs e)
		{
			IvResize();
			IvRuler();
		}
		private void UI_In_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			IvResize();
			IvRuler();
			// After a resize the set of visible items can change, so items outside are hidden
			// before those now inside are shown.
			HideOutsideStbs();
			ShowInsideStbsAsync();
		}
		private void UI_In_Scrolled(object sender, RoutedEventArgs e)
		{
			HideOutsideStbs();
			ShowInsideStbsAsync();
		}
		private void UI_In_XChanged(object sender, DPM e)
		{
			// Both X and Y changes re-locate UI_AIGen, so that it follows the content position.
			UI_AIGen.Locate();
		}
		private void UI_In_YChanged(object sender, DPM e)
		{
			UI_AIGen.Locate();
		}
		private void UI_In_VXChanged(object sender, DPM e)
		{
			IvRuler();
			// While UI_In is soft-disabled, the viewport shift only updates the rulers and does
			// not move UI_AIGen.
			if(!UI_In.IsSoftDisabled)
				UI_AIGen.Locate();
		}
		private void UI_In_VYChanged(object sender, DPM e)
		{
			IvRuler();
			if(!UI_In.IsSoftDisabled)
				UI_AIGen.Locate();
		}
		private void UI_In_IsHorizontalScrollVisibleChanged(object sender, DPM e)
		{
			// Both visibility handlers rebuild the whole margin from both flags, giving 20 units
			// on the right for a vertical bar and 20 at the bottom for a horizontal bar. The
			// result is the same whichever bar changed.
			UI_Out.Margin = CV_Sts.Margin =
				new Thickness(0, 0, UI_In.IsVerticalScrollVisible ? 20 : 0, UI_In.IsHorizontalScrollVisible ? 20 : 0);
			IvResize();
			IvRuler();
		}
		private void UI_In_IsVerticalScrollVisibleChanged(object sender, DPM e)
		{

			UI_Out.Margin = CV_Sts.Margin =
				new Thickness(0, 0, UI_In.IsVerticalScrollVisible ? 20 : 0, UI_In.IsHorizontalScrollVisible ? 20 : 0);
			IvResize();
			IvRuler();
		}
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);

		}
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);
		}
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);
		}
		protected override void OnPreviewKeyUp(KeyEventArgs e)
		{
			base.OnPreviewKeyUp(e);
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			switch(e.Key)
			{
			// Marks Tab as handled so it does nothing further in this view.
			case Key.Tab: e.Handled = true; return;
			// In Run status with a single selection, the old edit style edits the selected unit
			// directly. Units with no type, or an input or output label, open the line editor
			// instead. The other style opens the selector.
			case Key.Enter:
				if(Lad?.Status == Enum_LadStatus.Run)
				{
					if(Lad?.Select?.E == Enum_ILadSelect.Single)
					{
						e.Handled = true;
						if(App.MC.GS.ElderAppEditStyle)
						{
							if(Lad.Select.Selected != null && Lad.Select.Selected.Type != null
								&& Lad.Select.Selected.Type.E != Enum_ILadUnitType.InputLabel
								&& Lad.Select.Selected.Type.E != Enum_ILadUnitType.OutputLabel
								)
							{
								App.MC.ModifyUnit(Lad.Select.Selected);
							}
							else
								IsLineOpened = true;
						}
						else
							IsSelectorOpened = true;
						return;
					}
				}
				else if(Lad?.Status == Enum_LadStatus.Stop)
				{
					if(Lad?.Select?.E == Enum_ILadSelect.Single)
					{
						if(App.MC.GS.ElderAppEditStyle)
						{
							if(Lad.Select.Selected != null && Lad.Select.Selected.Type != null
								&& Lad.Select.Selected.Type.E != Enum_ILadUnitType.InputLabel
								&& Lad.Select.Selected.Type.E != Enum_ILadUnitType.OutputLabel)
							{
								App.MC.ModifyValue(Lad.Select.Selected);
							}
						}
					}
				}
				break;
			case Key.Escape:
				// Closes all four popups at once.
				e.Handled = true;
				IsLineOpened = false;
				IsSelectorOpened = false;
				IsValBoxOpened = false;
				IsCommentOpened = false;
				return;
			case Key.Down:
				e.Handled = true;
				// A plain arrow moves the selection, and Shift+arrow calls Shift in that
				// direction. Both then scroll the selection into view. Other modifier combinations
				// are still marked handled but do nothing. The Up, Left and Right cases follow the
				// same pattern.
				switch(e.KeyboardDevice.Modifiers)
				{
				case ModifierKeys.None:
					Lad?.Select?.Move(Enum_ILadDirect.Down);
					SelectIntoView();
					break;
				case ModifierKeys.Shift:
					Lad?.Select?.Shift(Enum_ILadDirect.Down);
					SelectIntoView();
					break;
				}
				return;
			case Key.Up:
				e.Handled = true;
				switch(e.KeyboardDevice.Modifiers)
				{
				case ModifierKeys.None:
					Lad?.Select?.Move(Enum_ILadDirect.Up);
					SelectIntoView();
					break;
				case ModifierKeys.Shift:
					Lad?.Select?.Shift(Enum_ILadDirect.Up);
					SelectIntoView();
					break;
				}
				return;
			case Key.Left:
				e.Handled = true;
				switch(e.KeyboardDevice.Modifiers)
				{
				case ModifierKeys.None:
					Lad?.Select?.Move(Enum_ILadDirect.Left);
					SelectIntoView();
					break;
				case ModifierKeys.Shift:
					Lad?.Select?.Shift(Enum_ILadDirect.Left);
					SelectIntoView();
					break;
				}
				return;
			case Key.Right:
				e.Handled = true;
				switch(e.KeyboardDevice.Modifiers)
				{
				case ModifierKeys.None:
					Lad?.Select?.Move(Enum_ILadDirect.Right);
					SelectIntoView();
					break;
				case ModifierKeys.Shift:
					Lad?.Select?.Shift(Enum_ILadDirect.Right);
					SelectIntoView();
					break;
				}
				return;
			case Key.Insert:
				// Toggles insert mode without marking the key handled.
				IsInsertMode = !IsInsertMode;
				return;

			}


		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}
		protected override void OnTextInput(TextCompositionEventArgs e)
		{
			base.OnTextInput(e);
			if(Lad == null)
				return;
			// With CanEditWhileMonitor set, typing is ignored only in Editable status. Otherwise
			// typing is accepted only in Run status.
			if(App.MC.GS.CanEditWhileMonitor)
				if(Lad.Status == Enum_LadStatus.Editable)
					return;
				else
				{ }
			else
			if(Lad.Status != Enum_LadStatus.Run)
				return;
			// Escape, backspace and line-break characters are ignored, so they never reach the
			// line editor or value box as text.
			if(e.Text.Equals("\u001B")
				|| e.Text.Equals("\b")
				|| e.Text.Equals("\n")
				|| e.Text.Equals("\r")
				|| e.Text.Equals("\r\n"))
				return;

			IsSelectorOpened = false;

			// In an FBD, typing on a selected unit whose value has no route goes into the value
			// box instead of the line editor. The caret is placed after the appended text so
			// further keys continue the entry.
			if(Lad.ProgType == Enum_ProgramType.FBD)
			{
				IFbdScanItem val = GetSelectedFbdScanItem();
				if(val != null && val.E == Enum_IFbdScanItem.Unit && val.Val != null && !val.Val.HasRoute)
				{
					UI_ValBox.IsInputing = true;
					UI_ValBox.FbdVal = val.Val;
					UI_ValBox.Text = UI_ValBox.Text + e.Text;
					UI_ValBox.TB_Text.CaretIndex = UI_ValBox.Text.Length;
					IsValBoxOpened = true;
					return;
				}
			}

			// Any other typed text is appended to the line editor, which is then opened with the
			// caret at the end.
			UI_Line.Text = UI_Line.Text + e.Text;
			UI_Line.TB_Text.CaretIndex = UI_Line.Text.Length;
			IsLineOpened = true;
		}
		/// <summary>
		/// Resets every hit-test field and MouseData to the "nothing hit" state, with tablecolumn
		/// -1 meaning no column.
		/// </summary>
		protected void ClearHitTest()
		{
			hit0 = null;
			hit1 = null;
			hititem0 = null;
			hititem1 = null;
			hitstlitem0 = null;
			hitstlitem1 = null;
			hitfbditem0 = null;
			hitfbditem1 = null;
			ladscan_hittest = null;
			ladscan_hittest2 = null;
			tablecolumn = -1;
			istablehitleftside = false;
			istablehitrightside = false;
			MouseData = null;
		}
		protected void IvMouseBase(MouseEventArgs e)
		{
			Point p = e.GetPosition(UI_Out);
			double left = 0, right = 0;
			bool isprepareline = false;
			// hit0 comes from UI_In and hit1 from UI_Out. Each is cast to the ladder, STL and FBD
			// item types, and at most one cast per hit is non-null.
			hit0 = UI_In.HitTest(e);
			hit1 = UI_Out.HitTest(e);
			hititem0 = hit0?.Data as LadScanItem;
			hititem1 = hit1?.Data as LadScanItem;
			hitstlitem0 = hit0?.Data as StlScanItem;
			hitstlitem1 = hit1?.Data as StlScanItem;
			hitfbditem0 = hit0?.Data as FbdScanItem;
			hitfbditem1 = hit1?.Data as FbdScanItem;
			ladscan_hittest = hititem0?.GetMouseHitTest();
			ladscan_hittest2 = hititem0?.GetMouseHitTest2();
			tablecolumn = -1;
			istablehitleftside = false;
			istablehitrightside = false;
			if(p.X >= 0)
			{
				if(hititem0?.E == Enum_ILadScanItem.Table ||
					hitstlitem0?.E == Enum_IStlScanItem.Table ||
					hitfbditem0?.E == Enum_IFbdScanItem.Table)
				{
					// Columns are laid out left to right from TableMargin. If no column contains
					// p.X, the loop ends with r equal to the column count, so tablecolumn becomes
					// -1. Example: margin 10, widths [50, 80], X 70 gives column 1 (60 to 140).
					// The edge flags are then false, since 70 is 10 away from 60 and 70 from 140.
					left = LadViewItem.TableMargin;
					int r;
					for(r = 0; r < LadViewItem.TableWidths.Count(); ++r)
					{
						right = left + LadViewItem.TableWidths[r];
						if(p.X >= left && p.X <= right)
							break;
						left = right;
					}
					tablecolumn = r >= 0 && r < LadViewItem.TableWidths.Count() ? r : -1;
					istablehitleftside = Math.Abs(p.X - left) <= 5;
					istablehitrightside = Math.Abs(p.X - right) <= 5;
				}
			}

			int x = -1;
			int y = -1;

			// The whole ladder/FBD test is limited to the middle half of the cell height (VY 0.25
			// to 0.75). The left target fires on the leftmost tenth of the cell, giving x = X - 1
			// for the gap before it, and the right target on the rightmost tenth, giving x = X.
			if(Lad?.Status == Enum_LadStatus.Run && MouseStatus == Enum_LadViewMouseStatus.Free)
			{
				if(hit0 != null && hit0.VY >= 0.25 && hit0.VY <= 0.75)
					if(hititem0 != null && hititem0.E == Enum_ILadScanItem.Unit)
					{
						bool islefttarget = false;
						bool isrighttarget = false;
						switch(ladscan_hittest?.E)
						{
						case Enum_LadScanHitTest.LogicCenter:
							if(ladscan_hittest.Unit != null)
							{
								islefttarget = true;
								if(ladscan_hittest.Unit.Type.Shape.E != Enum_ILadUnitShape.Round)
								{ isrighttarget = true; }
							}
							break;
						case Enum_LadScanHitTest.LinkPin:
							islefttarget = true;
							break;
						case Enum_LadScanHitTest.Label:
							if(ladscan_hittest.Val == null)
								islefttarget = true;
							break;
						case Enum_LadScanHitTest.Unit:
							if(ladscan_hittest.Unit != null && ladscan_hittest.Unit.X >= hititem0.X)
								islefttarget = true;
							break;
						}
						switch(ladscan_hittest2?.E)
						{
						case Enum_LadScanHitTest.LinkPin:
							isrighttarget = true;
							break;
						case Enum_LadScanHitTest.Label:
							if(ladscan_hittest2.Val == null)
								isrighttarget = true;
							break;
						}

						if(islefttarget && hit0.VX <= 0.1)
						{
							x = hititem0.X - 1;
							y = hititem0.Y;
						}
						else if(isrighttarget && hit0.VX >= 0.9)
						{
							x = hititem0.X;
							y = hititem0.Y;
						}
						// A negative x, for example the left edge of column 0, skips the neighbour
						// check. Otherwise a line can start if a non-output unit sits at (x, y),
						// any unit at (x + 1, y), or a GetV result exists at (x, y - 1) or (x, y).
						if(x >= 0 && y >= 0)
						{
							ILadUnit lu1 = hititem0.Net.GetU(x, y);
							ILadUnit lu2 = hititem0.Net.GetU(x + 1, y);
							ILadUnit lu3 = hititem0.Net.GetV(x, y - 1);
							ILadUnit lu4 = hititem0.Net.GetV(x, y);
							isprepareline |= lu1 != null && !lu1.IsOutput;
							isprepareline |= lu2 != null;
							isprepareline |= lu3 != null;
							isprepareline |= lu4 != null;
						}
					}
					else if(hitfbditem0 != null)
					{
						switch(hitfbditem0.E)
						{
						case Enum_IFbdScanItem.Unit:
							IFbdUnit fu0 = null;
							IFbdUnit fu1 = null;
							IFbdUnit fu2 = null;
							IFbdUnit fu3 = null;
							IFbdVal fv0 = null;
							IFbdVal fv1 = null;
							// FBD units use the same tenth-of-cell edges but need no target flags.
							// A start is allowed by horizontal-line units or routable values on
							// either side, or by GetV results above or at the point.
							if(hit0.VX <= 0.1)
							{
								x = hitfbditem0.X - 1;
								y = hitfbditem0.Y;
							}
							else if(hit0.VX >= 0.9)
							{
								x = hitfbditem0.X;
								y = hitfbditem0.Y;
							}
							if(x >= 0 && y >= 0)
							{
								fu0 = hitfbditem0.FbdNet.GetU(x, y);
								fu1 = hitfbditem0.FbdNet.GetU(x + 1, y);
								fu2 = hitfbditem0.FbdNet.GetV(x, y - 1);
								fu3 = hitfbditem0.FbdNet.GetV(x, y);
								fv0 = fu0?.GetValue(x + 1, y);
								fv1 = fu1?.GetValue(x, y);
								isprepareline |= fu0?.IsHLine ?? false;
								isprepareline |= fu1?.IsHLine ?? false;
								isprepareline |= fu2 != null;
								isprepareline |= fu3 != null;
								isprepareline |= fv0 != null && fv0.CanRoute;
								isprepareline |= fv1 != null && fv1.CanRoute;
							}
							break;
						}
					}

				// When nothing qualifies, the prepared line is dropped, so a later click will not
				// start drawing.
				if(!isprepareline)
				{
					drawinglineprepare = null;
					return;
				}
				if(hititem0 != null)
				{
					drawinglineprepare = new LadDrawingLineObject(hititem0.Net, x, y);
					return;
				}
				else if(hitfbditem0 != null)
				{
					drawinglineprepare = new LadDrawingLineObject(hitfbditem0.FbdNet, x, y);
					return;
				}
			}
			else if(Lad?.Status == Enum_LadStatus.Run && MouseStatus == Enum_LadViewMouseStatus.DrawingLine)
			{
				if(MouseData is ILadDrawingLineObject)
				{
					ILadDrawingLineObject drawing = MouseData as ILadDrawingLineObject;
					// While drawing, the target snaps to the gap before the hovered cell on its
					// left half, or after it on its right half. This only happens when the hovered
					// unit is in the same net as the drawing. Otherwise the target is cancelled.
					if(hititem0 != null && hititem0.E == Enum_ILadScanItem.Unit && drawing.Lad != null && drawing.Net == hititem0.Net)
					{
						if(hit0.VX <= 0.5)
						{
							x = hititem0.X - 1;
							y = hititem0.Y;
						}
						else
						{
							x = hititem0.X;
							y = hititem0.Y;
						}
					}
					if(hitfbditem0 != null && hitfbditem0.E == Enum_IFbdScanItem.Unit && drawing.Fbd != null && drawing.FbdNet == hitfbditem0.FbdNet)
					{
						if(hit0.VX <= 0.5)
						{
							x = hitfbditem0.X - 1;
							y = hitfbditem0.Y;
						}
						else
						{
							x = hitfbditem0.X;
							y = hitfbditem0.Y;
						}
					}
				}
				if(x >= 0 && y >= 0)
					drawinglineprepare.Target(x, y);
				else
					drawinglineprepare.TargetCancel();
			}
		}
		/// <summary>
		/// Unlike ClearHitTest, this keeps ladscan_hittest, ladscan_hittest2 and MouseData, so any
		/// drawing in progress stays attached after the pointer leaves.
		/// </summary>
		protected void IvMouseLeave(MouseEventArgs e)
		{
			hit0 = null;
			hit1 = null;
			hititem0 = null;
			hititem1 = null;
			hitstlitem0 = null;
			hitstlitem1 = null;
			hitfbditem0 = null;
			hitfbditem1 = null;
			tablecolumn = -1;
			istablehitleftside = false;
			istablehitrightside = false;
		}
	}
}
