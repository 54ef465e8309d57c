/*
 * WPF control that holds an HMIPLINE in the Core dependency property for XAML binding. Each change
 * of Core passes through a static callback to the virtual OnCoreChanged, which does nothing here
 * but lets derived views react. The ILadExView.Core setter casts, so other ILadEx types raise
 * InvalidCastException.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.HMIPLINEs
{
	/// <summary>
	/// HMIPLINEView.xaml の相互作用ロジック
	/// </summary>
	public partial class HMIPLINEView : UserControl, ILadExView
	{
		public HMIPLINEView()
		{
			InitializeComponent();
		}

		public HMIPLINE Core
		{
			get
			{
				return (HMIPLINE)this.GetValue(CoreProperty);
			}

			set
			{
				this.SetValue(CoreProperty, value);
			}
		}

		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register("Core", typeof(HMIPLINE), typeof(HMIPLINEView),
			new PropertyMetadata(null, OnPropertyChanged_Core));

		private static void OnPropertyChanged_Core(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			if(d is HMIPLINEView)
				((HMIPLINEView)d).OnCoreChanged(e);
		}

		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		ILadEx ILadExView.Core
		{
			get
			{
				return this.Core;
			}

			set
			{
				this.Core = (HMIPLINE)value;
			}
		}
	}
}
