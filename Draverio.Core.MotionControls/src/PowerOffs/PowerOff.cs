using Draverio.Common.MotionControls.PowerOffs;
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.PowerOffs
{
    /// <summary>
    /// One range of a value base (Start, Count) kept through a power failure. Ranges order by base
    /// ID, then by start. Saved with its collection (ISerializable).
    /// </summary>
    [Serializable]
    public class PowerOff : IPowerOff, ISerializable
    {
        private PowerOffCollection parent;
        private int start;
        private int count;
        private SerializationInfo _info;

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

        public PowerOffCollection Parent { get { return parent; } set { parent = value; } }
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

        /// <summary>
        /// The base is kept by its kind (the base types are the project's) and found again in
        /// OnDeserialized.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Bas", Bas?.E ?? Enum_IValBaseType.NULL);
            info.AddValue("Start", start);
            info.AddValue("Count", count);
        }

        protected PowerOff(SerializationInfo info, StreamingContext context)
        {
            _info = info;
            start = info.GetInt32("Start");
            count = info.GetInt32("Count");
        }

        /// <summary>
        /// Call once Parent is set: finds the base in the project's value system.
        /// </summary>
        public void OnDeserialized()
        {
            if (_info == null) return;
            var e = (Enum_IValBaseType)_info.GetValue("Bas", typeof(Enum_IValBaseType));
            Bas = parent?.Parent?.Parent?.VS?.GetBaseTypes().FirstOrDefault(b => b.E == e);
            _info = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
