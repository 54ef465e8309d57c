/*
 * Event data that carries one alert item, given at construction and exposed read-only through
 * Item.
 */
using System;

namespace Draverio.Common.UDVs.Alerts
{
    public class UDVAlertEventArgs : EventArgs
    {
        private IUDVAlertItemBase item;
        public UDVAlertEventArgs(IUDVAlertItemBase _item) { item = _item; }
        public IUDVAlertItemBase Item => item;
    }
}
