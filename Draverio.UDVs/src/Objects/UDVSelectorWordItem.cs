/*
 * Holds an integer that is compared with the selector's selected index: Assert is true only when
 * both the selector and the value exist and the two are equal. The value can be reached both as an
 * IUDVValue and as its string form, SetValue, which is the form written to XML.
 */
namespace Draverio.UDVs.Objects
{
    using Draverio.Common.UDVs;
    using Draverio.Common.UDVs.Objects;
    using System;
    using System.Xml.Linq;

    /// <summary>
    /// ニーモによってセットするものです。
    /// </summary>
    public class UDVSelectorWordItem : UDVSelectorItem, IUDVSelectorWordItem 
    {
        public UDVSelectorWordItem(UDVSelector _selector) : base(_selector) { }

        private IUDVValue<int> udvsetvalue = new UDVValue<int>();

        public IUDVValue<int> UDVSetValue
        {
            get
            {
                return this.udvsetvalue;
            }
            set
            {
                this._SetUDVSetValue(value);
            }
        }

        /// <summary>
        /// どのアドレスにどの値をセットするか決めるもの。
        /// </summary>
        public string SetValue
        {
            get
            {
                return this.udvsetvalue?.ToString() ?? String.Empty;
            }
            set
            {
                this._SetSetValue(value);
            }
        }

        public override string XName
        {
            get
            {
                return "UDVSelectorWordItem";
            }
        }

        /// <summary>
        /// Both property names are passed before and after the change, since SetValue is only the
        /// text form of the same field.
        /// </summary>
        protected void _SetUDVSetValue(IUDVValue<int> value)
        {
            this.IvProp0("UDVSetValue");
            this.IvProp0("SetValue");

            this.udvsetvalue = value;

            this.IvProp1("UDVSetValue");
            this.IvProp1("SetValue");
        }

        protected void _SetSetValue(string value)
        {
            // The text is parsed into a new value and routed through UDVSetValue, so both property
            // names are passed.
            this.UDVSetValue = UDVValue<int>.Parse(value);
        }

        public override bool Assert()
        {
            if (this.selector == null) return false;
            if (this.udvsetvalue == null) return false;


            var selectorvalue = selector.SelectedIndex.Value;
            var setvalue = udvsetvalue.Value;

            return selectorvalue == setvalue;
        }

        public override IUDVSelectorItem Clone(IUDVSelector _newselector)
        {
            // The new item is bound to the given selector through an as cast, so a selector of
            // another type arrives as null; the text and the value are cloned.
            return new UDVSelectorWordItem(_newselector as UDVSelector)
            {
                UDVText = this.UDVText?.Clone(),
                UDVSetValue = this.UDVSetValue?.Clone(),
            };
        }

        public override void Save(XElement xe)
        {
            base.Save(xe);

            // The value is stored as text under "SetValue" and read back through the SetValue
            // setter, which parses it.
            xe.SetV("SetValue", this.SetValue);
        }

        public override void Load(XElement xe)
        {
            base.Load(xe);

            this.SetValue = xe.GetV("SetValue");
        }
    }
}
