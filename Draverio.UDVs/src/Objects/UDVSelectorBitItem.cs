/*
 * Defines a selector item whose result comes from a boolean value combined with a set mode. Assert
 * tests the bit against the mode, and Save and Load persist the bit by name and the mode by its
 * position in the shared mode list.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVSelectorBitItem : UDVSelectorItem, IUDVSelectorBitItem
    {
        private IUDVValue<bool> udvbit = new UDVPlcValue<bool>();
        private UDVSelectorBitSetMode setmode = UDVSelectorBitSetMode.List[0];
        public UDVSelectorBitItem(UDVSelector _selector) : base(_selector) { }
        public IUDVValue<bool> UDVBit { get { return udvbit; } set { IvProp0("UDVBit"); udvbit = value; IvProp1("UDVBit"); } }
        /// <summary>
        /// The getter reads ShowName and the setter writes Text; a value that is not PLC-backed
        /// reads as empty and is replaced by a new PLC value before writing.
        /// </summary>
        public string Bit {
            get
            {
                if (udvbit is IUDVPlcValue)
                    return ((IUDVPlcValue)udvbit).PlcValue.ShowName;
                return string.Empty;
            }
            set
            {
                if (!(udvbit is IUDVPlcValue))
                    UDVBit = new UDVPlcValue<bool>();
                ((IUDVPlcValue)udvbit).PlcValue.Text = value;
            }
        }
        public UDVSelectorBitSetMode SetMode { get { return setmode; } set { IvProp0("SetMode"); setmode = value; IvProp1("SetMode"); } }
        public IList<UDVSelectorBitSetMode> SetModeList { get { return UDVSelectorBitSetMode.List; } }

        public override string XName => "UDVSelectorBitItem";

        /// <summary>
        /// Set is true when the bit is on, Reset when it is off; a null bit or a null or other mode
        /// gives false.
        /// </summary>
        public override bool Assert()
        {
            if (udvbit == null) return false;
            switch (setmode?.E)
            {
                case Enum_UDVSelectorBitSetMode.Set: return udvbit.Value;
                case Enum_UDVSelectorBitSetMode.Reset: return !udvbit.Value;
                default: return false;
            }
        }

        public override IUDVSelectorItem Clone(IUDVSelector _newselector)
        {
            return new UDVSelectorBitItem(_newselector as UDVSelector)
            {
                UDVText = UDVText?.Clone(),
                UDVBit = UDVBit?.Clone(),
                SetMode = SetMode
            };
        }

        public override void Save(XElement xe)
        {
            base.Save(xe);
            xe.SetV("Bit", Bit);
            // The mode is stored as its index, so Load's lookup depends on the list keeping the
            // same order.
            xe.SetI("SetMode", SetModeList.IndexOf(SetMode));
        }

        public override void Load(XElement xe)
        {
            base.Load(xe);
            Bit = xe.GetV("Bit");
            SetMode = SetModeList[xe.GetI("SetMode")];
        }
    }
}
