/*
 * Holds the settings of one analog output channel and the device-defined templates and modes that
 * constrain them. AnaOut reaches its template through AnalogParams.Parent.NewDevice, so Template,
 * ModeList, Mode and DigitEditable change when the parent's device changes. Choosing a mode,
 * whether by ModeIndex, Mode, IvNewDevice or a header load, resets Digit0 and Digit1 to that
 * mode's defaults, so any digits being restored must be applied after the mode. Settings travel
 * three ways: fixed binary headers, a copy from another IAnaOut, and comm records. Property
 * setters raise PropertyChanged, but the Load methods assign fields directly and raise nothing.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Draverio.Core.Params
{
    public class AnaOut : IAnaOut, IDisposable, INotifyPropertyChanged
    {
        private AnalogParams parent;
        private int id;
        private bool isused;
        private int digit0;
        private int digit1;
        /// <summary>
        /// Position in ModeList. It can be -1 when Mode is set to a value not in the list, and then
        /// Mode reads null.
        /// </summary>
        private int modeindex;
        private int sampleindex;
        private bool ismodereg;
        private int modereg;
        private bool isfixed;
        private int samplevalue;

        public AnaOut(AnalogParams _parent, int _id)
        {
            Parent = _parent;
            ID = _id;
            Digit0 = 0;
            // 0b1111_1111_1111_1111 is 65535, the full unsigned 16-bit range that the header and
            // comm writers emit as a ushort.
            Digit1 = 0b1111_1111_1111_1111;
            IsModeReg = false;
            ModeReg = 1004;
            // Assigned last because its setter runs IvModeChanged. When AnalogParams builds its
            // channels, this object's parent has no Parent yet, so no template resolves, Mode is
            // null, and the digits stay at 0 and 65535.
            ModeIndex = 0;
        }

        public void Dispose()
        {
            // Dropping the parent cuts the path to the device, so Template becomes null and
            // ModeList becomes empty afterwards.
            Parent = null;
        }

        public override string ToString() => $"AO{ID}";

        public AnalogParams Parent { get => parent; set => _SetParent(value); }

        IAnalogParams IAnaOut.Parent { get => Parent; set => Parent = (AnalogParams)value; }

        /// <summary>
        /// Recomputed on every read from the current device, never cached.
        /// </summary>
        public AnaOutTemplate Template => _GetTemplate();

        public int ID { get => id; set => _SetID(value); }

        public bool IsUsed { get => isused; set => _SetIsUsed(value); }

        public int Digit0 { get => digit0; set => _SetDigit0(value); }

        public int Digit1 { get => digit1; set => _SetDigit1(value); }

        /// <summary>
        /// Builds a new list on every access; it is empty when there is no template or the template
        /// has no modes.
        /// </summary>
        public IList<IAnaOutMode> ModeList
            => Template?.Modes?.Cast<IAnaOutMode>()?.ToList()
               ?? new List<IAnaOutMode>();

        public int ModeIndex { get => modeindex; set => _SetModeIndex(value); }

        public IAnaOutMode Mode { get => _GetMode(); set => _SetMode(value); }

        /// <summary>
        /// Labels shared by all channels; SampleIndex selects one of these four positions.
        /// </summary>
        public IList<string> SampleList => List_Sample;

        public int SampleIndex { get => sampleindex; set => _SetSampleIndex(value); }

        public bool IsModeReg { get => ismodereg; set => _SetIsModeReg(value); }

        public int ModeReg { get => modereg; set => _SetModeReg(value); }

        public bool IsFixed { get => isfixed; set => _SetIsFixed(value); }

        public int SampleValue { get => samplevalue; set => _SetSampleValue(value); }

        /// <summary>
        /// Without a template, digits are editable. Otherwise a per-mode flag is used when
        /// ModeIndex falls inside DigitEditableOfModes, and the template-wide flag otherwise, e.g.
        /// with two per-mode entries and ModeIndex 3 the template's DigitEditable decides.
        /// </summary>
        public bool DigitEditable
        {
            get
            {
                AnaOutTemplate template = Template;
                if (template == null)
                {
                    return true;
                }
                if (ModeIndex < 0)
                {
                    return template.DigitEditable;
                }
                if (ModeIndex >= template.DigitEditableOfModes.Count)
                {
                    return template.DigitEditable;
                }
                return template.DigitEditableOfModes[ModeIndex];
            }
        }

        /// <summary>
        /// Returns null when there is no parent chain or device, when ID is outside the device's
        /// AnaOuts, or when that entry is not an AnaOutTemplate.
        /// </summary>
        protected AnaOutTemplate _GetTemplate()
        {
            IDevice device = parent?.Parent?.NewDevice;
            if (device == null)
            {
                return null;
            }
            if (id < 0 || id >= device.AnaOuts.Count())
            {
                return null;
            }
            return device.AnaOuts[id] as AnaOutTemplate;
        }

        protected void _SetParent(AnalogParams value)
        {
            parent = value;
            IvProp("Parent");
        }

        protected void _SetID(int value)
        {
            id = value;
            IvProp("ID");
        }

        protected void _SetIsUsed(bool value)
        {
            isused = value;
            IvProp("IsUsed");
        }

        protected void _SetDigit0(int value)
        {
            digit0 = value;
            IvProp("Digit0");
        }

        protected void _SetDigit1(int value)
        {
            digit1 = value;
            IvProp("Digit1");
        }

        protected void _SetSampleIndex(int value)
        {
            sampleindex = value;
            IvProp("SampleIndex");
        }

        /// <summary>
        /// Raises ModeIndex and Mode, then IvModeChanged overwrites Digit0 and Digit1 with the new
        /// mode's defaults when it resolves.
        /// </summary>
        protected void _SetModeIndex(int value)
        {
            modeindex = value;
            IvProp("ModeIndex");
            IvProp("Mode");
            IvModeChanged();
        }

        /// <summary>
        /// Bounds are checked against a fresh ModeList, so a mode list that shrank after a device
        /// change gives null rather than throwing.
        /// </summary>
        protected IAnaOutMode _GetMode()
        {
            if (modeindex < 0)
            {
                return null;
            }
            if (modeindex >= ModeList.Count)
            {
                return null;
            }
            return ModeList[modeindex];
        }

        /// <summary>
        /// A null value only pulls modeindex back to 0 when it is past the list's end, and raises
        /// no notification. A non-null value goes through ModeIndex; IndexOf uses the modes'
        /// default equality, so a mode not in this template's list gives -1.
        /// </summary>
        protected void _SetMode(IAnaOutMode value)
        {
            if (value == null)
            {
                if (ModeList?.Count() - 1 < modeindex)
                {
                    modeindex = 0;
                }
            }
            else
            {
                ModeIndex = ModeList.IndexOf(value);
            }
        }

        protected void _SetIsModeReg(bool value)
        {
            ismodereg = value;
            IvProp("IsModeReg");
        }

        protected void _SetModeReg(int value)
        {
            modereg = value;
            IvProp("ModeReg");
        }

        protected void _SetIsFixed(bool value)
        {
            isfixed = value;
            IvProp("IsFixed");
        }

        protected void _SetSampleValue(int value)
        {
            samplevalue = value;
            IvProp("SampleValue");
        }

        #region Files
        public void Save(XElement xe)
        {
        }

        public void Load(XElement xe)
        {
        }

        public void Save(BinaryWriter bw)
        {
        }

        public void Load(BinaryReader br)
        {
        }

        /// <summary>
        /// The common part of the header stores the enable flag, mode and sample index as bytes,
        /// and the digits as 16-bit values.
        /// </summary>
        public void Save(AIOAnalogOutputParamsHeader header)
        {
            header.bIsEnabled = (byte)(isused ? 1 : 0);
            header.bMode = (byte)modeindex;
            header.bTick = (byte)sampleindex;
            header.wDigit0 = (UInt16)digit0;
            header.wDigit1 = (UInt16)digit1;
            // The two versioned checks are independent, so a header object that matches both types
            // receives both groups of fields.
            if (header is AIOAnalogOutputParamsHeader_2_3_17 h17)
            {
                h17.dwIsUsedModeReg = ismodereg ? 1 : 0;
                h17.dwModeReg = modereg;
            }
            if (header is AIOAnalogOutputParamsHeader_V3_11_3 h3113)
            {
                h3113.dwIsFixed = isfixed ? 1 : 0;
                h3113.dwSampleValue = samplevalue;
            }
        }

        /// <summary>
        /// Restores from a binary header without raising notifications for the plain fields.
        /// </summary>
        public void Load(AIOAnalogOutputParamsHeader header)
        {
            int mode = header.bMode;
            int tick = header.bTick;
            // The mode is applied first on purpose: through ModeIndex it resets the digits to the
            // mode's defaults, which the header's digits then overwrite. An out-of-range stored
            // mode goes through the null branch of _SetMode.
            Mode = (mode < 0 || mode >= ModeList.Count()) ? null : ModeList[mode];
            isused = header.bIsEnabled > 0;
            digit0 = (short)header.wDigit0;
            digit1 = (short)header.wDigit1;
            sampleindex = tick;
            if (header is AIOAnalogOutputParamsHeader_2_3_17 h17)
            {
                ismodereg = h17.dwIsUsedModeReg > 0;
                modereg = h17.dwModeReg;
            }
            if (header is AIOAnalogOutputParamsHeader_V3_11_3 h3113)
            {
                isfixed = h3113.dwIsFixed > 0;
                samplevalue = h3113.dwSampleValue;
            }
        }

        /// <summary>
        /// Copies through the setters, so every field raises its notification.
        /// </summary>
        public void Load(IAnaOut that)
        {
            IsUsed = that.IsUsed;
            // ModeIndex comes before the digits because its setter replaces them with mode
            // defaults. It reads the concrete AnaOut because it is being set directly rather than
            // through Mode.
            ModeIndex = (that as AnaOut).ModeIndex;
            Digit0 = that.Digit0;
            Digit1 = that.Digit1;
            SampleIndex = that.SampleIndex;
            IsModeReg = that.IsModeReg;
            ModeReg = that.ModeReg;
            IsFixed = that.IsFixed;
            SampleValue = that.SampleValue;
        }
        #endregion

        #region Comms
        /// <summary>
        /// Comm record is 6 bytes: flags, Digit1, Digit0, mode. Flag bit 0 is IsUsed and bit 2 is
        /// IsModeReg, so a used channel with a mode register sends 0b0000_0101 = 5. SampleIndex,
        /// ModeReg and the fixed value are not in this record.
        /// </summary>
        public void Save0(ICommProjectData data)
        {
            byte flags = isused ? (byte)0b0000_0001 : (byte)0b0000_0000;
            byte mode = (byte)modeindex;
            flags |= ismodereg ? (byte)0b0000_0100 : (byte)0b0000_0000;
            data.WriteByte(flags);
            data.WriteUShort((ushort)digit1);
            data.WriteUShort((ushort)digit0);
            data.WriteByte(mode);
        }

        /// <summary>
        /// Reads the same 6-byte layout as Save0, field order included, straight into the fields,
        /// so neither notifications nor the mode's digit defaults are applied.
        /// </summary>
        public void Load0(ICommProjectData data)
        {
            byte flags = data.ReadByte();
            isused = (flags & 0b0000_0001) != 0;
            ismodereg = (flags & 0b0000_0100) != 0;
            digit1 = (short)data.ReadUShort();
            digit0 = (short)data.ReadUShort();
            modeindex = data.ReadByte();
        }

        /// <summary>
        /// Second comm record: the fixed flag followed by the sample value as an unsigned 16-bit
        /// word.
        /// </summary>
        public void Save1(ICommProjectData data)
        {
            data.WriteBool(IsFixed);
            data.WriteUShort((ushort)(SampleValue));
        }

        public void Load1(ICommProjectData data)
        {
            isfixed = data.ReadBool();
            samplevalue = data.ReadUShort();
        }
        #endregion

        #region INotifyPropertyChanged support
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(
                this,
                new PropertyChangedEventArgs(name)
            );
        }

        /// <summary>
        /// Called after the device changes. Forcing ModeIndex to 0 reapplies the first mode's
        /// default digits whenever the new template has a mode.
        /// </summary>
        internal void IvNewDevice()
        {
            IvProp("ModeList");
            ModeIndex = 0;
        }

        /// <summary>
        /// Mode is resolved again here, so when ModeIndex is out of range the digits are left as
        /// they are.
        /// </summary>
        internal void IvModeChanged()
        {
            IvProp("DigitDesc");
            IvProp("DigitEditable");
            if (Mode != null)
            {
                Digit0 = Mode.DefaultDigitalMinimum;
                Digit1 = Mode.DefaultDigitalMaximum;
            }
        }

        /// <summary>
        /// Notification-only counterpart of IvNewDevice: it refreshes bindings without touching
        /// ModeIndex or the digits.
        /// </summary>
        internal void IvNewDevice_Sub()
        {
            IvProp("ModeList");
            IvProp("Mode");
            IvProp("DigitDesc");
            IvProp("DigitEditable");
        }
        #endregion

        public static readonly string[] List_Sample =
            new string[] { "4", "8", "16", "32" };
    }

    /// <summary>
    /// Device-side description of one output channel: the modes it offers and which of them allow
    /// the digits to be edited.
    /// </summary>
    public class AnaOutTemplate : IAnaOutTemplate
    {
        private int index;
        private List<AnaOutMode> modes;
        private bool digiteditable = true;
        /// <summary>
        /// Indexed in parallel with Modes by mode position; any mode without an entry falls back to
        /// DigitEditable.
        /// </summary>
        private List<bool> digiteditableofmodes = new List<bool>();

        public AnaOutTemplate(int _index)
        {
            index = _index;
            modes = new List<AnaOutMode>();
        }

        public int Index => index;

        public IList<AnaOutMode> Modes => modes;

        IEnumerable<IAnaOutMode> IAnaOutTemplate.Modes => Modes;

        public bool DigitEditable { get => digiteditable; set => digiteditable = value; }

        public IList<bool> DigitEditableOfModes => digiteditableofmodes;
    }

    /// <summary>
    /// One selectable output mode parsed from XML, with display names and the digit range that
    /// becomes Digit0/Digit1 when the mode is chosen.
    /// </summary>
    public class AnaOutMode : IAnaOutMode
    {
        private int index;
        private string name_cs;
        private string name_en;
        private int defaultdigitalminimum;
        /// <summary>
        /// Default maximum 0b0111_1111_1111_1111 = 32767, kept when the XML has no DigitalMaximum
        /// element.
        /// </summary>
        private int defaultdigitalmaximum = 0b0111_1111_1111_1111;

        /// <summary>
        /// Reads child elements by local name and ignores unknown names. When a matching element is
        /// present but does not parse, int.TryParse stores 0, which also replaces the 32767 default
        /// for DigitalMaximum.
        /// </summary>
        public AnaOutMode(XElement xe)
        {
            foreach (XElement xe2 in xe.Elements())
            {
                switch (xe2.Name.LocalName)
                {
                    case "Index":
                        int.TryParse(xe2.Value, out index);
                        break;
                    case "Chinese":
                        name_cs = xe2.Value;
                        break;
                    case "English":
                        name_en = xe2.Value;
                        break;
                    case "DigitalMinimum":
                        int.TryParse(xe2.Value, out defaultdigitalminimum);
                        break;
                    case "DigitalMaximum":
                        int.TryParse(xe2.Value, out defaultdigitalmaximum);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the name for the current UI language, and the type name for any other language.
        /// </summary>
        public override string ToString()
        {
            if (App.LS.Lang == Draverio.Common.UI.Enum_Language.English) return name_en;
            if (App.LS.Lang == Draverio.Common.UI.Enum_Language.Chinese) return name_cs;
            return base.ToString();
        }

        public int Index => index;

        public int DefaultDigitalMinimum => defaultdigitalminimum;

        public int DefaultDigitalMaximum => defaultdigitalmaximum;
    }
}
