/*
 * Declares one selector entry tied to its owning Selector, with its text held as an
 * IUDVValue<string> and as a plain string.
 */
using Draverio.Common.Programs.Values;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 选择项。
	/// </summary>
	public interface IUDVSelectorItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region udv text
		IUDVSelector Selector { get; }
		IUDVValue<string> UDVText { get; set; }
		#endregion
		#region text
		string Text { get; set; }
		#endregion

		/// <summary>
		/// Clone takes the selector that will own the copy, and Assert returns a bool check.
		/// </summary>
		IUDVSelectorItem Clone(IUDVSelector newselector);
		bool Assert();
	}
}
