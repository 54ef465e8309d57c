/*
 * Holds the settings of one analog output channel of an expansion module: the enable flag, the
 * output mode, the digital range, a fixed flag with a sample value, and an optional mode register.
 * Each public setter goes through a _Set method, which does nothing while Lock() is in effect and
 * otherwise raises PropertyChanged. The same state is copied to and from versioned header
 * structures, a packed ICommProjectData stream and FSD registers of an IValSystem. Those Load
 * variants write the fields directly, so they skip the lock and raise no events. When the mode
 * changes on a plugin parent, the digital range is reset to a preset for that mode.
 */
using static Draverio.Common.App;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.ComponentModel;

namespace Draverio.Core.Params
{
	/// <summary>
	/// 扩展模块的输出模拟量
	/// </summary>
    public class ExModAO : IExModAO, IDisposable, INotifyPropertyChanged
    {

        /// <summary>
        /// The unit that owns this channel; its Type and ID feed Name, IsDigitEditable, the mode
        /// presets and the register labels, and it is cleared by Dispose.
        /// </summary>
        ExModUnit parent;
        /// <summary>
		/// 设置父亲
		/// </summary>
        public ExModUnit Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        IExModUnit IExModAO.Parent
        {
            get { return Parent; }
            set { Parent = (ExModUnit)value; }
        }
        int id;
        /// <summary>
		/// 设置识别名
		/// </summary>
        public int ID
        {
            get { return id; }
            set { _SetID(value); }
        }
        /// <summary>
		/// 获取名称
		/// </summary>
        public string Name { get { return ToString(); } }

        bool isused;
        /// <summary>
		/// 设置是否被使用
		/// </summary>
        public bool IsUsed
        {
            get { return isused; }
            set { _SetIsUsed(value); }
        }

        /// <summary>
        /// An index into ModeList; the setter rejects negative values but not values past the end,
        /// so readers such as IvModeChanged check the bounds themselves.
        /// </summary>
        int modeindex;
        /// <summary>
		/// 获取范围列表
		/// </summary>
        public static string[] G_Modes { get { return new string[] { "0-5V", "0-10V", "4-20mA" }; } }
        /// <summary>
		/// 获取范围列表
		/// </summary>
        public IList<string> ModeList { get { return G_Modes; } }
        /// <summary>
		/// 设置采样数据范围索引
		/// </summary>
        public int ModeIndex
        {
            get { return modeindex; }
            set { _SetModeIndex(value); }
        }

        int digitrangelow;
        /// <summary>
		/// 设置输出的数字范围下限
		/// </summary>
        public int Digit0
        {
            get { return digitrangelow; }
            set { _SetDigitRangeLow(value); }
        }


        int digitrangehigh;
        /// <summary>
		/// 设置输出的数字范围上限
		/// </summary>
        public int Digit1
        {
            get { return digitrangehigh; }
            set { _SetDigitRangeHigh(value); }
        }

        /// <summary>
        /// The fixed flag and sample value are stored only in V3_11_3 headers and in the Save0
        /// stream, not in the FSD registers.
        /// </summary>
        bool isfixed = false;
        /// <summary>
		/// 设置缩放数据的固定性
		/// </summary>
        public bool IsFixed
        {
            get { return isfixed; }
            set { _SetIsFixed(value); }
        }

        int samplevalue = 0;
        /// <summary>
		/// 设置采样数据
		/// </summary>
        public int SampleValue
        {
            get { return samplevalue; }
            set { _SetSampleValue(value); }
        }

        /// <summary>
		/// 设置是否使用了模式寄存器
		/// </summary>
        bool ismodereg;
        public bool IsModeReg
        {
            get { return ismodereg; }
            set { _SetIsModeReg(value); }
        }

        /// <summary>
		/// 设置模式寄存器指向
		/// </summary>
        int modereg;
        /// <summary>
        /// ModeReg is stored only in 2_3_16 headers; Save0 keeps just the IsModeReg flag.
        /// </summary>
        public int ModeReg
        {
            get { return modereg; }
            set { _SetModeReg(value); }
        }

        /// <summary>
		/// 审查范围列表是否被允许编辑
		/// </summary>
        public bool IsModeEditable { get { return IsUsed && ! IsModeReg; } }


        /// <summary>
		/// 审查数字范围是否被允许编辑
		/// </summary>
        public bool IsDigitEditable
        {
            get
            {
                // The type is null when the parent or its Type is null, and the switch is then
                // skipped, so the range is editable.
                Enum_IExModUnitType? t = parent?.Type?.E;
                // AO8A_5A_2 and unused5 are never editable; unused0, FE0X and Unknown are locked
                // only when the parent is a plugin; every other type is editable.
                if (t != null) switch ((Enum_IExModUnitType)t)
                    {
                        case Enum_IExModUnitType.AO8A_5A_2:
                        case Enum_IExModUnitType.unused5: return false;
                        case Enum_IExModUnitType.unused0:
                        case Enum_IExModUnitType.FE0X:
                        case Enum_IExModUnitType.Unknown: if (parent.IsPlugin) return false; else break;
                    }
                return true;
            }
        }

        /// <summary>
        /// Values are set through the setters, so events fire; the upper bound defaults to 32767,
        /// which fits both the short and ushort encodings.
        /// </summary>
        public ExModAO(ExModUnit _parent, int _id)
        {
            Parent = _parent;
            ID = _id;
            Digit0 = 0;
            Digit1 = short.MaxValue;
        }
        public void Dispose()
        {
            // Goes through _SetParent, so a locked channel keeps its parent.
            Parent = null;
        }
        public override string ToString()
        {
            // The number starts at the channel id and adds Offset + Factor * Parent.ID for each
            // used register with an AO base; for example id 1, one AO register with offset 10 and
            // factor 4, and parent ID 2 give 1 + 10 + 8, so "AO19".
            ExModUnitType t = Parent?.Type as ExModUnitType;
            int ept = this.id;
            // With no parent, or a type that is not ExModUnitType, the name is simply "AO" plus
            // the id.
            if (t != null) foreach (IExModUnitUsedRegister urd in t.UsedRegs)
                {
                    var bp = urd.Bas;
                    if (bp != null && bp.E == Enum_IValBaseType.AO)
                    {
                        ept += urd.Offset + urd.Factor * Parent.ID;
                    }
                }
            return string.Format("AO{0}", ept);
        }

        protected void _SetParent(ExModUnit value)
        {
            // Every _Set method begins with the same lock check, and a blocked call raises no
            // event.
            if (islocked) return;
            parent = value; IvProp("Parent");
        }
        protected void _SetID(int value)
        {
            if (islocked) return;
            id = value; IvProp("ID");
        }
        protected void _SetIsUsed(bool value)
        {
            if (islocked) return;
            isused = value; IvProp("IsUsed");
            // IsModeEditable depends on IsUsed and IsModeReg, so it is announced here and in
            // _SetIsModeReg.
            IvProp("IsModeEditable");
        }
        protected void _SetModeIndex(int value)
        {
            if (islocked) return;
            if (value < 0) return;
            // Setting the same mode again returns early, so the user's digital range is not
            // overwritten by the presets that IvModeChanged applies.
            if (value == modeindex) return;
            modeindex = value; IvProp("ModeIndex");
            IvProp("DigitDesc"); IvModeChanged();
        }
        protected void _SetDigitRangeLow(int value)
        {
            if (islocked) return;
            digitrangelow = value; IvProp("Digit0");
        }
        protected void _SetDigitRangeHigh(int value)
        {
            if (islocked) return;
            digitrangehigh = value; IvProp("Digit1");
        }
        protected void _SetIsFixed(bool value)
        {
            if (islocked) return;
            isfixed = value; IvProp("IsFixed");
        }
        protected void _SetSampleValue(int value)
        {
            if (islocked) return;
            samplevalue = value; IvProp("SampleValue");
        }
        protected void _SetIsModeReg(bool value)
        {
            if (islocked) return;
            ismodereg = value; IvProp("IsModeReg");
            IvProp("IsModeEditable");
        }
        protected void _SetModeReg(int value)
        {
            if (islocked) return;
            modereg = value; IvProp("ModeReg");
        }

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
        /// The values are narrowed to byte and ushort without checks; the two subtype checks are
        /// independent, and each adds only the fields that header version carries.
        /// </summary>
        public void Save(ExpansionUnitAOHeader header)
        {
            header.bIsEnabled = ((byte)(IsUsed ? 1 : 0));
            header.bModeIndex = (byte)ModeIndex;
            header.wDigitRangeLow = (ushort)Digit0;
            header.wDigitRangeHigh = (ushort)Digit1;
            if (header is ExpansionUnitAOHeader_2_3_16)
            {
                var _header = (ExpansionUnitAOHeader_2_3_16)header;
                _header.dwIsUsedModeReg = ismodereg ? 1 : 0;
                _header.dwModeReg = modereg;
            }
            if (header is ExpansionUnitAOHeader_V3_11_3)
            {
                var _header = (ExpansionUnitAOHeader_V3_11_3)header;
                _header.dwIsFixed = isfixed ? 1 : 0;
                _header.dwSampleValue = samplevalue;
            }
        }
        public void Load(ExpansionUnitAOHeader header)
        {
            // Fields are written directly: no events, the lock is ignored, and IvModeChanged does
            // not run, so the stored range is kept.
            this.isused = header.bIsEnabled > 0;
            this.modeindex = header.bModeIndex;
            this.digitrangelow = header.wDigitRangeLow;
            this.digitrangehigh = header.wDigitRangeHigh;
            if (header is ExpansionUnitAOHeader_2_3_16)
            {
                var _header = (ExpansionUnitAOHeader_2_3_16)header;
                this.ismodereg = _header.dwIsUsedModeReg > 0;
                this.modereg = _header.dwModeReg;
            }
            if (header is ExpansionUnitAOHeader_V3_11_3)
            {
                var _header = (ExpansionUnitAOHeader_V3_11_3)header;
                this.isfixed = _header.dwIsFixed > 0;
                this.samplevalue = _header.dwSampleValue;
            }
            // An inverted range falls back to the full ushort span; for example low 5000 and high
            // 1000 become 0 to 65535.
            if (this.digitrangelow > this.digitrangehigh)
            {
                this.digitrangelow = 0;
                this.digitrangehigh = ushort.MaxValue;
            }
        }
        /// <summary>
        /// The copy goes through the setters, so it obeys the lock and raises events; ModeIndex
        /// comes before Digit0 and Digit1, so the source's range overwrites any preset the mode
        /// change applied.
        /// </summary>
        public void Load(IExModAO that)
        {
            IsUsed = that.IsUsed;
            ModeIndex = that.ModeIndex;
            Digit0 = that.Digit0;
            Digit1 = that.Digit1;
            IsModeReg = that.IsModeReg;
            ModeReg = that.ModeReg;
            IsFixed = that.IsFixed;
            SampleValue = that.SampleValue;
        }

        /// <summary>
        /// Layout: a flag byte (bit 0 used, bit 1 fixed, bit 2 mode register), the mode byte, the
        /// high then the low bound as ushort, a constant byte, and the sample as short; Load0 must
        /// read in this order.
        /// </summary>
        public void Save0(ICommProjectData data)
        {
            byte b = (byte)(isused ? 1 : 0);
            b |= (byte)(isfixed ? 2 : 0);
            b |= (byte)(ismodereg ? 4 : 0);
            data.WriteByte(b);
            data.WriteByte((byte)modeindex);
            data.WriteUShort((ushort)digitrangehigh);
            data.WriteUShort((ushort)digitrangelow);
            // Load0 reads this byte and discards it.
            data.WriteByte(4);
            data.WriteShort((short)samplevalue);
        }
        public void Load0(ICommProjectData data)
        {
            // Mirrors Save0 field by field and assigns the fields directly, with no events and no
            // lock check.
            byte b = data.ReadByte();
            isused = (b & 1) != 0;
            isfixed = (b & 2) != 0;
            ismodereg = (b & 4) != 0;
            modeindex = data.ReadByte();
            digitrangehigh = data.ReadUShort();
            digitrangelow = data.ReadUShort();
            data.ReadByte();
            samplevalue = data.ReadShort();
        }

        public void Save(IValSystem vs, int offset)
        {
            // Four consecutive FSD registers at the given offset hold used, mode, low and high as
            // 16-bit signed values; the mode register, fixed flag and sample are not written.
            vs.Write<short>(vs["FSD1202"], (short)(this.isused ? 1 : 0), offset);
            vs.Write<short>(vs["FSD1203"], (short)this.modeindex, offset);
            vs.Write<short>(vs["FSD1204"], (short)this.digitrangelow, offset);
            vs.Write<short>(vs["FSD1205"], (short)this.digitrangehigh, offset);
        }
        public void Load(IValSystem vs, int offset)
        {
            // Any positive value counts as used; the bounds come back as signed shorts.
            isused = vs.Read<short>(vs["FSD1202"], offset) > 0;
            modeindex = vs.Read<short>(vs["FSD1203"], offset);
            digitrangelow = vs.Read<short>(vs["FSD1204"], offset);
            digitrangehigh = vs.Read<short>(vs["FSD1205"], offset);
        }

        public void GenerateRegisterInfos(IValSystem vs, int offset)
        {
            // Labels the ten FSD registers starting at offset; the first four get a comment and
            // label, the others are cleared, and registers without info are skipped.
            var bFSD = vs.GetBase("FSD");
            IValInfo info = null;
            // Unit and channel numbers are shown 1-based; this dereferences parent, so a parent is
            // required.
            int ei = this.parent.ID + 1;
            int ei2 = this.id + 1;
            string io = string.Empty;
            // "AO" appears only for units with both inputs and outputs; for example parent ID 0
            // and channel 2 give "E1AOC3Enabled" there and "E1C3Enabled" otherwise.
            if (parent.Type.HasInput && parent.Type.HasOutput) io = "AO";
            for (int i = 0; i < 10; i++)
            {
                info = vs.GetInfo(bFSD, offset + i);
                if (info != null)
                {
                    
                    if (i == 0)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Resources.ExUnit, ei, io
                            , string.Format(Resources.Format_IsUsed_0ChannelIndex, ei2));
                        info.Label = string.Format("E{0}{2}C{1}Enabled", ei, ei2, io);
                    }
                    else if (i == 1)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Resources.ExUnit, ei, io
                            , string.Format(Resources.Format_Mode_0ChannelIndex, ei2));
                        info.Label = string.Format("E{0}{2}C{1}Mode", ei, ei2, io);
                    }
                    else if (i == 2)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Resources.ExUnit, ei, io
                            , string.Format(Resources.Format_Mininum_0ChannelIndex, ei2));
                        info.Label = string.Format("E{0}{2}C{1}Mininum", ei, ei2, io);
                    }
                    else if (i == 3)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Resources.ExUnit, ei, io
                            , string.Format(Resources.Format_Maxinum_0ChannelIndex, ei2));
                        info.Label = string.Format("E{0}{2}C{1}Maxinum", ei, ei2, io);
                    }
                    else
                    {
                        info.Comment = string.Empty;
                        info.Label = string.Empty; ;
                    }
                }
            }
        }

        /// <summary>
        /// While set, every _Set method is a no-op; the direct-field Load methods are not affected.
        /// </summary>
        bool islocked = false;
        public void Lock() { islocked = true; }
        public void Unlock() { islocked = false; }
        
        /// <summary>
		/// 属性改变事件
		/// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        /// <summary>
		/// 引起扩展模块单元类型改变
		/// </summary>
        internal void IvUnitTypeChanged()
        {
            // Nothing is raised while MC.Backwork is set; otherwise the dependent properties are
            // announced and the mode presets are reapplied.
            if (MC.Backwork) return;
            IvProp("Name");
            IvProp("ModeList");
            IvProp("ModeIndex");
            IvProp("IsDigitEditable");
            IvModeChanged();
        }

        /// <summary>
		/// 引起修改模式需要改变数字范围
		/// </summary>
        internal void IvModeChanged()
        {
            if (MC.Backwork) return;
            // Presets apply only with a valid mode index, a non-null parent, and a plugin parent.
            if (this.modeindex >= 0 && modeindex < ModeList.Count && parent != null)
                if (this.parent.IsPlugin)
                {
                    // For example index 2, "4-20mA", sets 4000 then 20000; the values go through
                    // the setters, so the lock still blocks them and events fire.
                    switch (this.ModeList[this.modeindex])
                    {
                        case "0-5V": Digit0 = 0; Digit1 = 5000; break;
                        case "0-10V": Digit0 = 0; Digit1 = 10000; break;
                        case "4-20mA": Digit0 = 4000; Digit1 = 20000; break;
                    }
                }
        }
    }
}
