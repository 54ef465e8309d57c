/*
 * Defines the value type for a single X/Y sample and a named, identifiable key point that raises
 * PropertyChanged after each property set. Parent and ID can only be set from within the assembly.
 */
using System.ComponentModel;

namespace Draverio.Common.UI
{
    public struct MTendencyPoint
    {
        public double X;

        public double Y;

        public override string ToString()
        {
            // Formats the point as "(X,Y)" using the current culture's number format.
            return string.Format("({0},{1})", X, Y);
        }
    }
    public class MTendencyKeyPoint : INotifyPropertyChanged
    {
        private MTendencyBoxCore parent;

        private MTendencyPoint point;

        private string name;

        private int id;

        public MTendencyBoxCore Parent
        {
            get { return parent; }
            internal set { parent = value; IvProp("Parent"); }
        }

        public MTendencyPoint Point
        {
            get { return point; }
            set { point = value; IvProp("Point"); }
        }

        public string Name
        {
            get { return name; }
            set { name = value; IvProp("Name"); }
        }

        public int ID
        {
            get { return id; }
            internal set { id = value; IvProp("ID"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
