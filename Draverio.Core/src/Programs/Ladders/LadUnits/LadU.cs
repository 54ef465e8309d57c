/*
 * Holds the LadVal value slots of a ladder unit, one for each value type in its LadUnitType, and
 * keeps them in step with that type. _SetType resizes and retypes the slots, then applies the
 * type's default size, styling and Ex object. _SetParent moves the unit's registration from the
 * old net's table to the new one. Save and Load map slot i to header.lpArgs[i] as a string, except
 * that a CALL unit stores slot 0 as a separate function-name header and resolves its real type
 * from it.
 */
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadUnits {
    [System.Serializable]
    public class LadU : LadUnit {
        /// <summary>
        /// Guards _SetParent against re-entry while it unregisters, reassigns and registers the
        /// unit.
        /// </summary>
        private bool _SetParent_executing = false;

        private System.Collections.Generic.List<LadVal> children;

        public LadU() : base() {
            // children has no initializer, so a list that _SetType already built during the base
            // constructor is kept.
            if (children == null) {
                children = new System.Collections.Generic.List<LadVal>();
            }
        }
        public LadU(LadNet _parent, LadUnitType _type) : base(_parent, _type) {
            if (children == null) {
                children = new System.Collections.Generic.List<LadVal>();
            }
        }
        public LadU(LadNet _parent, LadUnitType _type, bool _isv3system) : base(_parent, _type, _isv3system) {
            if (children == null) {
                children = new System.Collections.Generic.List<LadVal>();
            }
        }

        /// <summary>
        /// After disposal children is null, so Count reports 0 and the indexer returns null. A
        /// later _SetType builds a new empty list.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            if (children != null) {
                foreach (var child in children) {
                    child?.Dispose();
                }
                children.Clear();
                children = null;
            }
        }

        public System.Collections.Generic.IList<LadVal> Children {
            get {
                return children;
            }
        }
        public override int Count {
            get {
                return children?.Count() ?? 0;
            }
        }
        public override Draverio.Common.Programs.Ladders.ILadVal this[int id] {
            get {
                if (id < 0 || id >= Count) {
                    return null;
                }
                return children[id];
            }
        }
        /// <summary>
        /// A nested call made while this one runs returns at once. Any exception is discarded and
        /// the guard is cleared in finally, so later calls still run.
        /// </summary>
        protected override void _SetParent(LadNet value) {
            if (_SetParent_executing) {
                return;
            }
            _SetParent_executing = true;
            try {
                parent?.TableUnregist(this);
                base._SetParent(value);
                parent?.TableRegist(this);
            } catch { } finally {
                _SetParent_executing = false;
            }
        }
        /// <summary>
        /// Change notification brackets only the slot rebuild; the size, style, Ex and V3SetType
        /// steps come after it. Surplus slots are disposed before they are removed from the end.
        /// For example, going from four slots to a type with two disposes and drops slots 3 and
        /// then 2, and the remaining slots get value[0] and value[1].
        /// </summary>
        protected override void _SetType(LadUnitType value) {
            IvProp0("Type");
            type = value;
            if (children == null) {
                children = new System.Collections.Generic.List<LadVal>();
            }
            if (value != null) {
                while (children.Count() > value.Count) {
                    children.LastOrDefault()?.Dispose();
                    children.RemoveAt(Count - 1);
                }
                while (children.Count() < value.Count) {
                    var item = new LadVal(this, children.Count());
                    children.Add(item);
                }
                for (int i = 0; i < value.Count; i++) {
                    var item = children[i];
                    Draverio.Common.Programs.Ladders.ILadValType type = value[i];
                    item.Type = type as LadValType;
                }
            }
            IvProp1("Type");
            // Width and Height are reset to the type defaults on every type change, while Ex is
            // created only when none exists yet.
            if (type != null) {
                Width = type.DefaultWidth;
                Height = type.DefaultHeight;
                OtherCorpoStylelize();
                if (Ex == null) {
                    Ex = type.GetEx(this);
                }
            }
            V3SetType(value);
        }

        public override void Save(Draverio.Common.Files.LadderUnitHeader header) {
            base.Save(header);
            for (int i = 0; i < Count; i++) {
                // For a CALL unit with three slots, slot 0 goes into a new function-name header
                // whose pointer is stored in lpArgs[0]. Slots 1 and 2 are written as plain strings
                // at indexes 1 and 2.
                if (i == 0 && Type?.E == Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CALL) {
                    var lp = Draverio.Common.Files.FileFormat.AllocHeader(Draverio.Common.Files.FileHeaderTypes.C_FuncName, -1);
                    Draverio.Common.Files.FileFormat.AllocHeaderString(lp.Header as Draverio.Common.Files.FuncHeader, 0, this[0].Text);
                    header.lpArgs[0] = lp.LPHeader;
                } else {
                    Draverio.Common.Files.FileFormat.AllocHeaderString(header, i, this[i].Text);
                }
            }
        }
        public override void Load(Draverio.Common.Files.LadderUnitHeader header) {
            base.Load(header);
            // The stored function name or key argument picks the concrete unit type through
            // GetReal before any slot text is read, so the text loop runs over the slots present
            // after that change.
            if (Type?.E == Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CALL) {
                var funcname = Draverio.Common.Files.FileFormat.GetString(((Draverio.Common.Files.FuncHeader)Draverio.Common.Files.FileFormat.GetHeader(header.lpArgs[0], Draverio.Common.Files.FileHeaderTypes.C_FuncName)).spName);
                Type = Type.GetReal(funcname) as LadUnitType;
                this[0].Text = funcname;
            } else if (Type != null && Type.KeyId >= 0 && Type.KeyId < header.lpArgs.Count()) {
                var func = Draverio.Common.Files.FileFormat.GetString(header.lpArgs[Type.KeyId]);
                Type = Type.GetReal(func) as LadUnitType;
            }
            // Copies only as many texts as both the slot count and lpArgs allow. CALL slot 0 is
            // skipped because it was already filled from the function name.
            for (int i = 0; i < Count; i++) {
                if (i >= header.lpArgs.Count()) { break; }
                if (i == 0 && Type?.E == Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CALL) {
                    continue;
                }
                this[i].Text = Draverio.Common.Files.FileFormat.GetString(header.lpArgs[i]);
            }
            AnothorRepair();
        }
        /// <summary>
        /// Copies slot texts from another unit up to the shorter of the two slot lists, then
        /// repairs the unit as the header Load does.
        /// </summary>
        public override void Load(Draverio.Common.Programs.Ladders.ILadUnit that) {
            base.Load(that);
            for (int i = 0; i < children.Count(); i++) {
                if (i >= that.Count) {
                    break;
                }
                this.children[i].Text = that[i].Text;
            }
            AnothorRepair();
        }
    }
}
