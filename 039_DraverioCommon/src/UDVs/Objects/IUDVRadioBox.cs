using System.Windows;
using System.Extensions.Widgets.Implements.Win.Controls.Wpf;
using System.Extensions.Widgets;
using System.Ext;
using Draverio.Common.Programs.Values;
using Newtonsoft.Json;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 单选框。
	/// </summary>
	public interface IUDVRadioBox : IUDVContentControl
	{
		#region value
		/// <summary>
		/// The bool value the radio box shows and writes back.
		/// </summary>
		IUDVValue<bool> Value { get; set; }
		#endregion
	}
}
