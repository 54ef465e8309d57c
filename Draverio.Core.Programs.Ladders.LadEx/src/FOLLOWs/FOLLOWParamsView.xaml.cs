/*
 * WPF control that holds a FOLLOWParams in the Core dependency property so its XAML can bind to
 * the operands; setting the ILadExView.Core property casts the value, so any other ILadEx type
 * raises InvalidCastException.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.FOLLOWs
{
	/// <summary>
	/// FOLLOWParamsView.xaml の相互作用ロジック
	/// </summary>
	public partial class FOLLOWParamsView : UserControl, ILadExView
	{
		public FOLLOWParamsView()
		{
			InitializeComponent();
		}

		public FOLLOWParams Core
		{
			get
			{
				return (FOLLOWParams)this.GetValue(CoreProperty);
			}

			set
			{
				this.SetValue(CoreProperty, value);
			}
		}

		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register("Core", typeof(FOLLOWParams), typeof(FOLLOWParamsView),
			new PropertyMetadata(null));

		ILadEx ILadExView.Core
		{
			get
			{
				return this.Core;
			}

			set
			{
				this.Core = (FOLLOWParams)value;
			}
		}
	}
}
