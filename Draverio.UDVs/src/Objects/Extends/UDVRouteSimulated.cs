/*
 * Supports only change notification: IvProp raises PropertyChanged with the given property name
 * and does nothing when no handler is subscribed.
 */
using System.ComponentModel;
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects.Extends
{
    public class UDVRouteSimulated : IUDVRouteSimulated, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
