using System.ComponentModel;
using System.Text.RegularExpressions;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// One operand of the units that "paste more" copies: each copy i gets the operand's number
    /// raised by i times Add, e.g. D100 with Add 2 gives D102, D104, ...
    /// </summary>
    public class GXW3PasteMoreItem : IPasteMoreItem, INotifyPropertyChanged
    {
        private ILadVal val;
        private int add;

        public GXW3PasteMoreItem(ILadVal _val)
        {
            this.val = _val;
            this.add = 1;
        }

        public ILadVal Val => this.val;
        public Enum_GXW3PasteMoreItem E => Enum_GXW3PasteMoreItem.SoftElement;
        public string Source => this.val?.Text ?? string.Empty;
        public int Add { get { return this.add; } set { this.add = value; IvProp(nameof(Add)); IvProp(nameof(After)); } }
        /// <summary>
        /// The operand of the first copy.
        /// </summary>
        public string After => GetAfter(1);

        /// <summary>
        /// The operand of copy i: the number at the end of the text raised by i times Add. A text
        /// that ends in no number stays as it is.
        /// </summary>
        public string GetAfter(int i)
        {
            string text = Source;
            Match m = Regex.Match(text, @"^(.*?)(\d+)$");
            if (!m.Success) return text;
            long number;
            if (!long.TryParse(m.Groups[2].Value, out number)) return text;
            return m.Groups[1].Value + (number + (long)this.add * i).ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// Where "paste more" puts the copies: to the right (X) or downward (Y).
    /// </summary>
    public class GXW3PasteMoreDirection
    {
        public enum Enum_Type { X, Y }

        private Enum_Type e;

        public GXW3PasteMoreDirection(Enum_Type _e) { this.e = _e; }

        public Enum_Type E => this.e;

        public override string ToString()
        {
            return this.e == Enum_Type.Y ? Draverio.Common.Properties.Resources.GXW3PasteMore_Direction_Down : Draverio.Common.Properties.Resources.GXW3PasteMore_Direction_Right;
        }
    }
}
