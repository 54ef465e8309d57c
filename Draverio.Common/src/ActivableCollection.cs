using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Draverio.Common
{
    /// <summary>
    /// A list of open views of one kind, one of which is the active item. Changing ActivedItem
    /// raises PropertyChanging before and PropertyChanged after; removing the active view clears it.
    /// </summary>
    public class ActivableCollection<T> : ObservableCollection<T>, INotifyPropertyChanging where T : class
    {
        private T activeditem;

        public T ActivedItem
        {
            get { return this.activeditem; }
            set
            {
                if (ReferenceEquals(this.activeditem, value))
                    return;
                PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(nameof(ActivedItem)));
                this.activeditem = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ActivedItem)));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public new event PropertyChangedEventHandler PropertyChanged
        {
            add { base.PropertyChanged += value; }
            remove { base.PropertyChanged -= value; }
        }

        public void ForEach(Action<T> action)
        {
            // A snapshot, so the action may open or close views of this list.
            foreach (T item in new List<T>(this))
                action(item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            if (ReferenceEquals(item, this.activeditem))
                ActivedItem = null;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            ActivedItem = null;
        }
    }
}
