using Draverio.Common.MotionControls.PowerOffs;
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;

namespace Draverio.Core.MotionControls.PowerOffs
{
    /// <summary>
    /// One range of a value base (Start, Count) kept through a power failure. Ranges order by base
    /// ID, then by start.
    /// </summary>
    public class PowerOff : IPowerOff
    {
        private PowerOffCollection parent;
        private int start;
        private int count;

        public PowerOff(PowerOffCollection _parent, IValBaseType _bas, int _start, int _count)
        {
            parent = _parent;
            Bas = _bas;
            start = _start;
            count = _count;
        }

        public void Dispose()
        {
            parent = null;
        }

        public PowerOffCollection Parent { get { return parent; } }
        IPowerOffCollection IPowerOff.Parent { get { return Parent; } }

        public IValBaseType Bas { get; private set; }

        public int ID { get { return parent != null ? parent.IndexOf(this) : -1; } }

        // Extended: the range lies in the base's extended addresses, not in its normal ones.
        public bool IsEx { get { return Bas != null && !Bas.Contain(Start, Count) && Bas.ContainEx(Start, Count); } }

        public int Start
        {
            get { return start; }
            set { start = value; IvProp(nameof(Start)); }
        }

        public int Count
        {
            get { return count; }
            set { count = value; IvProp(nameof(Count)); }
        }

        public int CompareTo(IPowerOff other)
        {
            if (other == null) return 1;
            int cmp = Bas == null ? (other.Bas == null ? 0 : -1) : Bas.CompareTo(other.Bas);
            return cmp != 0 ? cmp : Start.CompareTo(other.Start);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
