/*
 * Declares a text box that is itself a text object and also holds a separate TextLayout text, a
 * read-only flag, a border thickness and a corner radius.
 */
using System.Windows;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 文本框。
	/// </summary>
	public interface IUDVTextBox : IUDVText
	{
		#region text layout
		IUDVText TextLayout { get; set; }
		#endregion
		#region is read only
		bool IsReadOnly { get; set; }
		#endregion
		#region border thickness
		int BorderThickness { get; set; }
		#endregion
		#region corner radius
		int CornerRadius { get; set; }
		#endregion
	}
}
