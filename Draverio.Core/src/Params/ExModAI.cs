/*
 * Models one analog-input channel of an expansion unit. It holds the channel's settings: used and
 * fixed flags, mode and sample indexes, delta value, digit range and mode register. It raises
 * PropertyChanged so bound views update. The parent unit's type series picks which mode list,
 * sample list and digit minimum apply, and choosing a new mode resets the digit range to that
 * mode's defaults through IvModeChanged. Settings travel to and from header structures, a byte
 * stream through ICommProjectData, and FSD registers in an IValSystem. The header, stream and
 * register loads write fields directly, so they raise no notifications and ignore the lock, while
 * Load(IExModAI) goes through the setters.
 */
using static Draverio.Common.App;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using Draverio.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    /// <summary>
    /// AI(模拟量输入)模块。
    /// </summary>
    public class ExModAI : IExModAI, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Owning unit. Its Type decides the mode list, the sample list, DigitMinimum and
        /// IsDigitEditable, and its ID feeds ToString and the register labels.
        /// </summary>
        private ExModUnit parent;
        private int id;
        private bool isused;
        private bool isfixed;
        /// <summary>
        /// Index into ModeList. Only negatives are rejected on set, so every reader range-checks it
        /// against the current list.
        /// </summary>
        private int modeindex;
        /// <summary>
        /// Index into SampleNumberList. In the stream form the value 255 stands for the NoFilter
        /// entry.
        /// </summary>
        private int samplenumberindex;
        private int samplevalue;
        /// <summary>
        /// Digit range bounds. They are signed when the parent series is TC or PT (DigitMinimum
        /// below zero), which decides whether 16-bit values are sign-extended on load.
        /// </summary>
        private int digitrangelow;
        private int digitrangehigh;
        /// <summary>
        /// When true, IsModeEditable is false, and Save0 packs this flag as bit 2 of the flags
        /// byte.
        /// </summary>
        private bool ismodereg;
        private int modereg;
        /// <summary>
        /// While true every _Set method returns without change. The loaders that write fields
        /// directly are not affected by it.
        /// </summary>
        private bool islocked;

        /// <summary>
        /// 获取模式列表(内容)。其为一般的模拟量模块。不包括温度传感器。
        /// </summary>
        public static string[] G_Modes
        {
            // Each getter builds a new array, so a caller may alter the result without affecting
            // later calls. IvModeChanged matches these exact strings to pick default digit ranges.
            get { return new string[] { "0-5V", "4-20mA", "0-10V" }; }
        }

        /// <summary>
        /// 获取模式列表(内容)。其为热电偶温度传感器的模块。
        /// </summary>
        public static string[] G_Modes_TC
        {
            // Entries come from resources, and IvModeChanged compares against the same resource
            // strings to choose the thermocouple ranges.
            get { return new string[] { Draverio.Common.Properties.Resources.ExModAI_KHotDog, Draverio.Common.Properties.Resources.ExModAI_THotDog }; }
        }

        /// <summary>
        /// 获取模式列表(内容)。其为NTC传感器的模块。
        /// </summary>
        public static string[] G_Modes_NTC
        {
            // "NTC" maps to the range -300 to 1500 in IvModeChanged.
            get { return new string[] { "NTC" }; }
        }

        /// <summary>
        /// 获取模式列表(内容)。其为PT传感器的模块。
        /// </summary>
        public static string[] G_Modes_PT
        {
            // Only PT100 has a default range in IvModeChanged and a text in DigitDesc. Picking
            // NI120, PT200 or PT1000 leaves the digit range as it was.
            get { return new string[] { "PT100", "NI120", "PT200", "PT1000" }; }
        }

        /// <summary>
        /// 获取模式列表(内容)。其为旧版PT传感器的模块，不包括PT1000。
        /// </summary>
        [ObsoleteAttribute("G_Modes_PT_Original是旧属性,后续开发可能不再使用,注意使用。", false)]
        public static string[] G_Modes_PT_Original
        {
            get { return new string[] { "PT100", "NI120", "PT200" }; }
        }

        /// <summary>
        /// 获取采集时间-采样点列表数组。
        /// </summary>
        public static string[] G_Samples
        {
            // All sample lists share positions 0 to 3, so a stored index keeps the same position
            // whichever list applies.
            get { return new string[] { "12", "18", "24", "30" }; }
        }

        /// <summary>
        /// 获取采集时间-采样点列表数组。其为热电偶温度传感器的模块。
        /// </summary>
        public static string[] G_Samples_TC
        {
            // Four entries whose positions line up with G_Samples.
            get { return new string[] { "25ms/ch,12", "50ms/ch,18", "75ms/ch,24", "100ms/ch,30" }; }
        }

        /// <summary>
        /// 获取采集时间-采样点列表数组。其为PT传感器的模块。
        /// </summary>
        public static string[] G_Samples_PT
        {
            get { return new string[] { "25ms/ch,12", "50ms/ch,18", "75ms/ch,24", "100ms/ch,30" }; }
        }

        /// <summary>
        /// 获取采集时间-采样点列表数组。其为不使用数字滤波功能的采集时间-采样点列表数组。
        /// </summary>
        public static string[] G_Samples_No_Filter
        {
            // NoFilter is the fifth entry (index 4). Save0 writes it as 255, and Load0 maps 255
            // back to its index.
            get { return new string[] { "12", "18", "24", "30", Draverio.Common.Properties.Resources.NoFilter }; }
        }

        /// <summary>
        /// 初始化一个模拟量输入模块对象。
        /// </summary>
        /// <param name="_parent">父ExModUnit对象。</param>
        /// <param name="_id">通道号。</param>
        public ExModAI(ExModUnit _parent, int _id)
        {
            // Assignments go through the _Set methods. The object starts unlocked, so every value
            // here is applied.
            Parent = _parent;
            ID = _id;

            // Default range 0 to 32767 and delta 1000. IvModeChanged is not called here, so the
            // range is not yet the default of mode index 0.
            Digit0 = 0;
            Digit1 = 32767;
            SampleValue = 1000;
        }

        /// <summary>
        /// 释放该模块资源。
        /// </summary>
        public void Dispose()
        {
            // Clears the parent through _SetParent, so nothing changes while the object is locked.
            Parent = null;
        }

        /// <summary>
        /// 获取一个标识该对象的字符串。
        /// </summary>
        /// <returns>标识该对象的字符串。</returns>
        public override string ToString()
        {
            // The channel number is shifted by every AI used register of the parent type. Example:
            // id 2, a register with Offset 0 and Factor 8, parent ID 1 gives 2 + 0 + 8*1, so
            // "AI10". With no parent type the result is just "AI" plus id.
            ExModUnitType t = Parent?.Type as ExModUnitType;
            int iid = id;
            if (t != null)
                foreach (IExModUnitUsedRegister r in t.UsedRegs)
                    if (r.Bas?.E == Enum_IValBaseType.AI)
                        iid += r.Offset + r.Factor * Parent.ID;
            return string.Format("AI{0}", iid);
        }

        /// <summary>
        /// 设置或获取父拓展模块。
        /// </summary>
        public ExModUnit Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }

        /// <summary>
        /// Explicit interface form. The cast throws InvalidCastException for a non-null value that
        /// is not an ExModUnit.
        /// </summary>
        IExModUnit IExModAI.Parent
        {
            get { return Parent; }
            set { Parent = (ExModUnit)value; }
        }

        /// <summary>
        /// 设置或获取通道号。
        /// </summary>
        public int ID
        {
            get { return id; }
            set { _SetID(value); }
        }

        /// <summary>
        /// 获取名称。
        /// </summary>
        public string Name
        {
            // Recomputed on every read because it depends on the parent type, which is why
            // IvUnitTypeChanged raises a change for Name.
            get { return ToString(); }
        }

        /// <summary>
        /// 设置或获取是否使用。
        /// </summary>
        public bool IsUsed
        {
            get { return isused; }
            set { _SetIsUsed(value); }
        }

        /// <summary>
        /// 设置或获取是否已经固定参数。
        /// </summary>
        public bool IsFixed
        {
            get { return isfixed; }
            set { _SetIsFixed(value); }
        }

        /// <summary>
        /// 获取模式列表。
        /// 此成员由选择的父拓展模块类型决定。
        /// </summary>
        public IList<string> ModeList
        {
            get
            {
                // Checks run in order and the first match wins. With no parent, type or series
                // every test fails and G_Modes is returned.
                if (Parent?.Type?.Series?.E == Enum_IExModUnitTypeSeries.CodeBlock)
                    return G_Modes_NTC; //NTC传感器的数字模块
                if (Parent?.Type?.Series?.IsPT ?? false)
                    return G_Modes_PT; //PT传感器的数字模块
                if (Parent?.Type?.Series?.IsTC ?? false)
                    return G_Modes_TC; //TC传感器的数字模块
                return G_Modes; //其它
            }
        }

        /// <summary>
        /// 获取采样时间-采样点列表。
        /// 其由父拓展模块类型决定。
        /// </summary>
        public IList<string> SampleNumberList
        {
            get
            {
                // PT and TC are tested first. The list with NoFilter applies only to series _2 or
                // CodeBlock units that are plugins.
                if (Parent?.Type?.Series?.IsPT ?? false)
                    return G_Samples_PT; //PT传感器的数字模块
                if (Parent?.Type?.Series?.IsTC ?? false)
                    return G_Samples_TC; //TC传感器的数字模块
                if ((Parent?.Type?.Series?.E == Enum_IExModUnitTypeSeries._2 ||
                    Parent?.Type?.Series?.E == Enum_IExModUnitTypeSeries.CodeBlock) &&
                    (Parent?.IsPlugin ?? false))
                    return G_Samples_No_Filter; //不使用数字滤波功能的数字模块
                return G_Samples; //其它
            }
        }

        /// <summary>
        /// 设置或获取模式的下标，指向ModeList中的模式项。
        /// </summary>
        public int ModeIndex
        {
            get { return modeindex; }
            // The setter ignores negatives and repeated values, and a real change resets the digit
            // range.
            set { _SetModeIndex(value); }
        }

        /// <summary>
        /// 设置或获取采样点下表，指向SampleNumberList中的采样点项。
        /// </summary>
        public int SampleNumberIndex
        {
            get { return samplenumberindex; }
            // Negatives are ignored. There is no upper bound check.
            set { _SetSampleNumberIndex(value); }
        }

        /// <summary>
        /// 设置或获取delta值。
        /// </summary>
        public int SampleValue
        {
            get { return samplevalue; }
            set { _SetSampleValue(value); }
        }

        /// <summary>
        /// 设置或获取AI的数字范围下限。
        /// </summary>
        public int Digit0
        {
            get { return digitrangelow; }
            set { _SetDigitRangeLow(value); }
        }

        /// <summary>
        /// 设置或获取AI的数字范围上限。
        /// </summary>
        public int Digit1
        {
            get { return digitrangehigh; }
            set { _SetDigitRangeHigh(value); }
        }

        /// <summary>
        /// 获取数值最小值。
        /// </summary>
        public int DigitMinimum
        {
            get
            {
                // A negative minimum here also makes Load and Load0 read the stored 16-bit range
                // as signed.
                if (parent?.Type?.Series?.IsTC ?? false)
                    return -32768; //TC系列支持此数字范围
                if (parent?.Type?.Series?.IsPT ?? false)
                    return -32768; //PT系列支持此数字范围
                return 0;
            }
        }

        /// <summary>
        /// 获取数值的最大值。
        /// </summary>
        public int DigitMaximum
        {
            // Equal to short.MaxValue for every series.
            get { return 32767; }
        }

        /// <summary>
        /// 获取数值的描述。
        /// </summary>
        public string DigitDesc
        {
            get
            {
                // The range check avoids an index exception when modeindex outruns a shorter list
                // after the unit type changes.
                if (modeindex >= 0 && modeindex < ModeList.Count && ModeList[modeindex] == "PT100")
                    return "原始值范围-2000~8500 单位0.1℃";
                return string.Empty;
            }
        }

        /// <summary>
        /// 设置或获取是否使用工作模式寄存器。
        /// </summary>
        public bool IsModeReg
        {
            get { return ismodereg; }
            set { _SetIsModeReg(value); }
        }

        /// <summary>
        /// 设置或获取工作模式寄存器下标。
        /// </summary>
        public int ModeReg
        {
            get { return modereg; }
            set { _SetModeReg(value); }
        }


        /// <summary>
        /// 获取工作模式是否可编辑。
        /// </summary>
        public bool IsModeEditable
        {
            // Derived value. _SetIsUsed and _SetIsModeReg both raise a change for it.
            get { return IsUsed && !IsModeReg; }
        }

        /// <summary>
        /// 获取数字范围是否可编辑。
        /// </summary>
        public bool IsDigitEditable
        {
            get
            {
                // A missing parent or type switches on null, matches no case and returns true.
                // Only the F1N types depend on whether the parent is a plugin.
                switch (parent?.Type?.E)
                {
                    case Enum_IExModUnitType.F2Y_X_PT_P:
                    case Enum_IExModUnitType.F2Y_X_PT_N:
                        return false;
                    case Enum_IExModUnitType.F1N_X_PT_P:
                    case Enum_IExModUnitType.F1N_X_PT_N:
                    case Enum_IExModUnitType.F1N_8:
                        if (parent.IsPlugin)
                            return false;
                        return true;
                    case Enum_IExModUnitType.FNN_6T2R:
                        return false;
                }
                return true;
            }
        }

        #region [_Set***]

        protected void _SetParent(ExModUnit value)
        {
            if (islocked) return;
            parent = value;
            IvProp(nameof(Parent));
        }

        protected void _SetID(int value)
        {
            if (islocked) return;
            id = value;
            IvProp(nameof(ID));
        }

        protected void _SetIsUsed(bool value)
        {
            if (islocked) return;
            isused = value;
            IvProp(nameof(IsUsed));
            // IsModeEditable depends on IsUsed, so bound views are told to re-read it too.
            IvProp(nameof(IsModeEditable));
        }

        protected void _SetIsFixed(bool value)
        {
            if (islocked) return;
            isfixed = value;
            IvProp(nameof(IsFixed));
        }

        protected void _SetModeIndex(int value)
        {
            if (islocked) return;
            if (value < 0) return;
            // The early return on an equal value keeps the digit range from being reset when the
            // same mode is assigned again.
            if (value == modeindex) return;

            modeindex = value;
            IvProp(nameof(ModeIndex));
            IvProp(nameof(DigitDesc));
            // Overwrites Digit0 and Digit1 with the new mode's default range, unless MC.Backwork
            // is set.
            IvModeChanged();
        }

        protected void _SetSampleNumberIndex(int value)
        {
            if (islocked) return;
            if (value < 0) return;
            samplenumberindex = value;
            IvProp(nameof(SampleNumberIndex));
        }

        protected void _SetSampleValue(int value)
        {
            if (islocked) return;
            samplevalue = value;
            IvProp(nameof(SampleValue));
        }

        protected void _SetDigitRangeLow(int value)
        {
            if (islocked) return;
            digitrangelow = value;
            IvProp(nameof(Digit0));
        }

        protected void _SetDigitRangeHigh(int value)
        {
            if (islocked) return;
            digitrangehigh = value;
            IvProp(nameof(Digit1));
        }

        protected void _SetIsModeReg(bool value)
        {
            if (islocked) return;
            ismodereg = value;
            IvProp(nameof(IsModeReg));
            // IsModeEditable also depends on this flag.
            IvProp(nameof(IsModeEditable));
        }

        protected void _SetModeReg(int value)
        {
            if (islocked) return;
            modereg = value;
            IvProp(nameof(ModeReg));
        }
        #endregion

        #region [Save or Load]

        public void Save(XElement xe)
        { }

        public void Load(XElement xe)
        { }

        public void Save(System.IO.BinaryWriter bw)
        { }

        public void Load(System.IO.BinaryReader br)
        { }
        #endregion

        #region [Save0 or Loadd0]

        /// <summary>
        /// Fills a fixed header. Narrowing casts keep only the low bits: modeindex goes to a byte,
        /// and a range of -2000 becomes 63536 as a ushort.
        /// </summary>
        public void Save(ExpansionUnitAIHeader header)
        {
            header.bIsEnabled = (byte)(isused ? 1 : 0);
            // Bit 0 is used and bit 1 is fixed. The mode register flag is not packed here, only in
            // the 2_3_16 header fields.
            header.bIsEnabled |= (byte)(isfixed ? 2 : 0);
            header.bModeIndex = (byte)modeindex;
            header.bSampleNumberIndex = (byte)samplenumberindex;
            header.wDigitRangeLow = (ushort)digitrangelow;
            header.wDigitRangeHigh = (ushort)digitrangehigh;
            // The two type checks are independent, so a header matching both receives both sets of
            // extra fields.
            if (header is ExpansionUnitAIHeader_2_2_66)
                ((ExpansionUnitAIHeader_2_2_66)header).dwSampleValue = samplevalue;
            if (header is ExpansionUnitAIHeader_2_3_16)
            {
                ExpansionUnitAIHeader_2_3_16 h = (ExpansionUnitAIHeader_2_3_16)header;
                h.dwIsUsedModeReg = ismodereg ? 1 : 0;
                h.dwModeReg = modereg;
            }
        }

        public void Load(ExpansionUnitAIHeader header)
        {
            // Fields are set directly, so no notification is raised, the lock is ignored and
            // IvModeChanged does not replace the stored range.
            isused = (header.bIsEnabled & 1) != 0;
            isfixed = (header.bIsEnabled & 2) != 0;
            modeindex = header.bModeIndex;
            samplenumberindex = header.bSampleNumberIndex;
            // The parent must be set first, because DigitMinimum reads its series. Example: 63536
            // becomes -2000 for TC or PT, and stays 63536 otherwise.
            if (DigitMinimum < 0)
            {
                digitrangelow = (short)header.wDigitRangeLow;
                digitrangehigh = (short)header.wDigitRangeHigh;
            }
            else
            {
                digitrangelow = header.wDigitRangeLow;
                digitrangehigh = header.wDigitRangeHigh;
            }
            if (header is ExpansionUnitAIHeader_2_2_66)
            {
                ExpansionUnitAIHeader_2_2_66 h = (ExpansionUnitAIHeader_2_2_66)header;
                samplevalue = h.dwSampleValue;
            }
            if (header is ExpansionUnitAIHeader_2_3_16)
            {
                ExpansionUnitAIHeader_2_3_16 h = (ExpansionUnitAIHeader_2_3_16)header;
                ismodereg = h.dwIsUsedModeReg > 0;
                modereg = h.dwModeReg;
            }
            // For a TC series, any header other than 2_3_14 forces fixed to true. Parent, Type and
            // Series are dereferenced here without null checks.
            if (!(header is ExpansionUnitAIHeader_2_3_14) && parent.Type.Series.IsTC)
                isfixed = true;
        }

        /// <summary>
        /// Copies through the setters, so the lock applies and notifications fire.
        /// </summary>
        public void Load(IExModAI that)
        {
            IsUsed = that.IsUsed;
            IsFixed = that.IsFixed;
            // ModeIndex is set before the digit bounds. If the mode changes, IvModeChanged first
            // resets the range, and the two lines below then replace it with the source's values.
            ModeIndex = that.ModeIndex;
            SampleNumberIndex = that.SampleNumberIndex;
            SampleValue = that.SampleValue;
            Digit0 = that.Digit0;
            Digit1 = that.Digit1;
            IsModeReg = that.IsModeReg;
            ModeReg = that.ModeReg;
        }
        #endregion

        #region [Save0 or Load0]

        public void Save0(ICommProjectData data)
        {
            // Stream layout: flags byte (bit 0 used, bit 1 fixed, bit 2 mode register), mode byte,
            // Digit1 then Digit0 as ushorts, sample byte, delta ushort. Load0 reads the same
            // order. The mode register index itself is not written.
            byte bIsEnabled = (byte)(isused ? 1 : 0);
            bIsEnabled |= (byte)(isfixed ? 2 : 0);
            bIsEnabled |= (byte)(ismodereg ? 4 : 0);
            data.WriteByte(bIsEnabled);
            data.WriteByte((byte)modeindex);
            data.WriteUShort((ushort)Digit1);
            data.WriteUShort((ushort)Digit0);
            // Example: index 4 in G_Samples_No_Filter is NoFilter and is written as 255 instead of
            // 4.
            if (samplenumberindex >= 0 && samplenumberindex < SampleNumberList.Count && SampleNumberList[samplenumberindex] == Draverio.Common.Properties.Resources.NoFilter)
                data.WriteByte(255);
            else
                data.WriteByte((byte)samplenumberindex);
            // The delta is cut to 16 bits.
            data.WriteUShort((ushort)samplevalue);
        }

        public void Load0(ICommProjectData data)
        {
            byte bIsEnabled = data.ReadByte();
            isused = (bIsEnabled & 1) != 0;
            isfixed = (bIsEnabled & 2) != 0;
            ismodereg = (bIsEnabled & 4) != 0;
            modeindex = data.ReadByte();
            // The high bound is read before the low bound, matching Save0. Whether to sign-extend
            // depends on the parent series, so the parent must be set first.
            digitrangehigh = DigitMinimum < 0 ? (short)data.ReadUShort() : data.ReadUShort();
            digitrangelow = DigitMinimum < 0 ? (short)data.ReadUShort() : data.ReadUShort();
            samplenumberindex = data.ReadByte();
            samplevalue = data.ReadUShort();
            // 255 is mapped back only when the current list has NoFilter. Otherwise it stays 255.
            if (samplenumberindex == 255 && SampleNumberList.Contains(Draverio.Common.Properties.Resources.NoFilter))
                samplenumberindex = SampleNumberList.IndexOf(Draverio.Common.Properties.Resources.NoFilter);
        }
        #endregion

        #region [Save or Load (IValSystem)]

        public void Save(IValSystem vs, int offset)
        {
            // Registers are looked up by name on each call and written at the given offset. Fixed
            // and the mode register settings are not stored in this form.
            vs.Write<short>(vs["FSD1202"], (short)(isused ? 1 : 0), offset);
            vs.Write<short>(vs["FSD1203"], (short)modeindex, offset);
            vs.Write<short>(vs["FSD1204"], (short)samplenumberindex, offset);
            vs.Write<short>(vs["FSD1205"], (short)samplevalue, offset);
            vs.Write<short>(vs["FSD1206"], (short)digitrangelow, offset);
            vs.Write<short>(vs["FSD1207"], (short)digitrangehigh, offset);
        }

        public void Load(IValSystem vs, int offset)
        {
            // Values go straight into fields, so a negative mode or sample index is kept here,
            // unlike through the setters.
            isused = vs.Read<short>(vs["FSD1202"], offset) > 0;
            modeindex = vs.Read<short>(vs["FSD1203"], offset);
            samplenumberindex = vs.Read<short>(vs["FSD1204"], offset);
            samplevalue = vs.Read<short>(vs["FSD1205"], offset);
            digitrangelow = vs.Read<short>(vs["FSD1206"], offset);
            digitrangehigh = vs.Read<short>(vs["FSD1207"], offset);
        }

        public void GenerateRegisterInfos(IValSystem vs, int offset)
        {
            IValBaseType BFSD = vs.GetBase("FSD");
            IValInfo info = null;
            // Labels use one-based numbers. Example: parent ID 0, id 2 and ioType "AI" give
            // "E1AIC3Enabled".
            int exID = parent.ID + 1;
            int ioID = id + 1;
            string ioType = string.Empty;
            // The "AI" prefix is added only when the unit type has both inputs and outputs.
            if (parent.Type.HasInput && parent.Type.HasOutput)
                ioType = "AI";//只有同时具有输入输出才表示
            // Walks ten consecutive FSD registers from offset and skips any with no info. The
            // first six get labels in the order used, mode, sample, delta, minimum, maximum, the
            // same order Save(IValSystem) writes. The last four are cleared.
            for (int i = 0; i < 10; i++)
            {
                info = vs.GetInfo(BFSD, offset + i);
                if (info != null)
                {
                    if (i == 0)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Draverio.Common.Properties.Resources.ExUnit, exID, ioType, string.Format(Draverio.Common.Properties.Resources.Format_IsUsed_0ChannelIndex, ioID));
                        // The format arguments are ordered exID, ioID, ioType, so {2} is the type
                        // and {1} the channel.
                        info.Label = string.Format("E{0}{2}C{1}Enabled", exID, ioID, ioType);
                    }
                    else if (i == 1)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Draverio.Common.Properties.Resources.ExUnit, exID, ioType, string.Format(Draverio.Common.Properties.Resources.Format_Mode_0ChannelIndex, ioID));
                        info.Label = string.Format("E{0}{2}C{1}Mode", exID, ioID, ioType);
                    }
                    else if (i == 2)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Draverio.Common.Properties.Resources.ExUnit, exID, ioType, string.Format(Draverio.Common.Properties.Resources.Format_SampleNumber_0ChannelIndex, ioID));
                        info.Label = string.Format("E{0}{2}C{1}Sample", exID, ioID, ioType);
                    }
                    else if (i == 3)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Draverio.Common.Properties.Resources.ExUnit, exID, ioType, string.Format(Draverio.Common.Properties.Resources.Format_DeltaValue_0ChannelIndex, ioID));
                        info.Label = string.Format("E{0}{2}C{1}Delta", exID, ioID, ioType);
                    }
                    else if (i == 4)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Draverio.Common.Properties.Resources.ExUnit, exID, ioType, string.Format(Draverio.Common.Properties.Resources.Format_Mininum_0ChannelIndex, ioID));
                        info.Label = string.Format("E{0}{2}C{1}Mininum", exID, ioID, ioType);
                    }
                    else if (i == 5)
                    {
                        info.Comment = string.Format("{0}{1}: {2}{3}", Draverio.Common.Properties.Resources.ExUnit, exID, ioType, string.Format(Draverio.Common.Properties.Resources.Format_Maxinum_0ChannelIndex, ioID));
                        info.Label = string.Format("E{0}{2}C{1}Maxinum", exID, ioID, ioType);
                    }
                    else
                    {
                        info.Comment = string.Empty;
                        info.Label = string.Empty;
                    }
                }
            }
        }
        #endregion

        #region [Lock or Unlock]

        /// <summary>
        /// Blocks only the _Set methods. The direct-field loaders still change state.
        /// </summary>
        public void Lock()
        {
            islocked = true;
        }

        public void Unlock()
        {
            islocked = false;
        }
        #endregion

        #region [INotifyPropertyChanged]

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when there are subscribers.
        /// </summary>
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        #endregion

        #region [_IvModeChanged]

        /// <summary>
        /// Called when the parent's unit type changes. It re-announces every property that depends
        /// on the type, then resets the digit range for the current mode, unless MC.Backwork is
        /// set.
        /// </summary>
        internal void IvUnitTypeChanged()
        {
            if (MC.Backwork)
                return;

            IvProp(nameof(Name));
            IvProp(nameof(ModeList));
            IvProp(nameof(ModeIndex));
            IvProp(nameof(DigitMinimum));
            IvProp(nameof(DigitMaximum));
            IvProp(nameof(DigitDesc));
            IvProp(nameof(SampleNumberList));
            IvProp(nameof(IsDigitEditable));
            IvModeChanged();
        }

        internal void IvModeChanged()
        {
            if (MC.Backwork)
                return;

            // Needs a parent and an in-range index. Otherwise the digit range is left untouched.
            if (modeindex >= 0 && modeindex < ModeList.Count && parent != null)
            {
                // Example: index 1 in G_Modes is "4-20mA", which sets Digit0 to 4000 and Digit1 to
                // 20000 through the setters, so the lock still applies.
                switch (ModeList[modeindex])
                {
                    case "0-5V":
                        Digit0 = 0;
                        Digit1 = 5000;
                        break;
                    case "4-20mA":
                        Digit0 = 4000;
                        Digit1 = 20000;
                        break;
                    case "0-10V":
                        Digit0 = 0;
                        Digit1 = 10000;
                        break;
                    case "PT100":
                        Digit0 = -2000; Digit1 = 8500;
                        break;
                    case "NTC":
                        Digit0 = -300; Digit1 = 1500;
                        break;
                    default:
                        // The resource strings are not constants, so they cannot be case labels
                        // and are compared here instead. Modes matching neither keep their range.
                        if (ModeList[modeindex] == Draverio.Common.Properties.Resources.ExModAI_KHotDog)
                        {
                            Digit0 = -500; Digit1 = 8000;
                        }
                        else if (ModeList[modeindex] == Draverio.Common.Properties.Resources.ExModAI_THotDog)
                        {
                            Digit0 = -2600; Digit1 = 4000;
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
