/*
 * Shows a drag preview for a value as a one-unit box holding its ShowName, but only while the drag
 * has both a drop net and a drop target. Setting Core runs Update, which collapses the control
 * when Core is null or either drop reference is null. A non-null Core that is not an
 * IValDraggingObject leaves the control as it was. UpdateDashTick separately turns the dash
 * counter into DashOffset.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Ladders.Draggings
{
	public partial class ValDraggingView : UserControl
	{
		public ValDraggingView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
			"Core", typeof(object), typeof(ValDraggingView),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		public object Core
		{
			get { return GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}

		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ValDraggingView)
				((ValDraggingView)d).OnCoreChanged(e);
		}

		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			Update();
		}

		public static readonly DependencyProperty DashOffsetProperty = DependencyProperty.Register(
			"DashOffset", typeof(int), typeof(ValDraggingView),
			new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_DashOffset)));

		public int DashOffset
		{
			get { return (int)GetValue(DashOffsetProperty); }
			set { SetValue(DashOffsetProperty, value); }
		}

		private static void OnPropertyChanged_DashOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ValDraggingView)
				((ValDraggingView)d).OnDashOffsetChanged(e);
		}

		protected virtual void OnDashOffsetChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public void Update()
		{
			if (Core == null)
			{
				Visibility = Visibility.Collapsed;
				return;
			}
			if (Core is IValDraggingObject)
			{
				var valObj = (IValDraggingObject)Core;
				double unitWidth = LadViewItem.UnitWidth;
				double unitHeight = LadViewItem.UnitHeight;
				double width = unitWidth;
				double height = unitHeight;
				// Both drop references are required; if either is missing, Collapsed hides the
				// preview and also frees its layout space, unlike Hidden.
				if (valObj.DropNet == null || valObj.DropTarget == null)
				{
					Visibility = Visibility.Collapsed;
					return;
				}
				Width = width;
				Height = height;
				Canvas.SetLeft(UI_Rectangle, 0);
				Canvas.SetTop(UI_Rectangle, 0);
				UI_Rectangle.Width = width;
				UI_Rectangle.Height = height;
				// MaxWidth and MaxHeight keep a long ShowName from growing the text block past the
				// one-unit box.
				UI_TextBlock.MaxWidth = width;
				UI_TextBlock.MaxHeight = height;
				UI_TextBlock.VerticalAlignment = VerticalAlignment.Center;
				UI_TextBlock.HorizontalAlignment = HorizontalAlignment.Center;
				UI_TextBlock.Margin = new Thickness(0);
				UI_TextBlock.Text = valObj.Info.ShowName;
				Visibility = Visibility.Visible;
			}
		}

		public void UpdateDashTick()
		{
			if (Core == null) return;
			if (Core is IValDraggingObject)
			{
				var valObj = (IValDraggingObject)Core;
				// This uses the same integer mapping as the ladder preview: DashTick 16 of 64
				// gives 2, and a DashTickMax of 0 throws.
				DashOffset = valObj.DashTick * 8 / valObj.DashTickMax;
			}
		}
	}
}
