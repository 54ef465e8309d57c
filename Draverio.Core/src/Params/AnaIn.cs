/*
 * Holds the settings of one analog input channel and raises PropertyChanged for each change so a
 * bound view can follow them. Its mode and sample choices come from a template that is looked up
 * on every read through Parent.Parent.NewDevice, with ID as the index into the device's AnaIns.
 * Selecting a mode resets Digit0 and Digit1 to that mode's defaults, so code that restores saved
 * values must set the mode before the digits. The settings move to and from another AnaIn, a file
 * header and a project data stream, each with its own bit layout.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    public class AnaIn : IAnaIn, IDisposable, INotifyPropertyChanged
    {
        //恒定采样
        public static readonly IAnaInSample[] List_Sample =
        {
           new AnaInSample(0, "4", "4"),
           new AnaInSample(1, "8", "8"),
           new AnaInSample(2, "16", "16"),
           new AnaInSample(3, "32", "32"),
           new AnaInSample(4, "无滤波", "No Filter")
        };

        //构造器
        public AnaIn(AnalogParams _parent, int _id)
        {
            // Parent and ID are set first so the ModeIndex assignment below can already resolve
            // the template and replace Digit0 and Digit1 with the first mode's defaults; without a
            // template, 0 and 65535 stay.
            Parent = _parent;
            ID = _id;
            Digit0 = 0;
            Digit1 = 65535;
            IsFixed = false;
            DOffset = 1000;
            IsModeReg = false;
            ModeReg = 1002;
            ModeIndex = 0;
        }
        public void Dispose()
        {
            // With no parent, Template resolves to null, ModeList to an empty list and Mode to
            // null.
            Parent = null;
        }
        //字符串
        public override string ToString()
        {
            return string.Format("AI{0}", ID);
        }

        //父模块字段
        private AnalogParams parent;
        //父模块属性
        public AnalogParams Parent
        {
            get
            {
                return parent;
            }
            set
            {
                _SetParent(value);
            }
        }
        IAnalogParams IAnaIn.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = (AnalogParams)value;
            }
        }
        //模板属性
        public AnaInTemplate Template
        {
            get
            {
                return _GetTemplate();
            }
        }
        //序号字段
        private int id;
        //序号属性
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                _SetID(value);
            }
        }
        //使用字段
        private bool isused;
        //使用属性
        public bool IsUsed
        {
            get
            {
                return isused;
            }
            set
            {
                _SetIsUsed(value);
            }
        }
        //数值量程0字段
        private int digit0;
        //数值量程0属性
        public int Digit0
        {
            get
            {
                return digit0;
            }
            set
            {
                _SetDigit0(value);
            }
        }
        //数值量程1字段
        private int digit1;
        //数值量程1属性
        public int Digit1
        {
            get
            {
                return digit1;
            }
            set
            {
                _SetDigit1(value);
            }
        }
        //定值设定字段
        private bool isfixed;
        //定值设定属性
        public bool IsFixed
        {
            get
            {
                return isfixed;
            }
            set
            {
                _SetIsFixed(value);
            }
        }
        //数字偏移字段
        private int doffset;
        //数字偏移属性
        public int DOffset
        {
            get
            {
                return doffset;
            }
            set
            {
                _SetDOffset(value);
            }
        }
        //模式数据寄存器字段
        private bool ismodereg;
        //模式数据寄存器属性
        public bool IsModeReg
        {
            get
            {
                return ismodereg;
            }
            set
            {
                _SetIsModeReg(value);
            }
        }
        //模式可编辑属性
        public bool IsModeEditable { get { return IsUsed && !IsModeReg; } }
        //模式数据寄存器字段
        private int modereg;
        //模式数据寄存器属性
        public int ModeReg
        {
            get
            {
                return modereg;
            }
            set
            {
                _SetModeReg(value);
            }
        }
        //模式可选列表属性
        public IList<IAnaInMode> ModeList
        {
            get
            {
                // Gives an empty list when no template is found, so callers can count and index it
                // without null checks.
                return ((IAnaInTemplate)Template)?.Modes?.Cast<IAnaInMode>()?.ToList() ?? new List<IAnaInMode>();
            }
        }
        //模式索引字段
        private int modeindex;
        //模式索引属性
        public int ModeIndex
        {
            get
            {
                return modeindex;
            }
            set
            {
                _SetModeIndex(value);
            }
        }
        //模式属性
        public IAnaInMode Mode
        {
            get
            {
                return _GetMode();
            }
            set
            {
                _SetMode(value);
            }
        }
        //采样可选列表属性
        public IList<IAnaInSample> SampleList
        {
            get
            {
                // A template always has a Samples list, so List_Sample is used only when no
                // template is found; an empty template list stays empty and does not fall back.
                return ((IAnaInTemplate)Template)?.Samples?.Cast<IAnaInSample>()?.ToList() ?? (IList<IAnaInSample>)List_Sample;
            }
        }
        //采样索引字段
        private int sampleindex;
        //采样索引属性
        public int SampleIndex
        {
            get
            {
                return sampleindex;
            }
            set
            {
                _SetSampleIndex(value);
            }
        }
        //数值范围属性
        public string DigitDesc { get { return this.Mode?.DigitDesc; } }
        //数值范围满载属性
        public bool DigitEditable
        {
            get
            {
                // Uses the per-mode flag when one exists for the current index. For example, with
                // three flags and ModeIndex 5 the template-wide DigitEditable is used, and with no
                // template the digits stay editable.
                var template = Template;
                if (template == null) return true;
                if (ModeIndex < 0) return template.DigitEditable;
                if (ModeIndex >= template.DigitEditableOfModes.Count) return template.DigitEditable;
                return template.DigitEditableOfModes[ModeIndex];
            }
        }

        //获得模板
        protected AnaInTemplate _GetTemplate()
        {
            // Resolved on every call, so a device change is seen at once. The id must lie inside
            // the device's AnaIns and that entry must be an AnaInTemplate; otherwise the result is
            // null.
            var device = parent?.Parent?.NewDevice;
            if (device == null)
                return null;
            if (id < 0 || id >= device.AnaIns.Count())
                return null;
            return device.AnaIns[id] as AnaInTemplate;
        }
        //设置父模块
        protected void _SetParent(AnalogParams value)
        {
            parent = value;
            IvProp("Parent");
        }
        //设置序号
        protected void _SetID(int value)
        {
            id = value;
            IvProp("ID");
        }
        //设置是否使用
        protected void _SetIsUsed(bool value)
        {
            isused = value;
            IvProp("IsUsed");
            // IsModeEditable reads IsUsed, so its change is announced too; _SetIsModeReg does the
            // same for the same reason.
            IvProp("IsModeEditable");
        }
        //设置数值量程0
        protected void _SetDigit0(int value)
        {
            digit0 = value;
            IvProp("Digit0");
        }
        //设置数值量程1
        protected void _SetDigit1(int value)
        {
            digit1 = value;
            IvProp("Digit1");
        }
        //设置数字偏移
        protected void _SetDOffset(int value)
        {
            doffset = value;
            IvProp("DOffset");
        }
        //设置是否定值设定
        protected void _SetIsFixed(bool value)
        {
            isfixed = value;
            IvProp("IsFixed");
        }
        //设置是否模式数据寄存器
        protected void _SetIsModeReg(bool value)
        {
            ismodereg = value;
            IvProp("IsModeReg");
            IvProp("IsModeEditable");
        }
        //设置模式数据寄存器
        protected void _SetModeReg(int value)
        {
            modereg = value;
            IvProp("ModeReg");
        }
        //设置模式索引
        protected void _SetModeIndex(int value)
        {
            // Negative indexes are clamped to 0; this includes the -1 that IndexOf returns in
            // _SetMode.
            value = Math.Max(value, 0);
            modeindex = value;
            IvProp("ModeIndex");
            IvProp("Mode");
            // Overwrites Digit0 and Digit1 with the mode's defaults whenever the index lands on an
            // existing mode, even when the index did not change.
            IvModeChanged();
        }
        //获得模式属性
        protected IAnaInMode _GetMode()
        {
            if (modeindex < 0)
                return null;
            if (modeindex >= ModeList.Count)
                return null;
            return ModeList[modeindex];
        }
        //设置模式属性
        protected void _SetMode(IAnaInMode value)
        {
            // A null mode only pulls an index that is past the end of a non-empty list back to 0.
            // It writes the field directly, with no notification and no digit reset; for example,
            // index 4 with 2 modes becomes 0.
            if (value == null)
            {
                if (ModeList.Count() > 0)
                {
                    if (ModeList?.Count() - 1 < modeindex)
                        modeindex = 0;
                }
            }
            else
            {
                // A mode that is not in ModeList gives IndexOf -1, which _SetModeIndex turns into
                // 0.
                ModeIndex = this.ModeList.IndexOf(value);
            }
        }
        //设置采样索引
        protected void _SetSampleIndex(int value)
        {
            sampleindex = value;
            IvProp("SampleIndex");
        }

        //保存(xml)
        public void Save(XElement xe)
        {

        }
        //载入(xml)
        public void Load(XElement xe)
        {

        }

        //保存(文件)
        public void Save(BinaryWriter bw)
        {

        }
        //载入(文件)
        public void Load(BinaryReader br)
        {

        }

        //保存(文件头)
        public void Save(AIOAnalogInputParamsHeader header)
        {
            // Bit 0 of bIsEnabled marks the channel as used; bit 1 marks the fixed setting.
            header.bIsEnabled = (byte)(this.isused ? 1 : 0);
            header.bIsEnabled |= (byte)(this.isfixed ? 2 : 0);
            header.bMode = (byte)this.modeindex;
            header.bTick = (byte)this.sampleindex;
            // Digits are stored as 16-bit values and Load reads them back through short, so 65535
            // returns as -1; only 0..32767 come back unchanged.
            header.wDigit0 = (ushort)this.digit0;
            header.wDigit1 = (ushort)this.digit1;
            header.dwDOffset = this.doffset;
            // Only the 2_3_17 header type carries the mode register fields.
            if (header is AIOAnalogInputParamsHeader_2_3_17)
            {
                var h = (AIOAnalogInputParamsHeader_2_3_17)header;
                h.dwIsUsedModeReg = this.ismodereg ? 1 : 0;
                h.dwModeReg = this.modereg;
            }
        }
        //载入(文件头)
        public void Load(AIOAnalogInputParamsHeader header)
        {
            // Fields are written directly, so no notifications fire and no mode-default reset
            // overwrites the loaded digits.
            this.isused = (header.bIsEnabled & 1) != 0;
            this.isfixed = (header.bIsEnabled & 2) != 0;
            this.digit0 = (short)(header.wDigit0);
            this.digit1 = (short)(header.wDigit1);
            this.doffset = header.dwDOffset;
            this.modeindex = header.bMode;
            this.sampleindex = header.bTick;
            if (header is AIOAnalogInputParamsHeader_2_3_17)
            {
                var h = (AIOAnalogInputParamsHeader_2_3_17)header;
                // These two go through the properties and do raise PropertyChanged.
                this.IsModeReg = h.dwIsUsedModeReg > 0;
                this.ModeReg = h.dwModeReg;
            }
        }

        //载入项目
        public void Load(IAnaIn that)
        {
            IsUsed = that.IsUsed;
            // ModeIndex is copied before the digits because setting it resets them to the mode
            // defaults; the cast requires the source to be an AnaIn.
            ModeIndex = ((AnaIn)that).ModeIndex;
            Digit0 = that.Digit0;
            Digit1 = that.Digit1;
            SampleIndex = that.SampleIndex;
            IsFixed = that.IsFixed;
            DOffset = that.DOffset;
            IsModeReg = that.IsModeReg;
            ModeReg = that.ModeReg;
        }
        //保存项目
        public void Save0(ICommProjectData data)
        {
            // Writes a flags byte (bit 0 used, bit 1 fixed, bit 2 mode register), the mode byte,
            // Digit1 then Digit0 as ushort, the sample byte and DOffset as ushort; Load0 reads
            // them in the same order. The ModeReg number itself is not written.
            var value1 = (byte)(IsUsed ? 1 : 0);
            var value2 = (byte)(ModeIndex);
            var value6 = (byte)(SampleIndex);
            // The no-filter entry is sent as 255 instead of its index 4.
            if (this.SampleIndex == 4) value6 = 255;
            value1 |= (byte)(IsFixed ? 2 : 0);
            value1 |= (byte)(IsModeReg ? 4 : 0);
            data.WriteByte(value1);
            data.WriteByte(value2);
            data.WriteUShort((ushort)(this.digit1));
            data.WriteUShort((ushort)(this.digit0));
            data.WriteByte(value6);
            // DOffset is cut to 16 bits and Load0 reads it back unsigned, so only 0..65535 make
            // the round trip.
            data.WriteUShort((ushort)DOffset);
        }
        //载入项目
        public void Load0(ICommProjectData data)
        {
            // As in the header load, fields are set directly, so no notifications fire and the
            // mode defaults do not overwrite the loaded digits.
            var value1 = data.ReadByte();
            this.isused = (value1 & 1) != 0;
            this.isfixed = (value1 & 2) != 0;
            this.ismodereg = (value1 & 4) != 0;
            this.modeindex = data.ReadByte();
            this.digit1 = (short)(data.ReadUShort());
            this.digit0 = (short)(data.ReadUShort());
            this.sampleindex = data.ReadByte();
            if (sampleindex == 255)
                sampleindex = 4;
            this.doffset = data.ReadUShort();
        }

        //通知属性变化接口
        public event PropertyChangedEventHandler PropertyChanged;
        //通知属性变化
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        //发生(新设备)
        internal void IvNewDevice()
        {
            // Announces the new mode list before resetting to the first mode, and that reset also
            // sets the digits to the new mode's defaults.
            IvProp("ModeList");
            ModeIndex = 0;
        }
        //发生(模式改变)
        internal void IvModeChanged()
        {
            IvProp("DigitDesc");
            IvProp("DigitEditable");
            // When there is no mode at the current index, Digit0 and Digit1 keep their values.
            if (Mode != null)
            {
                Digit0 = Mode.DefaultDigitalMinimum;
                Digit1 = Mode.DefaultDigitalMaximum;
            }
        }
        //发生(子新设备)
        internal void IvNewDevice_Sub()
        {
            // Only announces changes; unlike IvNewDevice it keeps ModeIndex and the digits.
            IvProp("ModeList");
            IvProp("Mode");
            IvProp("DigitDesc");
            IvProp("DigitEditable");
        }
    }
}
