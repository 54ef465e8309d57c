/*
 * Shows the segments of a bound IUDVThemeControlData as a trend chart. Setting Core moves the
 * Updated subscription from the old data to the new one and redraws, and each later Updated
 * rebuilds the chart on the UI thread. Update replaces the chart's core with a fresh one and
 * disposes the old one.
 */
namespace Draverio.View.UDVs.Visuals
{
	using Draverio.Common.UDVs.Objects;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// UDVThemeControlDataView.xaml 的交互逻辑
	/// </summary>
	public partial class UDVThemeControlDataView : UserControl
	{
		/// <summary>
		/// 数据绑定依赖属性
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVThemeControlData), typeof(UDVThemeControlDataView), new PropertyMetadata(null, OnPropertyChanged_Core));

		/// <summary>
		/// UDV主题专用控制数据。
		/// </summary>
		public UDVThemeControlDataView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 数据绑定
		/// </summary>
		public IUDVThemeControlData Core
		{
			get => (IUDVThemeControlData)GetValue(CoreProperty);
			set => SetValue(CoreProperty, value);
		}

		/// <summary>
		/// 依赖属性改变事件
		/// </summary>
		/// <param name="d">当前依赖属性持有者。</param>
		/// <param name="e">依赖属性改变信息。</param>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVThemeControlDataView)
			{
				((UDVThemeControlDataView)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 当绑定目标发生改变的时候触发事件
		/// </summary>
		/// <param name="e">依赖属性改变信息。</param>
		protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// Unsubscribing stops the old data from redrawing this view after Core changes.
			if (e.OldValue is IUDVThemeControlData)
			{
				((IUDVThemeControlData)e.OldValue).Updated -= OnCoreUpdated;
			}
			if (e.NewValue is IUDVThemeControlData)
			{
				((IUDVThemeControlData)e.NewValue).Updated += OnCoreUpdated;
			}
			Update();
		}

		/// <summary>
		/// 刷新当前折线图。
		/// </summary>
		public void Update()
		{
			IUDVThemeControlData c = Core;
			// With no data, the chart keeps its current core.
			if (c == null) { return; }
			Common.UI.MTendencyBoxCore k = new Common.UI.MTendencyBoxCore();
			double xmin = c.GetStartTime();
			double xmax = c.GetEndTime();
			double y0 = -1;
			double y1 = 1;
			int l = c.GetLinesCount();
			for (int a = 0; a < l; a++)
			{
				if (c.GetLine(a, out double x0, out double x1, out double vy0, out double vy1))
				{
					// Only the first segment adds its start point and every segment adds its end
					// point, so the chart joins consecutive end points.
					if (a == 0)
					{
						Common.UI.MTendencyPoint p = new Common.UI.MTendencyPoint() { X = x0, Y = vy0 };
						k.Add(p);
					}
					Common.UI.MTendencyPoint y = new Common.UI.MTendencyPoint() { X = x1, Y = vy1 };
					k.Add(y);
					// The vertical range starts at -1 to 1 and doubles each bound until the values
					// fit: values from -3 to 5 give y0 -4 and y1 8.
					while (y0 > System.Math.Min(vy0, vy1)) { y0 *= 2; }
					while (y1 < System.Math.Max(vy0, vy1)) { y1 *= 2; }
				}
			}
			k.IsDimensionLocked = true;
			// Margins are added, so -4 and 8 become a box starting at -4.4 with height 14.4,
			// spanning the first start to the last end time horizontally.
			k.Dimension = new Common.UI.Tendencies.MTendencyRectangle(xmin, y0 * 1.1, xmax - xmin, (y1 - y0) * 1.2);
			var kold = UI_Tendency.Core;
			UI_Tendency.Core = k;
			// The old core is disposed only after the new one is in place.
			kold?.Dispose();
		}

		/// <summary>
		/// 当内容发生改变时触发的事件。
		/// </summary>
		/// <param name="sender">触发对象。</param>
		/// <param name="e">事件参数。</param>
		private void OnCoreUpdated(object sender, System.EventArgs e)
		{
			// Dispatcher.Invoke runs Update on the control's thread and blocks the raiser until it
			// finishes, so Updated may come from another thread.
			Dispatcher.Invoke(Update);
		}
	}
}
