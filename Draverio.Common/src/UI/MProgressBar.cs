/*
 * Extends the standard progress bar with two extra dependency properties: a scrolling flag that
 * only subclasses can set, and a text value shown with the bar.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
	public class MProgressBar : ProgressBar
	{
		#region IsScrolling

		/// <summary>
		/// False by default; its change handler does nothing here, and subclasses can override it.
		/// </summary>
		public static readonly DependencyProperty IsScrollingProperty
			= DependencyProperty.Register(
				nameof(IsScrolling),
				typeof(bool),
				typeof(MProgressBar),
				new PropertyMetadata(false, OnPropertyChanged_IsScrolling));
		public bool IsScrolling
		{
			get { return (bool)GetValue(IsScrollingProperty); }
			protected set { SetValue(IsScrollingProperty, value); }
		}
		private static void OnPropertyChanged_IsScrolling(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MProgressBar) ((MProgressBar)d).OnIsScrollingChanged(e);
		}
		protected virtual void OnIsScrollingChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region Text

		public static readonly DependencyProperty TextProperty
			= DependencyProperty.Register(
				nameof(Text),
				typeof(string),
				typeof(MProgressBar),
				new PropertyMetadata(null));
		/// <summary>
		/// The text shown with the bar, such as the compile percentage.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		#endregion
		
	}
}
