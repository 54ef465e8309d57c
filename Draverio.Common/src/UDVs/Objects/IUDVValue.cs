/*
 * Declares the core value contract: an untyped object Value with change notice and Clone.
 * IUDVValue<T> hides both through new with a T Value and an IUDVValue<T> Clone.
 */
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV值。
	/// </summary>
	public interface IUDVValue : INotifyPropertyChanged
	{
		#region value
		object Value { get; set; }
		#endregion

		IUDVValue Clone();
	}

    public interface IUDVValue<T> : IUDVValue
    {
        new T Value { get; set; }
        #region value
        new IUDVValue<T> Clone();
        #endregion
    }
}
