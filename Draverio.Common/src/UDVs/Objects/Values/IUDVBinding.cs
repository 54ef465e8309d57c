/*
 * Typed value linked to a source object and a member name, with property-change notification.
 */
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects.Values
{
    public interface IUDVBinding<T> : IUDVValue<T>, IUDVValue, INotifyPropertyChanged
    {
        #region Interface Members

        IUDVObject Source { get; set; }
        string MemberName { get; set; }

        #endregion
    }
}
