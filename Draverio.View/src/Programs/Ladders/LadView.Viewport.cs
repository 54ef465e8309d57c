/*
 * Maps positions in ladder, STL and FBD networks onto the rows and columns of the scrolling stack
 * UI_In, using LadScanner. With that mapping it scrolls a cell into view, reports which networks
 * and rows the viewport covers, and finds a cell's on-screen element. Spot-board (value monitor)
 * requests go to the active GXW3LV item when MC.GXW3Pro is set, and to SpotBoardCore otherwise.
 * SpotBoardAnim_Store0 moves the current animation target into the previous slot, and
 * SpotBoardAnim_Update1 then computes the new target rectangle and direction in UI_SpotBoard.Anim.
 * The file also caches framework images under a resolved equivalent key, builds comment text and
 * reads back the value input box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Media.Animation;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;
using Draverio.Common.UI.Fonts;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.Ladders.ImageBooster;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Mains.Monitor;
using Draverio.View.Programs.Dialogs;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.STs;
using Draverio.View.Programs.Ladders.ImageBooster;
using Draverio.View.Programs.Ladders.SpotBoards;
using static Draverio.Common.App;

namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// 梯形图编辑区域
	/// </summary>
	public partial class LadView : UserControl,ILadView
	{
		#region 梯形图相关设置和特性
			/// <summary>
			/// 这里将梯形图网络的指定位置滚动到视图中
			/// </summary>
			/// <param name="net"></param>
			public void TableIntoView(ILadNet net, int tx, int ty)
		{
			ILad theLad = net.Parent;
			if (LadScanner == null) { return; }
			// When the program has an SFC, the SFC cell that contains this network is entered
			// first, so the SFC selection follows the scroll.
			if (theLad.Sfc != null)
			{
				var iat = theLad.Sfc.GetContain(net);
				if (iat != null)
				{
					theLad.Sfc.Select.Enter(iat.X, iat.Y);
				}
			}
			// A null Lad, or a program type other than these three, matches no case, and nothing
			// scrolls.
			switch (Lad?.ProgType)
			{
				case Enum_ProgramType.Lad:
					// The last argument is the sub-row (yi) and is 0 here. GetX/GetY turn the
					// network-relative cell into the absolute column and row that ScrollIntoView
					// expects.
					ILadScanItem lsi = new LadScanItem(Enum_ILadScanItem.Unit, net, tx, ty, 0);
					int lux3 = LadScanner.GetX(lsi);
					int luy3 = LadScanner.GetY(lsi);
					UI_In.ScrollIntoView(lux3, luy3);
					break;
				case Enum_ProgramType.Stl:
					// STL and FBD use the StlNet or FbdNet of the same network, with the same
					// tx/ty and no sub-row.
					var sel = new StlScanItem(Enum_IStlScanItem.Unit, net.StlNet, tx, ty);
					int six = LadScanner.GetX(sel);
					int siy = LadScanner.GetY(sel);
					UI_In.ScrollIntoView(six, siy);
					break;
				case Enum_ProgramType.Fbd:
					var fsl = new FbdScanItem(Enum_IFbdScanItem.Unit, net.FbdNet, tx, ty);
					int fbx = LadScanner.GetX(fsl);
					int fby = LadScanner.GetY(fsl);
					UI_In.ScrollIntoView(fbx, fby);
					break;
			}
		}
			/// <summary>
			/// 这里设置数值现场监视什么梯形图
			/// </summary>
			/// <param name="_lad"></param>
			public void SetSpotLad(ILad _lad)
		{
			// While MC.GXW3Pro is set, the request goes only to the active GXW3LV item and
			// SpotBoardCore is left alone. If there is no active item, nothing happens.
			if (MC.GXW3Pro != null)
			{
				GXW3LV.ActivedItem?.SetSpotLad(_lad);
				return;
			}
			// A null SpotBoardCore means the request is dropped; no core is created here.
			if (SpotBoardCore == null) { return; }
			SpotBoardCore.Lad = _lad;
		}
			/// <summary>
			/// 这里设置数值现场监视什么数值
			/// </summary>
			/// <param name="stb"></param>
			/// <param name="start"></param>
			/// <param name="count"></param>
			public void SetSpotToStb(ISTB stb, int start, int count)
		{
			if (MC.GXW3Pro != null)
			{
				GXW3LV.ActivedItem?.SetSpotToStb(stb, start, count);
				return;
			}
			if (SpotBoardCore == null) { return; }
			// SpotBoardAnim_Update1 matches TargetSTB against the editors in steditor_useds to
			// place the board over that text.
			SpotBoardCore.TargetSTB = stb;
			SpotBoardCore.TargetSTB_TextStart = start;
			SpotBoardCore.TargetSTB_TextCount = count;
		}
			/// <summary>
			/// 这里设置关闭数值现场
			/// </summary>
			public void CloseSpot()
		{
			SpotBoardCore = null;
			IsSpotOpened = false;
		}
			/// <summary>
			/// 这里返回当前视口的分析报告
			/// </summary>
			/// <returns></returns>
			public ILadViewportReport AnalyzeViewport()
		{
			return _AnalyzeViewport(Lad);
		}
			internal ILadViewportReport _AnalyzeViewport(ILad _lad)
		{
			if (_lad == null) { return new LadViewportReport(Enum_ILadViewportReport.None); }
			if (LadScanner == null) { return new LadViewportReport(Enum_ILadViewportReport.None); }
			// These four values are the viewport in scanner cells: top-left (X,Y) and bottom-right
			// (X+VW, Y+VH).
			int hax = this.UI_In.X;
			int hay = this.UI_In.Y;
			int hbx = this.UI_In.X + this.UI_In.VW;
			int hby = this.UI_In.Y + this.UI_In.VH;
			// The far corner is clamped to the last column and row. For example, XCount 20, X 15
			// and VW 10 give 25, which becomes 19.
			if (hbx >= LadScanner.XCount) { hbx = LadScanner.XCount - 1; }
			if (hby >= LadScanner.YCount) { hby = LadScanner.YCount - 1; }
			// All four corner items must be the same scan kind (all ladder, all STL or all FBD). A
			// mix, or any other type, falls through to a None report.
			var hac = LadScanner.GetItem(hax, hay);
			var had = LadScanner.GetItem(hax, hby);
			var hbc = LadScanner.GetItem(hbx, hay);
			var hbd = LadScanner.GetItem(hbx, hby);
			if (hac is ILadScanItem && had is ILadScanItem && hbc is ILadScanItem && hbd is ILadScanItem)
			{
				var hae = hac as ILadScanItem;
				var haf = had as ILadScanItem;
				var hbe = hbc as ILadScanItem;
				var hbf = hbd as ILadScanItem;
				// A program-title row counts as network 0; every other row uses its network's ID.
				int hn0 = hae.E == Enum_ILadScanItem.ProgramTitle ? 0 : hae.Net.ID;
				int hn1 = haf.E == Enum_ILadScanItem.ProgramTitle ? 0 : haf.Net.ID;
				int hx0 = hae.X;
				int hx1 = hbe.X;
				int hy0 = hae.Y;
				int hy1 = haf.Y;
				int hyi0 = hae.YI;
				int hyi1 = haf.YI;
				// The top row is normalised to the first row counted in its network. A title
				// starts at row 0. A Refresh row moves one row down. A Unit row sets Y0 to one
				// past the network height, for example 6 when Height is 5.
				switch (hae.E)
				{
					case Enum_ILadScanItem.NetworkTitle:
					case Enum_ILadScanItem.ProgramTitle:
						hy0 = 0;
						hyi0 = 0;
						break;
					case Enum_ILadScanItem.Refresh:
						hy0++;
						hyi0 = 0;
						break;
					case Enum_ILadScanItem.Unit:
						hy0 = hae.Net.Height + 1;
						hyi0 = 0;
						break;
				}
				// The bottom edge: a title row means the network above is the last one covered.
				// hn1 is decremented and Y1 becomes that network's height, or 0 when _lad has no
				// network at the new index. Refresh steps back one row, and both Refresh and Unit
				// set YI1 to 2.
				switch (haf.E)
				{
					case Enum_ILadScanItem.NetworkTitle:
					case Enum_ILadScanItem.ProgramTitle:
						hy1 = _lad[--hn1]?.Height ?? 0;
						hyi1 = 0;
						break;
					case Enum_ILadScanItem.Refresh:
						hy1--;
						hyi1 = 2;
						break;
					case Enum_ILadScanItem.Unit:
						hy1 = haf.Net.Height;
						hyi1 = 2;
						break;
				}
				// X0 and X1 come from the two top corners. The bottom-right item is only used in
				// the type check above.
				return new LadViewportReport(Enum_ILadViewportReport.Lad) { N0 = hn0, N1 = hn1, X0 = hx0, X1 = hx1, Y0 = hy0, Y1 = hy1, YI0 = hyi0, YI1 = hyi1 };
			}
			// The STL branch follows the ladder rules, except that it has no sub-row index, so YI0
			// and YI1 are reported as 0.
			if (hac is IStlScanItem && had is IStlScanItem && hbc is IStlScanItem && hbd is IStlScanItem)
			{
				var hae = hac as IStlScanItem;
				var haf = had as IStlScanItem;
				var hbe = hbc as IStlScanItem;
				int hn0 = hae.E == Enum_IStlScanItem.ProgramTitle ? 0 : hae.StlNet.ID;
				int hn1 = haf.E == Enum_IStlScanItem.ProgramTitle ? 0 : haf.StlNet.ID;
				int hx0 = hae.X;
				int hx1 = hbe.X;
				int hy0 = hae.Y;
				int hy1 = haf.Y;
				switch (hae.E)
				{
					case Enum_IStlScanItem.NetworkTitle:
					case Enum_IStlScanItem.ProgramTitle:
						hy0 = 0;
						break;
					case Enum_IStlScanItem.Refresh:
						hy0++;
						break;
					case Enum_IStlScanItem.Unit:
						hy0 = hae.StlNet.Height + 1;
						break;
				}
				switch (haf.E)
				{
					case Enum_IStlScanItem.NetworkTitle:
					case Enum_IStlScanItem.ProgramTitle:
						// For a title at the bottom, the previous network's STL height is used, or
						// 0 when that network or its StlNet is null.
						hy1 = _lad[--hn1]?.StlNet?.Height ?? 0;
						break;
					case Enum_IStlScanItem.Refresh:
						hy1--;
						break;
					case Enum_IStlScanItem.Unit:
						hy1 = haf.StlNet.Height;
						break;
				}
				return new LadViewportReport(Enum_ILadViewportReport.Stl) { N0 = hn0, N1 = hn1, X0 = hx0, X1 = hx1, Y0 = hy0, Y1 = hy1, YI0 = 0, YI1 = 0 };
			}
			// The FBD branch repeats the STL rules against FbdNet.
			if (hac is IFbdScanItem && had is IFbdScanItem && hbc is IFbdScanItem && hbd is IFbdScanItem)
			{
				var hae = hac as IFbdScanItem;
				var haf = had as IFbdScanItem;
				var hbe = hbc as IFbdScanItem;
				int hn0 = hae.E == Enum_IFbdScanItem.ProgramTitle ? 0 : hae.FbdNet.ID;
				int hn1 = haf.E == Enum_IFbdScanItem.ProgramTitle ? 0 : haf.FbdNet.ID;
				int hx0 = hae.X;
				int hx1 = hbe.X;
				int hy0 = hae.Y;
				int hy1 = haf.Y;
				switch (hae.E)
				{
					case Enum_IFbdScanItem.NetworkTitle:
					case Enum_IFbdScanItem.ProgramTitle:
						hy0 = 0;
						break;
					case Enum_IFbdScanItem.Refresh:
						hy0++;
						break;
					case Enum_IFbdScanItem.Unit:
						hy0 = hae.FbdNet.Height + 1;
						break;
				}
				switch (haf.E)
				{
					case Enum_IFbdScanItem.NetworkTitle:
					case Enum_IFbdScanItem.ProgramTitle:
						hy1 = _lad[--hn1]?.FbdNet?.Height ?? 0;
						break;
					case Enum_IFbdScanItem.Refresh:
						hy1--;
						break;
					case Enum_IFbdScanItem.Unit:
						hy1 = haf.FbdNet.Height;
						break;
				}
				return new LadViewportReport(Enum_ILadViewportReport.Fbd) { N0 = hn0, N1 = hn1, X0 = hx0, X1 = hx1, Y0 = hy0, Y1 = hy1, YI0 = 0, YI1 = 0 };
			}
			return new LadViewportReport(Enum_ILadViewportReport.None);
		}
			/// <summary>
			/// 返回坐标--ILad专用
			/// </summary>
			/// <param name="ni">梯形图网格在编号</param>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <param name="attr"></param>
			/// <returns></returns>
			public bool GetGlobalPosition(int ni, int x, int y, int yi, Enum_GlobalPositionAttributes attr, out Point p)
		{
			// On every false return, p stays at default (0,0).
			p = default(Point);
			FrameworkElement fel = null;
			if (LadScanner == null) { return false; }
			if (Lad.ProgType == Enum_ProgramType.Lad)
			{
				ILadNet net = Lad[ni];
				if (net == null) { return false; }
				// yi is used only while y lies inside the network (y < net.Height); rows at or
				// below the height use sub-row 0.
				ILadScanItem sel = new LadScanItem(Enum_ILadScanItem.Unit, net, x, y, y >= net.Height ? 0 : yi);
				int hx = LadScanner.GetX(sel);
				int hy = LadScanner.GetY(sel);
				// The position is known only when HitLogic reports a FrameworkElement at that
				// stack cell. Otherwise fel stays null and the method returns false.
				MVirStackHitTestReport report = UI_In.HitLogic(hx, hy);
				if (report?.HitUI is FrameworkElement) { fel = (FrameworkElement)report.HitUI; }
			}
			else if (Lad.ProgType == Enum_ProgramType.Stl)
			{
				IStlNet net = Lad.Stl[ni];
				if (net == null) { return false; }
				var sel = new StlScanItem(Enum_IStlScanItem.Unit, net, x, y);
				int hx = LadScanner.GetX(sel);
				int hy = LadScanner.GetY(sel);
				MVirStackHitTestReport report = UI_In.HitLogic(hx, hy);
				if (report?.HitUI is FrameworkElement) { fel = (FrameworkElement)report.HitUI; }
			}
			else if (Lad.ProgType == Enum_ProgramType.Fbd)
			{
				IFbdNet net = Lad.Fbd[ni];
				if (net == null) { return false; }
				var sel = new FbdScanItem(Enum_IFbdScanItem.Unit, net, x, y);
				int hx = LadScanner.GetX(sel);
				int hy = LadScanner.GetY(sel);
				MVirStackHitTestReport report = UI_In.HitLogic(hx, hy);
				if (report?.HitUI is FrameworkElement) { fel = (FrameworkElement)report.HitUI; }
			}
			if (fel == null) { return false; }
			// The docked view takes its position from MW.GetPos. The floating view translates the
			// element's origin into CV_Out's coordinates.
			if (IsFloating == false) { p = MW.GetPos(4, fel); }
			else { p = fel.TranslatePoint(new Point(0, 0), CV_Out); }
			// Right takes priority over Left. When neither flag is set, the point moves to the
			// horizontal centre, for example +30 for a 60-wide element. Down and Up work the
			// same way vertically.
			if (((int)attr & (int)Enum_GlobalPositionAttributes.Right) != 0) { p.X += fel.ActualWidth; }
			else if (((int)attr & (int)Enum_GlobalPositionAttributes.Left) == 0) { p.X += fel.ActualWidth / 2; }
			if (((int)attr & (int)Enum_GlobalPositionAttributes.Down) != 0) { p.Y += fel.ActualHeight; }
			else if (((int)attr & (int)Enum_GlobalPositionAttributes.Up) == 0) { p.Y += fel.ActualHeight / 2; }
			return true;
		}
		/// <summary>
		/// LadViewItem.UnitHeight is the same row height that SpotBoardAnim_Update1 uses to size
		/// spot rectangles.
		/// </summary>
		public double GetUnitHeight() { return LadViewItem.UnitHeight; }
		#endregion

		#region 图像处理器
			/// <summary>
			/// 这里返回指定的图像引用
			/// </summary>
			/// <param name="e"></param>
			/// <returns></returns>
			public ILadViewFrameworkImage ImageBooster(Enum_LadViewFrameworkImage e)
		{
			LadViewFrameworkImage hIm = null;
			// GetEquvialent is followed until an enum maps to itself, so A→B, B→B resolves to B. A
			// null anywhere in the chain returns null.
			var k = LadViewFrameworkImage.GetEquvialent(e);
			while (k != null && k != e) { e = (Enum_LadViewFrameworkImage)k; k = LadViewFrameworkImage.GetEquvialent(e); }
			if (k == null) { return null; }
			// The cache is keyed by the resolved enum, so every equivalent request shares one
			// LadViewFrameworkImage instance.
			if (booster.TryGetValue(e, out hIm)) { return hIm; }
			hIm = new LadViewFrameworkImage(e);
			booster.Add(e, hIm);
			return hIm;
		}
		#endregion

		#region 梯形图窗口和监视画面
			/// <summary>
			/// 这里设置初始化监视部分的编辑框
			/// </summary>
			protected void InitializeDialog()
		{
			// The dialog is created once here, and its Yes event is routed to
			// OnMonitorEditModeSelected.
			monieditselector = new Draverio.View.Programs.Dialogs.SelectEditProgramOrValueDialog();
			monieditselector.Yes += OnMonitorEditModeSelected;
		}
		#endregion

		#region 备注栏和文字获取
		/// <summary>
		/// 返回单位的备注内容
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public FormattedText GetComment(ILadVal val, FontUnit font)
		{
			var unit = val.Parent;
			// With no parent unit or no font, no text is built and null is returned.
			if (unit == null || font == null) { return null; }
			// The ladder default is "name:comment". In GXW3 mode and in STL/FBD programs, only the
			// comment is shown.
			string text = string.Format("{0}:{1}", val.ShowName, val.Comment);
			if (MC.GXW3Pro != null || Lad?.ProgType == Enum_ProgramType.Stl || Lad?.ProgType == Enum_ProgramType.Fbd) { text = val.Comment; }
			FormattedText ft = text.GetFormattedText(font.Typeface, font.FontSize, font.Foreground);
			// Every branch caps the text at 4 lines; only the wrap width differs. GXW3 mode uses
			// the active item's unit width, or 100 when there is no active item.
			if (MC.GXW3Pro != null)
			{
				ft.MaxLineCount = 4;
				ft.MaxTextWidth = GXW3LV.ActivedItem?.GetUnitWidth() ?? 100;
			}
			else if (Lad?.ProgType == Enum_ProgramType.Stl || Lad?.ProgType == Enum_ProgramType.Fbd)
			{
				ft.MaxLineCount = 4;
				// STL and FBD wrap to a single unit width.
				ft.MaxTextWidth = LadViewItem.UnitWidth;
			}
			else
			{
				ft.MaxLineCount = 4;
				// Ladder wraps across the unit's full span, for example 3 × UnitWidth for a unit 3
				// cells wide.
				ft.MaxTextWidth = LadViewItem.UnitWidth * unit.Width;
			}
			return ft;
		}
			/// <summary>
			/// 这里返回正常显示的备注
			/// </summary>
			/// <param name="val"></param>
			/// <returns></returns>
			public FormattedText GetComment(ILadVal val)
		{
			// FS supplies a font for each usage and status pair; the multi-select overload below
			// differs only in the Selected status.
			FontUnit font = FS[Enum_FontUsage.LadComment, Enum_FontStatus.Default];
			return GetComment(val, font);
		}
			/// <summary>
			/// 这里返回在多选的时候的备注选项
			/// </summary>
			/// <param name="val"></param>
			/// <returns></returns>
			public FormattedText GetCommentMultiSelected(ILadVal val)
		{
			FontUnit font = FS[Enum_FontUsage.LadComment, Enum_FontStatus.Selected];
			return GetComment(val, font);
		}
			public bool GetAndCloseInputing(out string text)
		{
			text = string.Empty;
			// The box text is taken before the box is closed. When the box is not open, text stays
			// empty and false is returned.
			if (IsValBoxOpened == true)
			{
				text = this.UI_ValBox.Text;
				IsValBoxOpened = false;
				return true;
			}
			return false;
		}
		#endregion

		#region 新的调试输出
			public bool MonitorUnfinishedString(ILadVal val)
		{
			// Every guard must pass before the string is modified: Debug status, a ShowAsString
			// value, and a Store on the monitor element.
			if (Lad?.Status != Enum_LadStatus.Debug) { return false; }
			if (val == null || val.Type?.Ex != Enum_ILadValTypeEx.ShowAsString) { return false; }
			if ((val as IMonitorViewportElement)?.Store == null) { return false; }
			LadViewString inst = null;
			// The Instances lookup runs under a lock on Instances itself. A value with no
			// registered LadViewString returns false.
			lock (LadViewString.Instances) { LadViewString.Instances.TryGetValue(val, out inst); }
			if (inst == null) { return false; }
			// A string whose CatchEnd is already set is not modified again.
			if (inst.CatchEnd == true) { return false; }
			MC.ModifyString(val.Store);
			return true;
		}
		#endregion
	
		#region 数值输入框
		/// <summary>
		/// 帮助更新最近的那个前面板
		/// </summary>
		protected void SpotBoardAnim_Store0()
		{
			// Anim is shared with SpotBoardAnim_Update1: this method fills Spot0/Dir0, and Update1
			// fills Spot1/Dir1.
			var anim = this.UI_SpotBoard.Anim;
			// Moves the latest target into the previous slot before SpotBoardAnim_Update1
			// recomputes it. With None (on screen), the start is the board's current on-screen rect rather
			// than the stored one.
			anim.Dir0 = anim.Dir1;
			anim.Spot0 = anim.Spot1;
			if (anim.Dir0 == Enum_LadSpotDirection.None)
			{
				anim.Spot0 = this.UI_SpotBoard.GetActualSpot();
			}
		}
			/// <summary>
			/// 帮助更新最新的那个前面板
			/// </summary>
			protected void SpotBoardAnim_Update1(DependencyPropertyChangedEventArgs? e)
		{
			var anim = this.UI_SpotBoard.Anim;
			// When e is null, anim.E keeps its previous value and only the target geometry is
			// recomputed.
			if (e != null)
			{
				// The open/close kind is recomputed only when a property change is passed in: null
				// to core gives Show, core to null gives Hide, and anything else gives Move.
				anim.E = Enum_LadSpotBoardAnim.Move;
				if (e.Value.OldValue is LadSpotBoardCore == false)
				{
					if (e.Value.NewValue is LadSpotBoardCore) { anim.E = Enum_LadSpotBoardAnim.Show; }
				}
				if (e.Value.OldValue is LadSpotBoardCore)
				{
					if (e.Value.NewValue is LadSpotBoardCore == false) { anim.E = Enum_LadSpotBoardAnim.Hide; }
				}
			}
			// While a core exists, a new target rectangle is computed. Without one, the board
			// shrinks toward the centre of its previous rectangle in the else branch.
			if (this.SpotBoardCore != null)
			{
				var core = this.SpotBoardCore;
				UIElement com = null;
				Point point = default(Point);
				Enum_LadSpotDirection dir = Enum_LadSpotDirection.None;
				ILadScanItem lad = null;
				IStlScanItem stl = null;
				IFbdScanItem fbd = null;
				int x = 0, y = 0;
				if (SpotBoardCore.TargetSTB != null)
				{
					// editor may be null when no open editor holds this STB; the measure call
					// decides whether that case still yields a rect.
					var editor = steditor_useds.FirstOrDefault(_editor => _editor.Core == SpotBoardCore.TargetSTB);
					Rect rect;
					// A successful measure makes the text rect the final target. The early return
					// also skips the Boundary update at the end of this method.
					if (SpotBoard_TargetSTB_Measure(SpotBoardCore, editor, this, out rect))
					{
						anim.Spot1 = rect;
						anim.Dir1 = Enum_LadSpotDirection.None;
						return;
					}
				}
				// Cell coordinates are computed the same way as in TableIntoView, with sub-row 0
				// for ladder.
				switch (Lad?.ProgType)
				{
					case Enum_ProgramType.Lad:
						lad = new LadScanItem(Enum_ILadScanItem.Unit, core.Net, core.X, core.Y, 0);
						x = LadScanner.GetX(lad); y = LadScanner.GetY(lad);
						break;
					case Enum_ProgramType.Stl:
						stl = new StlScanItem(Enum_IStlScanItem.Unit, core.Net.StlNet, core.X, core.Y);
						x = LadScanner.GetX(stl); y = LadScanner.GetY(stl);
						break;
					case Enum_ProgramType.Fbd:
						fbd = new FbdScanItem(Enum_IFbdScanItem.Unit, core.Net.FbdNet, core.X, core.Y);
						x = LadScanner.GetX(fbd); y = LadScanner.GetY(fbd);
						break;
				}
				// When no scan item was built, Spot1 and Dir1 keep their earlier values.
				if (lad != null || stl != null || fbd != null)
				{
					com = this.UI_In.HitLogic(x, y)?.HitUI;
					if (com is FrameworkElement)
					{
						dir = Enum_LadSpotDirection.None;
						// The hit element's origin is converted into this control's coordinates,
						// so the spot rect lines up with the control.
						point = com.TranslatePoint(new Point(0, 0), this);
					}
					else
					{
						// The cell has no realized element, so side flags are ORed onto None to
						// tell which edge of the viewport the target lies beyond. Point stays at
						// (0,0).
						if (x < this.UI_In.X) { dir |= Enum_LadSpotDirection.Left; }
						if (x >= this.UI_In.X + this.UI_In.VW) { dir |= Enum_LadSpotDirection.Right; }
						if (y < this.UI_In.Y) { dir |= Enum_LadSpotDirection.Up; }
						if (y >= this.UI_In.Y + this.UI_In.VH) { dir |= Enum_LadSpotDirection.Down; }
					}
					// For ladder, the point moves from the hit cell back to the unit's origin; for
					// example, core.X 3 in a unit at X 1 shifts by -2 × UnitWidth. The width
					// covers unit.Width cells, and the height covers lad.HI rows.
					if (lad != null)
					{
						ILadUnit unit = lad.Unit;
						double theWid = (unit?.Width ?? 1) * LadViewItem.UnitWidth;
						double theHei = lad.HI * LadViewItem.UnitHeight;
						if (unit != null)
						{
							point.X += (unit.X - core.X) * LadViewItem.UnitWidth;
							point.Y += (unit.Y - core.Y) * LadViewItem.UnitHeight;
						}
						anim.Spot1 = new Rect(point.X, point.Y, theWid, theHei);
					}
					if (stl != null)
					{
						// An STL target is always a single cell.
						double theWid = LadViewItem.UnitWidth;
						double theHei = LadViewItem.UnitHeight;
						anim.Spot1 = new Rect(point.X, point.Y, theWid, theHei);
					}
					if (fbd != null)
					{
						// An FBD unit is sized by its width and height in cells, with 1 × 1 used
						// when there is no unit.
						IFbdUnit unit = fbd.Unit;
						double theWid = (unit?.Width ?? 1) * LadViewItem.UnitWidth;
						double theHei = (unit?.Height ?? 1) * LadViewItem.UnitHeight;
						if (unit != null)
						{
							point.X += (unit.X - core.X) * LadViewItem.UnitWidth;
							point.Y += (unit.Y - core.Y) * LadViewItem.UnitHeight;
						}
						anim.Spot1 = new Rect(point.X, point.Y, theWid, theHei);
					}
					anim.Dir1 = dir;
				}
			}
			else
			{
				// The closing target is the centre half of Spot0; for example, (100,40,80,20)
				// becomes (120,45,40,10).
				anim.Dir1 = Enum_LadSpotDirection.None;
				anim.Spot1 = new Rect(anim.Spot0.X + anim.Spot0.Width / 4, anim.Spot0.Y + anim.Spot0.Height / 4, anim.Spot0.Width / 2, anim.Spot0.Height / 2);
			}
			{
				// Boundary is the control's actual size with its origin shifted by (-80,-24), and
				// it is refreshed on every path except the STB early return.
				var offset = new Point(-80, -24);
				anim.Boundary = new Rect(offset.X, offset.Y, this.ActualWidth, ActualHeight);
			}
		}
		#endregion
	}
}
