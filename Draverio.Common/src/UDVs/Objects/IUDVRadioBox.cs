/*
 * Declares a radio button whose checked state is an IUDVValue<bool>.
 */
using System.Windows;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 单选框。
	/// </summary>
	public interface IUDVRadioBox : IUDVContentControl
	{
		#region value
		IUDVValue<bool> Value { get; set; }
		#endregion
	}
}
