using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// One entry of the instruction catalogue: a ladder unit type under the name this editor
    /// shows (its own name, a symbol such as "D+", or an AND/OR form of a contact), with the ways
    /// its operands can be typed (inputors).
    /// </summary>
    public class GXW3UnitFormat
    {
        private ILadUnitType origintype;
        private string newname;
        private Enum_GXW3UnitLogic logic;
        private bool isrisingedge;
        private List<GXW3UnitInputor> inputors;

        public GXW3UnitFormat(ILadUnitType _origintype)
        {
            this.origintype = _origintype;
            this.newname = null;
            this.logic = Enum_GXW3UnitLogic.Load;
            this.isrisingedge = false;
            this.inputors = new List<GXW3UnitInputor>();
        }

        public ILadUnitType OriginType => this.origintype;
        /// <summary>
        /// The name shown instead of the type's own name; null keeps the type's name.
        /// </summary>
        public string NewName { get { return this.newname; } set { this.newname = value; } }
        public string Name => string.IsNullOrEmpty(this.newname) ? this.origintype?.Name ?? string.Empty : this.newname;
        public Enum_GXW3UnitLogic Logic { get { return this.logic; } set { this.logic = value; } }
        /// <summary>
        /// True for the pulse form of the instruction (the name typed with "P").
        /// </summary>
        public bool IsRisingEdge => this.isrisingedge;
        public IList<GXW3UnitInputor> Inputors => this.inputors;

        public override string ToString() { return this.Name; }

        /// <summary>
        /// Builds the operand inputors from the type's current operands: one inputor that takes
        /// the operands in the type's order. Run again after the types change with the device.
        /// </summary>
        public void InitializeInputors()
        {
            this.inputors.Clear();
            if (this.origintype == null) return;
            GXW3UnitInputor inputor = new GXW3UnitInputor(this.origintype);
            for (int i = 0; i < this.origintype.Count; i++)
                inputor.Items.Add(new GXW3UnitInputItem(inputor, i, i));
            this.inputors.Add(inputor);
        }

        /// <summary>
        /// Puts typed operands into the type's operand order. texts[0] is the instruction name and
        /// texts[1] on are the operands as typed; the inputor that takes as many operands as were
        /// typed is used, else the first. An operand the inputor maps but nobody typed is "?".
        /// </summary>
        public string[] InputorProcess(string[] texts)
        {
            if (texts == null || texts.Length == 0) return texts;
            if (this.inputors.Count == 0) return texts;
            GXW3UnitInputor inputor = this.inputors.FirstOrDefault((_inputor) => _inputor.Items.Count == texts.Length - 1) ?? this.inputors[0];
            string[] result = new string[Math.Max(this.origintype.Count, texts.Length - 1) + 1];
            result[0] = texts[0];
            foreach (GXW3UnitInputItem item in inputor.Items)
                if (item.IndexOfInput + 1 < texts.Length && item.IndexOfOutput + 1 < result.Length)
                    result[item.IndexOfOutput + 1] = texts[item.IndexOfInput + 1];
            // A position no item fills keeps the operand typed there (a type whose operands are
            // counted from the typed words has no items).
            for (int i = 1; i < result.Length; i++)
                if (result[i] == null)
                    result[i] = i < texts.Length && inputor.Items.All((_item) => _item.IndexOfOutput + 1 != i) ? texts[i] : "?";
            return result;
        }

        /// <summary>
        /// Finds the catalogue entry for a typed instruction (texts[0]); null when none matches.
        /// The name matches without regard to case; a name that only matches after dropping a
        /// trailing "P" or "(P)" gives the pulse form of a type that has one.
        /// </summary>
        public static GXW3UnitFormat Parse(params string[] texts)
        {
            if (texts == null || texts.Length == 0 || string.IsNullOrEmpty(texts[0])) return null;
            string name = texts[0];
            GXW3UnitFormat format = Find(name);
            if (format != null) return format;

            string basename = null;
            if (name.EndsWith("(P)", StringComparison.CurrentCultureIgnoreCase)) basename = name.Substring(0, name.Length - 3);
            else if (name.Length > 1 && name.EndsWith("P", StringComparison.CurrentCultureIgnoreCase)) basename = name.Substring(0, name.Length - 1);
            format = basename == null ? null : Find(basename);
            if (format == null || format.OriginType?.CanRisingEdge != true) return null;

            GXW3UnitFormat pulse = new GXW3UnitFormat(format.OriginType);
            pulse.newname = format.newname;
            pulse.logic = format.logic;
            pulse.isrisingedge = true;
            pulse.inputors.AddRange(format.inputors);
            return pulse;
        }

        private static GXW3UnitFormat Find(string name)
        {
            GXW3UnitFormat format;
            if (GXW3LadCore.UnitOfNames.TryGetValue(name, out format)) return format;
            return GXW3LadCore.UnitOfNames.FirstOrDefault((_pair) => string.Equals(_pair.Key, name, StringComparison.CurrentCultureIgnoreCase)).Value;
        }
    }

    /// <summary>
    /// One way to type a type's operands: which typed operand goes to which operand of the unit.
    /// </summary>
    public class GXW3UnitInputor : Draverio.Common.Programs.GXWorks3.IGXW3UnitInputor
    {
        private ILadUnitType origintype;
        private List<GXW3UnitInputItem> items;

        public GXW3UnitInputor(ILadUnitType _origintype)
        {
            this.origintype = _origintype;
            this.items = new List<GXW3UnitInputItem>();
        }

        public ILadUnitType OriginType => this.origintype;
        public IList<GXW3UnitInputItem> Items => this.items;
        /// <summary>
        /// The operands in typing order, one line each: name and description.
        /// </summary>
        public string Detail => string.Join(Environment.NewLine, this.items.Select((_item) => _item.OriginValType == null ? string.Empty : string.Format("{0}: {1}", _item.OriginValType.Name, _item.OriginValType.Description)));

        public int Count => this.items.Count;
        public Draverio.Common.Programs.GXWorks3.IGXW3UnitInputItem this[int id] => this.items[id];
    }

    /// <summary>
    /// Typed operand IndexOfInput goes to the unit's operand IndexOfOutput.
    /// </summary>
    public class GXW3UnitInputItem : Draverio.Common.Programs.GXWorks3.IGXW3UnitInputItem
    {
        private GXW3UnitInputor parent;
        private int indexofinput;
        private int indexofoutput;

        public GXW3UnitInputItem(GXW3UnitInputor _parent, int _indexofinput, int _indexofoutput)
        {
            this.parent = _parent;
            this.indexofinput = _indexofinput;
            this.indexofoutput = _indexofoutput;
        }

        public GXW3UnitInputor Parent => this.parent;
        Draverio.Common.Programs.GXWorks3.IGXW3UnitInputor Draverio.Common.Programs.GXWorks3.IGXW3UnitInputItem.Parent => this.parent;
        public int IndexOfInput => this.indexofinput;
        public int IndexOfOutput => this.indexofoutput;
        /// <summary>
        /// The operand of the type that this typed operand fills.
        /// </summary>
        public ILadValType OriginValType
        {
            get
            {
                ILadUnitType type = this.parent?.OriginType;
                if (type == null || this.indexofoutput < 0 || this.indexofoutput >= type.Count) return null;
                return type[this.indexofoutput];
            }
        }
    }

    /// <summary>
    /// A row of the unit selector's operand table: the typed text and its comment for one
    /// inputor item.
    /// </summary>
    public class GXW3UnitInputPlace : System.ComponentModel.INotifyPropertyChanged
    {
        private GXW3UnitInputItem core;
        private string text;
        private string comment;

        public GXW3UnitInputItem Core { get { return this.core; } set { this.core = value; IvProp(nameof(Core)); } }
        public string Text { get { return this.text; } set { this.text = value; IvProp(nameof(Text)); } }
        public string Comment { get { return this.comment; } set { this.comment = value; IvProp(nameof(Comment)); } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// A category of the catalogue and its entries.
    /// </summary>
    public class GXW3UnitCategory : System.ComponentModel.INotifyPropertyChanged
    {
        private Enum_GXW3UnitCategory e;
        private List<GXW3UnitFormat> items;
        private bool isexpanded;

        public GXW3UnitCategory(Enum_GXW3UnitCategory _e)
        {
            this.e = _e;
            this.items = new List<GXW3UnitFormat>();
            this.isexpanded = false;
        }

        public Enum_GXW3UnitCategory E => this.e;
        public IList<GXW3UnitFormat> Items => this.items;
        public bool IsExpanded { get { return this.isexpanded; } set { this.isexpanded = value; IvProp(nameof(IsExpanded)); } }

        public override string ToString() { return this.e.ToString(); }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name)); }
    }
}
