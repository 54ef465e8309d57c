/*
 * Keeps the list of LadEA entries that a LadE unit carries beside the LadU value slots, with one
 * entry for each EA its unit type declares. When the unit type changes, _SetType trims or grows
 * the list to Type.CountEA and gives each entry its LadEAType from Type.EAs. Each LadEA then
 * resets its Y offset and direction from that type. LadEAType is a fixed record of a name, a
 * default Y and a direction.
 */
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadUnits {
    [System.Serializable]
    public class LadE : LadU {
        /// <summary>
        /// Once a type is set, entry i has ID i and carries the i-th type of Type.EAs.
        /// </summary>
        private System.Collections.Generic.List<LadEA> items;

        public LadE() : base() {
            // items has no initializer and _SetType also creates it, so this null check keeps a
            // list that was built if the base constructor already assigned a type.
            if (items == null) {
                items = new System.Collections.Generic.List<LadEA>();
            }
        }
        public LadE(LadNet _parent, LadUnitType _type) : base(_parent, _type) {
            if (items == null) {
                items = new System.Collections.Generic.List<LadEA>();
            }
        }
        public LadE(LadNet _parent, LadUnitType _type, bool _isv3system) : base(_parent, _type, _isv3system) {
            if (items == null) {
                items = new System.Collections.Generic.List<LadEA>();
            }
        }

        public System.Collections.Generic.IList<LadEA> Items {
            get {
                return items;
            }
        }
        public override int CountEA {
            get {
                return items.Count();
            }
        }
        /// <summary>
        /// Returns null instead of throwing for an id outside 0 to CountEA - 1, for example id 3 on
        /// a unit with three entries.
        /// </summary>
        public override Draverio.Common.Programs.Ladders.ILadEA GetEA(int id) {
            if (id < 0 || id >= items.Count()) {
                return null;
            }
            return items[id];
        }
        /// <summary>
        /// Runs the LadU type change first, then makes the entry count match the new type. With
        /// five entries and CountEA 3, entries 3 and 4 are dropped from the end. With one entry,
        /// new entries with ids 1 and 2 are appended, so each id stays equal to its index. A null
        /// type leaves the list untouched.
        /// </summary>
        protected override void _SetType(LadUnitType value) {
            base._SetType(value);
            if (Type == null) {
                return;
            }

            if (items == null) {
                items = new System.Collections.Generic.List<LadEA>();
            } else {
                while (items.Count() > Type.CountEA) {
                    items.RemoveAt(items.Count() - 1);
                }
            }

            while (items.Count() < Type.CountEA) {
                items.Add(new LadEA(this, items.Count()));
            }

            // Type.EAs must hold at least CountEA types, because every kept entry, old or new, is
            // given the type at its own index.
            for (int i = 0; i < items.Count(); i++) {
                var item = items[i];
                var type = Type.EAs[i];
                item.Type = type;
            }
        }
    }

    public class LadEA : Draverio.Common.Programs.Ladders.ILadEA {
        private LadE parent;
        private int id;

        private LadEAType type;
        private int y;
        private Draverio.Common.Programs.Ladders.Enum_LadEADirection dir;
        private int lid;

        /// <summary>
        /// A new entry starts at Y 0 facing Left until a type is assigned.
        /// </summary>
        public LadEA(LadE _parent, int _id) {
            parent = _parent;
            id = _id;
            y = 0;
            dir = Draverio.Common.Programs.Ladders.Enum_LadEADirection.Left;
        }

        public LadE Parent {
            get {
                return parent;
            }
        }
        Draverio.Common.Programs.Ladders.ILadUnit Draverio.Common.Programs.Ladders.ILadEA.Parent {
            get {
                return Parent;
            }
        }
        public int ID {
            get {
                return id;
            }
        }
        public LadEAType Type {
            get {
                return type;
            }
            set {
                _SetType(value);
            }
        }
        Draverio.Common.Programs.Ladders.ILadEAType Draverio.Common.Programs.Ladders.ILadEA.Type {
            get {
                return Type;
            }
            set {
                // A type that is not a LadEAType becomes null here, which clears the type but
                // keeps the current Y and direction.
                Type = value as LadEAType;
            }
        }
        public int Y {
            get {
                return y;
            }
            set {
                y = value;
            }
        }
        public Draverio.Common.Programs.Ladders.Enum_LadEADirection Dir {
            get {
                return dir;
            }
            set {
                dir = value;
            }
        }
        public int LID {
            get {
                return lid;
            }
            set {
                lid = value;
            }
        }

        /// <summary>
        /// Compares by reference, so assigning the same type again keeps any Y or direction set
        /// since then. A different non-null type overwrites both with its DefaultY and Dir.
        /// </summary>
        protected void _SetType(LadEAType value) {
            if (type == value) {
                return;
            }
            type = value;
            if (type == null) {
                return;
            }
            y = type.DefaultY;
            dir = type.Dir;

        }
    }

    /// <summary>
    /// Immutable: the name, default Y and direction are fixed at construction and read by
    /// LadEA._SetType.
    /// </summary>
    public class LadEAType : Draverio.Common.Programs.Ladders.ILadEAType {
        private string name;
        private int defaulty;
        private Draverio.Common.Programs.Ladders.Enum_LadEADirection dir;

        public LadEAType(string _name, int _defaulty, Draverio.Common.Programs.Ladders.Enum_LadEADirection _dir) {
            name = _name;
            defaulty = _defaulty;
            dir = _dir;
        }

        public string Name {
            get {
                return name;
            }
        }
        public int DefaultY {
            get {
                return defaulty;
            }
        }
        public Draverio.Common.Programs.Ladders.Enum_LadEADirection Dir {
            get {
                return dir;
            }
        }
    }
}
