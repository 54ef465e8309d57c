using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV样式。
	/// </summary>
	public interface IUDVStyle : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// 名称。
		/// </summary>
		string Name { get; set; }
		/// <summary>
		/// 条件判断值。
		/// </summary>
		IUDVValue<bool> Condition { get; set; }
		/// <summary>
		/// 后景。
		/// </summary>
		Brush Background { get; set; }
		/// <summary>
		/// 前景
		/// </summary>
		Brush Foreground { get; set; }
	}
}
