/*
 * Overlays a select button beside the title of each expanded network visible in a LadView, letting
 * the user pick one network of the ladder bound to Lad. UpdateSelectButtons asks the view which
 * networks lie in its viewport, locates each title through the view's scanner and hit test, and
 * positions pooled buttons on CV_Main. Clicking one raises Select with that network, and the
 * cancel button raises Cancel. With Lad unset, updating shows nothing new.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// LadNetSelector.xaml 的交互逻辑
	/// </summary>
	public partial class LadNetSelector : UserControl
	{
		public LadNetSelector()
		{
			InitializeComponent();
			// Runs after InitializeComponent because it writes to UI_Cancel_Icon, which the XAML
			// creates.
			InitializeCancelIcon();
		}

		#region 梯形图选择
		public static readonly DependencyProperty LadProperty = DependencyProperty.Register
			(nameof(Lad), typeof(ILad), typeof(LadNetSelector), new PropertyMetadata(null, OnPropertyChanged_Lad));
		public ILad Lad { get { return (ILad)GetValue(LadProperty); } set { SetValue(LadProperty, value); } }
		private static void OnPropertyChanged_Lad(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadNetSelector lns) lns.OnLadChanged(e);
		}
		/// <summary>
		/// Derived controls may react here; the base class does nothing when Lad changes.
		/// </summary>
		protected virtual void OnLadChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register
			(nameof(Message), typeof(string), typeof(LadNetSelector), new PropertyMetadata(string.Empty));
		public string Message { get { return (string)GetValue(MessageProperty); } set { SetValue(MessageProperty, value); } }
		protected void InitializeCancelIcon()
		{
			// The cancel glyph is one closed, filled figure 20 by 16 units shaped as a cross.
			StreamGeometry geometry = new StreamGeometry();
			using (StreamGeometryContext context = geometry.Open())
			{
				context.BeginFigure(new Point(0, 0), true, true);
				context.LineTo(new Point(3, 0), true, false);
				context.LineTo(new Point(10, 7), true, false);
				context.LineTo(new Point(17, 0), true, false);
				context.LineTo(new Point(20, 0), true, false);
				context.LineTo(new Point(12, 8), true, false);
				context.LineTo(new Point(20, 16), true, false);
				context.LineTo(new Point(17, 16), true, false);
				context.LineTo(new Point(10, 9), true, false);
				context.LineTo(new Point(3, 16), true, false);
				context.LineTo(new Point(0, 16), true, false);
				context.LineTo(new Point(8, 8), true, false);
			}
			UI_Cancel_Icon.Data = geometry;
		}
		/// <summary>
		/// Buttons are kept and reused across updates; selectButtons_used counts how many the
		/// current update has placed.
		/// </summary>
		private readonly List<Button> selectButtons = new List<Button>();
		private int selectButtons_used = 0;
		internal void UpdateSelectButtons(LadView ladview)
		{
			ILad? lad = Lad;
			if (lad == null) return;
			ILadViewportReport? report = ladview._AnalyzeViewport(lad);
			if (report == null) return;
			selectButtons_used = 0;
			for (int ni = report.N0; ni <= report.N1; ni++)
			{
				ILadNet net = lad[ni];
				if (net == null) continue;
				if (!net.IsExpand) continue;//跳过未展开的网络
				int? y = null;
				// The title position is looked up with the scan item type matching the program
				// type; any other type leaves y null and the network is skipped.
				switch (lad.ProgType)
				{
					case Enum_ProgramType.Ladder:
						LadScanItem lsi = new LadScanItem(Enum_ILadScanItem.NetworkTitle, net);
						y = ladview.LadScanner.GetY(lsi);
						break;
					case Enum_ProgramType.Stl:
						STLs.StlScanItem ssi = new STLs.StlScanItem(Draverio.Common.Programs.STLs.Enum_IStlScanItem.NetworkTitle, net.StlNet!);
						y = ladview.LadScanner.GetY(ssi);
						break;
					case Enum_ProgramType.FBD:
						FBDs.FbdScanItem fsi = new FBDs.FbdScanItem(Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.NetworkTitle, net.FbdNet!);
						y = ladview.LadScanner.GetY(fsi);
						break;
				}
				if (y == null) continue;
				// Hit testing at x 0 finds the element drawn for the title row, whose origin is
				// converted into CV_Main coordinates to align the button.
				UIElement? hit = ladview.UI_In.HitLogic(0, y.Value)?.HitUI;
				if (hit == null) continue;
				Point p = hit.TranslatePoint(new Point(0, 0), CV_Main);
				Button? button = null;
				// A button is created only when the pool is exhausted and is added to the canvas
				// once, then reused by later updates.
				while (selectButtons.Count <= selectButtons_used)
				{
					button = new Button();
					button.Content = Draverio.Common.Properties.Resources.SelectHere;
					button.FontSize = 14;
					button.Click += OnSelected;
					selectButtons.Add(button);
					CV_Main.Children.Add(button);
				}
				button = selectButtons[selectButtons_used++];
				button.Tag = net;
				button.Visibility = Visibility.Visible;
				Canvas.SetLeft(button, 0);
				Canvas.SetTop(button, p.Y);
			}
			// Leftover pooled buttons are hidden and lose their network, so a stale one cannot
			// raise Select.
			for (int ni = selectButtons_used; ni < selectButtons.Count; ni++)
			{
				Button button = selectButtons[ni];
				button.Tag = null;
				button.Visibility = Visibility.Hidden;
			}
		}
		public event LadNetSelectEventHandler? Select;
		#endregion
		#region 取消方式
		public event RoutedEventHandler? Cancel;
		private void BN_Cancel_Click(object sender, RoutedEventArgs e)
		{
			Cancel?.Invoke(this, e);
		}
		#endregion
		private void OnSelected(object sender, RoutedEventArgs e)
		{
			// Only a button carrying a network in its Tag raises Select.
			if (!(sender is Button)) return;
			Button button = (Button)sender;
			if (!(button.Tag is ILadNet)) return;
			ILadNet net = (ILadNet)button.Tag;
			Select?.Invoke(this, new LadNetSelectEventArgs(net));
		}
	}
	public class LadNetSelectEventArgs : EventArgs
	{
		public LadNetSelectEventArgs(ILadNet _net)
		{
			Network = _net;
		}
		public ILadNet Network { get; private set; }
	}
}
