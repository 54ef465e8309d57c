/*
 * Declares a stack panel that adds an Orientation and an IsWrapped flag to the panel's child list
 * and border settings.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 堆积面板。
	/// </summary>
	public interface IUDVStackPanel : IUDVPanel
	{
		#region orientation
		Orientation Orientation { get; set; }
		#endregion
		#region is wrapped
		bool IsWrapped { get; set; }
		#endregion
	}
}
