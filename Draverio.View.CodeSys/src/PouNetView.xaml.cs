/*
 * Draws one network of a POU as a WPF control and reports mouse activity on it. Setting Core
 * derives the selection state from the parent POU's caret and switches Pou, whose caret changes
 * keep that state current. It then calls Reset, which creates missing view objects and lays them
 * out level by level. Reset merges their geometry into the two paths and sizes the control.
 * IsMonitor is bound on load to the ancestor PouGraphicView and shows an access-path overlay
 * clipped per object. Hover and hit results go to that ancestor only between Loaded and Unloaded.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;

namespace Draverio.View.CodeSys
{
	using Common;
	using Common.UI.Colors;
	using Common.UI.Themes;
	using Common.Programs.CodeSys;

	public partial class PouNetView
		: UserControl, IPouNetView
	{

		/// <summary>
		/// Width reserved for the left network button; Reset adds it to the laid-out content width.
		/// </summary>
		public static double LeftButtonWidth = 64;
		/// <summary>
		/// Top is also subtracted from the mouse position in UI_Cover_MouseMove, because layout
		/// places the first object at y = 0.
		/// </summary>
		public static Thickness ContentMargin = new Thickness(20, 24, 20, 4);

		/// <summary>
		/// Fallback brushes used by UpdateColors when App.RS returns no entry for the colour usage
		/// and status.
		/// </summary>
		public static Brush LadView_Path_Fill_Default = new SolidColorBrush(Color.FromArgb(0xff, 0xf0, 0xf0, 0xff));
		public static Brush LadView_Path_Stroke_Default = new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0x00));
		public static Brush LadView_AccPath_Stroke_Default = new SolidColorBrush(Color.FromArgb(0xff, 0x30, 0x80, 0x30));

		/// <summary>
		/// Nearest PouGraphicView ancestor, found in OnLoaded and cleared in OnUnloaded; every
		/// mouse handler does nothing while it is null.
		/// </summary>
		private PouGraphicView parent = null;

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core),
			typeof(IPouNet), typeof(PouNetView), new PropertyMetadata(null, OnPropertyChanged_Core));
		public IPouNet Core
		{
			get { return (IPouNet)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PouNetView) ((PouNetView)d).OnCoreChanged(e);
		}
		/// <summary>
		/// Assigning Pou moves the caret subscription to the new POU, so selection keeps following
		/// the caret after this first computation.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			IsSelected = (Core != null) && (Core?.Parent?.Caret?.Net == Core);
			// Evaluated after IsSelected so the && short-circuit guards the dereference:
			// IsSelected is true only when Core, Parent and Caret are all non-null.
			IsSelectedAll = IsSelected && Core.Parent.Caret.E == Enum_PouCaret.ALL;

			if (Core != null) BN_Left.Content = $"{Common.Properties.Resources.Network} {Core.ID}";

			Pou = Core?.Parent;

			Reset();
		}

		public static readonly DependencyProperty PouProperty = DependencyProperty.Register(nameof(Pou),
			typeof(IPou), typeof(PouNetView), new PropertyMetadata(null, OnPropertyChanged_Pou));
		public IPou Pou
		{
			get { return (IPou)GetValue(PouProperty); }
			set { SetValue(PouProperty, value); }
		}
		private static void OnPropertyChanged_Pou(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PouNetView) ((PouNetView)d).OnPouChanged(e);
		}
		protected virtual void OnPouChanged(DependencyPropertyChangedEventArgs e)
		{
			// Detaching from the old POU before attaching to the new one keeps the view from
			// reacting to caret changes of a POU it no longer shows.
			if (e.OldValue is IPou) ((IPou)e.OldValue).PropertyChanged -= OnPouPropertyChanged;
			if (e.NewValue is IPou) ((IPou)e.NewValue).PropertyChanged += OnPouPropertyChanged;
		}

		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected),
			typeof(bool), typeof(PouNetView), new PropertyMetadata(false, OnPropertyChanged_IsSelected));
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}
		private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PouNetView) ((PouNetView)d).OnIsSelectedChanged(e);
		}
		protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
		{
			// Losing selection clears BN_Emo's selection; gaining it leaves BN_Emo as it is.
			if (!IsSelected)
			{
				BN_Emo.IsSelected = false;
			}
		}
		public static readonly DependencyProperty IsSelectedAllProperty = DependencyProperty.Register(nameof(IsSelectedAll),
			typeof(bool), typeof(PouNetView), new PropertyMetadata(false, OnPropertyChanged_IsSelectedAll));
		public bool IsSelectedAll
		{
			get { return (bool)GetValue(IsSelectedAllProperty); }
			set { SetValue(IsSelectedAllProperty, value); }
		}
		private static void OnPropertyChanged_IsSelectedAll(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PouNetView) ((PouNetView)d).OnIsSelectedAllChanged(e);
		}
		protected virtual void OnIsSelectedAllChanged(DependencyPropertyChangedEventArgs e)
		{
			if (!IsSelectedAll)
			{
				BN_Emo.IsSelected = false;
			}
		}

		public static readonly DependencyProperty IsMonitorProperty = DependencyProperty.Register(nameof(IsMonitor),
			typeof(bool), typeof(PouNetView), new PropertyMetadata(false, OnPropertyChanged_IsMonitor));
		public bool IsMonitor
		{
			get { return (bool)GetValue(IsMonitorProperty); }
			set { SetValue(IsMonitorProperty, value); }
		}
		private static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PouNetView) ((PouNetView)d).OnIsMonitorChanged(e);
		}
		protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateMonitor();
		}

		public PouNetView()
		{
			InitializeComponent();

			UpdateColors();

			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		/// <summary>
		/// 刷新
		/// </summary>
		public void Reset()
		{
			// Without a Core the current geometry and size stay unchanged.
			if (Core == null) return;

			// Empty network: minimum width plus chrome, margins only for height, e.g. width =
			// LD_NetworkMinWidth + 64 + 20 + 20 and height = 24 + 4 = 28.
			if (Core.Count == 0)
			{
				Width = PouViewObject.LD_NetworkMinWidth + LeftButtonWidth + ContentMargin.Left + ContentMargin.Right;
				Height = ContentMargin.Top + ContentMargin.Bottom;
				return;
			}

			var path = new GeometryGroup();
			double width = PouViewObject.LD_NetworkMinWidth;
			double height = 0.0;

			// View objects are created only where missing, so existing ones are reused and only
			// repositioned.
			for (var i = 0; i < Core.Count; i++)
			{
				var obj = Core[i];
				if (obj != null && obj.View == null)
				{
					obj.View = CreateViewObject(obj);
				}
			}

			// Levels run upward from 0 and stop at the first level with no object, so at most 256
			// levels are laid out. Level 0 objects are stacked by SequenceRoot, and each object is
			// then passed to TransformFromTo as its own root. Ascending order lets higher-level
			// networks be placed after the lower level they are aligned to.
			for (var l = 0; l < 256; l++)
			{
				bool flag = false;
				// y restarts at 0 for each level but only level 0 uses it to stack roots.
				double y = 0;
				for (var i = 0; i < Core.Count; i++)
				{
					var obj = Core[i];
					if (
						obj != null && obj.View != null &&
						obj.FromToLevel == l
					)
					{
						flag = true;

						if (l == 0)
						{
							SequenceRoot(obj, ref y);
						}

						TransformFromTo(obj, obj);
					}
				}
				if (!flag) break;
			}

			// Content size is the union of all object rects, never narrower than the minimum.
			// Example: bottoms 40 and 90 give height 90, so Height = 90 + 28 = 118.
			for (var i = 0; i < Core.Count; i++)
			{
				var obj = Core[i];
				if (obj != null && obj.View != null)
				{
					path.Children.Add(obj.View.Geometry);
					width = Math.Max(width, obj.View.Rect.Right);
					height = Math.Max(height, obj.View.Rect.Bottom);
				}
			}

			UI_Path.Data = path;
			// Both paths share one geometry; the access path only shows through the clip set in
			// UpdateMonitor.
			UI_AccessPath.Data = path;

			BN_Emo.InvalidateVisual();

			Width = width + LeftButtonWidth + ContentMargin.Left + ContentMargin.Right;
			Height = height + ContentMargin.Top + ContentMargin.Bottom;

			// The access-path clip depends on the new positions, so it is rebuilt after layout.
			UpdateMonitor();
		}

		public void UpdateMonitor()
		{
			if (Core == null) return;

			UI_Text.InvalidateVisual();

			// With monitoring off the overlay is just collapsed; its last clip is left in place.
			if (!IsMonitor)
			{
				UI_AccessPath.Visibility = Visibility.Collapsed;
			}
			else
			{
				var path = new GeometryGroup();

				for (var i = 0; i < Core.Count; i++)
				{
					var obj = Core[i];
					if (obj != null && obj.View != null)
					{
						// Direct cast: a View that is not a PouViewObject throws
						// InvalidCastException here.
						var viewObj = (PouViewObject)obj.View;
						path.Children.Add(viewObj.GetAccessPathClip());
					}
				}

				UI_AccessPath.Clip = path;
				UI_AccessPath.Visibility = Visibility.Visible;
			}
		}

		public void UpdateColors()
		{
			UI_Path.Fill = App.RS[Enum_ColorUsage.LadView_PLCOpen, Enum_ColorStatus.Background]?.Brush ?? LadView_Path_Fill_Default;
			UI_Path.Stroke = App.RS[Enum_ColorUsage.LadView_PLCOpen, Enum_ColorStatus.Foreground]?.Brush ?? LadView_Path_Stroke_Default;
			UI_AccessPath.Stroke = App.RS[Enum_ColorUsage.LadView_PLCOpen, Enum_ColorStatus.BoolOn]?.Brush ?? LadView_AccPath_Stroke_Default;
			// The border contrasts with the theme background; with no current theme it is black.
			BD_Border.BorderBrush = (MUITheme.Now?.IsBackgroundDark ?? false) ? Brushes.White : Brushes.Black;
		}

		public IPouViewObject CreateViewObject(IPouObj obj)
		{
			return PouViewObject.Create(obj);
		}

		/// <summary>
		/// 计算顺序流程的坐标
		/// </summary>
		/// <param name="root">顺序分支</param>
		/// <param name="y">顺序分支上沿坐标,返回时为下沿坐标</param>
		protected void SequenceRoot(IPouObj root, ref double y)
		{
			// Places a root at x = 0 and top y, keeping its size, and advances y by its height.
			// Example: heights 30 and 50 put the roots at 0 and 30 and leave y at 80.
			PouViewObject rootView = root.View as PouViewObject;
			if (rootView == null) return;

			rootView.Rect = new Rect(0, y, rootView.Rect.Width, rootView.Rect.Height);
			rootView.TransformGeometry();

			y = y + rootView.Rect.Height;
		}

		/// <summary>
		/// 计算转入转出流程的坐标
		/// </summary>
		/// <param name="root">非顺序分支</param>
		/// <param name="obj">顺序分支或接点</param>
		protected void TransformFromTo(IPouObj root, IPouObj obj)
		{
			// Recurses through sequences, units and argument expressions. At a jump end it moves
			// the whole top-level network holding the partner end when that partner is on a higher
			// level.
			if (obj == null) return;

			// 顺序分支
			if (obj is IPouSequ)
			{
				IPouSequ sequ = (IPouSequ)obj;
				for (var k = 0; k < sequ.Count; k++)
				{
					var objp = sequ[k];
					TransformFromTo(root, objp);
				}
			}

			// 非顺序分支
			if (obj is IPouUnit)
			{
				IPouUnit unit = (IPouUnit)obj;
				for (var k = 0; k < unit.Count; k++)
				{
					var objp = unit[k];
					TransformFromTo(root, objp);
				}
			}

			// 入参
			if (obj is IPouArg)
			{
				IPouArg arg = (IPouArg)obj;
				TransformFromTo(root, arg.Ex);
			}

			// 转入
			if (obj is IPouFrom)
			{
				IPouFrom from = (IPouFrom)obj;

				// 只有转入在转出的层上,才定位
				if (from.To != null && from.To.FromToLevel > from.FromToLevel)
				{
					// Climbs Parent links to the partner's top-level object, which is the network
					// view that gets moved.
					IPouObj rootnet = from.To;
					while (rootnet.Parent != null) rootnet = rootnet.Parent;

					PouViewObject rootView = root.View as PouViewObject;
					PouViewObject netView = rootnet.View as PouViewObject;
					PouViewObject fromView = from.View as PouViewObject;
					PouViewObject toView = from.To.View as PouViewObject;

					if (rootView == null) return;
					if (netView == null) return;
					if (fromView == null) return;
					if (toView == null) return;

					// The network is moved to the origin before the locations are read. It is then
					// offset so the partner's input point lands on this From's input point.
					// Example: From input at (100, 40) and partner input at (10, 5) give Rect at
					// (90, 35).
					netView.Rect = new Rect(new Point(), netView.Rect.Size);
					Rect fromRectPar = fromView.GetLocation(), toRectPar = toView.GetLocation();
					Point fromPoint = new Point(), toPoint = new Point();

					fromPoint.X = fromRectPar.X + fromView.InputPoint.X;
					fromPoint.Y = fromRectPar.Y + fromView.InputPoint.Y;
					toPoint.X = toRectPar.X + toView.InputPoint.X;
					toPoint.Y = toRectPar.Y + toView.InputPoint.Y;

					netView.Rect = new Rect(fromPoint.X - toPoint.X, fromPoint.Y - toPoint.Y, netView.Rect.Width, netView.Rect.Height);
					netView.TransformGeometry();
				}
			}

			// 转出
			if (obj is IPouTo)
			{
				IPouTo to = (IPouTo)obj;

				// 只有转出在转入的层上,才定位
				if (to.From != null && to.From.FromToLevel > to.FromToLevel)
				{
					// Mirror of the From branch: the network holding the partner From is moved to
					// align output points.
					IPouObj rootnet = to.From;
					while (rootnet.Parent != null) rootnet = rootnet.Parent;

					PouViewObject rootView = root.View as PouViewObject;
					PouViewObject netView = rootnet.View as PouViewObject;
					PouViewObject toView = to.View as PouViewObject;
					PouViewObject fromView = to.From.View as PouViewObject;

					if (rootView == null) return;
					if (netView == null) return;
					if (fromView == null) return;
					if (toView == null) return;

					netView.Rect = new Rect(new Point(), netView.Rect.Size);
					Rect fromRectPar = fromView.GetLocation(), toRectPar = toView.GetLocation();
					Point fromPoint = new Point(), toPoint = new Point();

					// Here fromPoint holds this To's output point and toPoint the partner From's
					// output point. The difference moves the partner's network so its output lands
					// on this To's output.
					fromPoint.X = toRectPar.X + toView.OutputPoint.X;
					fromPoint.Y = toRectPar.Y + toView.OutputPoint.Y;
					toPoint.X = fromRectPar.X + fromView.OutputPoint.X;
					toPoint.Y = fromRectPar.Y + fromView.OutputPoint.Y;

					netView.Rect = new Rect(fromPoint.X - toPoint.X, fromPoint.Y - toPoint.Y, netView.Rect.Width, netView.Rect.Height);
					netView.TransformGeometry();
				}
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// IsMonitor follows the ancestor one-way; without an ancestor it keeps its own value.
			parent = this.FindAncestor<PouGraphicView>();
			if (parent != null)
			{
				var binding = new Binding(nameof(parent.IsMonitor)) { Source = parent, Mode = BindingMode.OneWay };
				BindingOperations.SetBinding(this, IsMonitorProperty, binding);
			}
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Clearing the binding releases the reference to the ancestor when the view leaves the
			// tree.
			BindingOperations.ClearBinding(this, IsMonitorProperty);
			parent = null;
		}

		/// <summary>
		/// 鼠标进入
		/// </summary>
		/// <param name="e">事件信息</param>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			if (parent == null) return;
			if (Core == null) return;

			// Marks this network as the hovered one on the ancestor.
			parent.MouseNet = Core;
		}

		/// <summary>
		/// 鼠标离开
		/// </summary>
		/// <param name="e">事件信息</param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			if (parent == null) return;
			if (Core == null) return;

			// Clears only if the ancestor still points at this network, so a hover already taken
			// by another network is kept.
			if (parent.MouseNet == Core)
			{
				parent.MouseNet = null;
			}
		}

		/// <summary>
		/// 鼠标移动
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="e">事件信息</param>
		private void UI_Cover_MouseMove(object sender, MouseEventArgs e)
		{
			if (parent == null) return;
			if (Core == null) return;
			if (Core.Count == 0) return;


			Point po = e.GetPosition(UI_Cover);
			// Only Y is shifted into layout coordinates; X is used as measured on UI_Cover.
			po.Y -= ContentMargin.Top;

			for (var i = 0; i < Core.Count; i++)
			{
				var obj = Core[i];

				// A null object or one without a view ends the scan and leaves parent.MouseHit
				// unchanged.
				if (obj == null) return;
				if (obj.View == null) return;

				Point pp = po;

				// The point is made relative to the object's rect before Hit, and the first object
				// that reports a hit wins.
				pp.X -= obj.View.Rect.X;
				pp.Y -= obj.View.Rect.Y;

				var jug = obj.View.Hit(pp);

				if (jug != null)
				{
					parent.MouseHit = jug;
					return;
				}
			}

			// No object hit, so any previous hit is cleared.
			parent.MouseHit = null;
		}

		private void UI_Cover_MouseLeave(object sender, MouseEventArgs e)
		{
			if (parent?.MouseHit != null)
			{
				// Clears the hit only if it belongs to this network, so a hit set by another
				// network survives.
				if (parent.MouseHit.Obj?.Network == Core)
				{
					parent.MouseHit = null;
				}
			}
		}

		/// <summary>
		/// 左侧按钮点击
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="e">事件信息</param>
		private void BN_Left_Click(object sender, RoutedEventArgs e)
		{
			// Moves the caret to this network; IsSelected then updates through
			// OnPouPropertyChanged if the POU reports a Caret change.
			Core?.Parent?.MoveCaret(Core);
		}

		/// <summary>
		/// 属性变更
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="e">事件信息</param>
		private void OnPouPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only caret changes affect selection; the same rule as OnCoreChanged is applied
			// again.
			if (e.PropertyName == nameof(IPou.Caret))
			{
				IsSelected = (Core != null) && (Core?.Parent?.Caret?.Net == Core);
				IsSelectedAll = IsSelected && Core.Parent.Caret.E == Enum_PouCaret.ALL;
			}
		}
	}

}
