/*
 * A UDV value of type T tied to the member named by MemberName on the Source object, with change
 * notification through INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects.Values
{
    public interface IUDVBinding<T> : IUDVValue<T>, INotifyPropertyChanged
    {
        //-------- --------
        IUDVObject Source { get; set; }

        string MemberName { get; set; }
    }
}
