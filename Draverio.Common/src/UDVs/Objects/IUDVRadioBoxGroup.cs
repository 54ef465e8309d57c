/*
 * Declares a radio button group as a selector that holds an ItemLayout radio box, a text template
 * and an orientation.
 */
using System.Windows;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 单选框组。
	/// </summary>
	public interface IUDVRadioBoxGroup : IUDVSelector
	{
		IUDVRadioBox ItemLayout { get; set; }
		#region text template
		IUDVTextItem TextTemplate { get; set; }
		#endregion
		#region orientation
		Enum_UDVRadioBoxGroupOrientation Orientation { get; set; }
		#endregion
	}
}
