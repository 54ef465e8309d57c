/*
 * Holds a single untyped Value as a dependency property, so a binding can target it and its
 * current result can be read back; the protected OnValueChanged hook lets subclasses react to each
 * change.
 */
namespace Draverio.Common.UI.DataGrids
{
	using System.Windows;
	using System.Windows.Media.Animation;

	public class MDataGridValueGetter : DependencyObject
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(MDataGridValueGetter), new PropertyMetadata(null, OnPropertyChanged_Value));
		public object Value
		{
			set { SetValue(ValueProperty, value); }
			get { return GetValue(ValueProperty); }
		}
		private static void OnPropertyChanged_Value(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDataGridValueGetter) { ((MDataGridValueGetter)d).OnValueChanged(e); }
		}
		protected virtual void OnValueChanged(DependencyPropertyChangedEventArgs e)
		{
		}
	}
}
