using System.ComponentModel;

namespace Draverio.Common.UI
{
    /// <summary>
    /// One row of an <see cref="MPropGrid"/>: the name shown in the name column and the value
    /// the value column edits.
    /// </summary>
    public class MPropGridItem : INotifyPropertyChanged
    {
        private string name;
        private object value;

        public MPropGridItem(string _name, object _value)
        {
            name = _name;
            value = _value;
        }

        public string Name
        {
            get { return name; }
            set { name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
