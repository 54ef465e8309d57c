/*
 * Holds a project's input filter settings: a filter mode, a shared filter time, per-input time
 * indices, per-slot hardware divide factors, and the currently selected input and slot for
 * editing. Settings move in four ways: binary files and FilterHeader structs, copying from another
 * IFilterParams, a fixed-size block of device communication data, and writes into named system
 * registers. When the project's device changes, IvNewDevice rechecks the hardware flag and both
 * selections against the new device. The setters raise PropertyChanged, but the binary and header
 * loaders assign mode, time and the hardware flag directly, without notification.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    public class FilterParams : IFilterParams
    {
        #region 内部定数

        // 预置列表。
        public static string[] G_Modes => new string[]
        {
            Draverio.Common.Properties.Resources.FilterMode_Unable,
            Draverio.Common.Properties.Resources.FilterMode_Unify,
            Draverio.Common.Properties.Resources.FilterMode_Other,
        };
        /// <summary>
        /// Choices for the shared time. TimeIndex indexes this list, so the constructor's default
        /// of 5 selects "6.4".
        /// </summary>
        public static readonly string[] G_Times = new string[]
        {
            "0.2", "0.4", "0.8", "1.6", "3.2", "6.4", "12.8", "25.6", "51.2",
        };

        // 预置项目。
        public static readonly string[] G_InputEntries = new string[]
        {
            "X0", "X1", "X2", "X3", "X4", "X5", "X6", "X7",    "X10", "X11", "X12", "X13", "X14", "X15", "X16", "X17",
            "X20", "X21", "X22", "X23", "X24", "X25", "X26", "X27",    "X30", "X31", "X32", "X33", "X34", "X35", "X36", "X37",
            "X40", "X41", "X42", "X43", "X44", "X45", "X46", "X47",    "X50", "X51", "X52", "X53", "X54", "X55", "X56", "X57",
            "X60", "X61", "X62", "X63", "X64", "X65", "X66", "X67",    "X70", "X71", "X72", "X73", "X74", "X75", "X76", "X77",
        };
        /// <summary>
        /// Per-input time choices. Index 0 is "0", and the remaining entries repeat G_Times shifted
        /// up by one position.
        /// </summary>
        public static readonly string[] G_InputTimes = new string[]
        {
            "0", "0.2", "0.4", "0.8", "1.6", "3.2", "6.4", "12.8", "25.6", "51.2",
        };
        /// <summary>
        /// Choices for DivideIndex. After the first entry, entry n is 2 to the power n; for
        /// example, index 3 is "8".
        /// </summary>
        public static readonly string[] G_DivideFactors = new string[]
        {
            "0", "2", "4", "8", "16", "32", "64", "128",
            "256", "512", "1024", "2048", "4096", "8192", "16384", "32768",
        };

        // 通信用定数。
        public static int Input_Download_Part_0_Start = 0;
        /// <summary>
        /// Save0 and Load0 both walk these windows. With the present values, each block sent or
        /// received is 32 input words, one flag and 16 hardware words, whatever the list sizes. The
        /// fields are mutable, and a change affects both sides alike.
        /// </summary>
        public static int Input_Download_Part_0_Count = 32;
        public static int Hw_Download_Part_0_Start = 0;
        public static int Hw_Download_Part_0_Count = 16;

        #endregion

        #region 构造 / 解构

        /// <summary>
        /// Builds one FilterInput per entry of G_InputEntries (64 in all) and a FilterHardware for
        /// the first 16 only, so hardware IDs 0 to 15 match input IDs 0 to 15. Both lists are
        /// filled before Parent is set.
        /// </summary>
        public FilterParams(ProjectParams _parent)
        {
            inputs = new List<IFilterInput>();
            hardwares = new List<IFilterHardware>();

            for (int i = 0; i < G_InputEntries.Length; i++)
            {
                FilterInput xfilt = new FilterInput(this, i);
                inputs.Add(xfilt);

                if (i < 16)
                {
                    FilterHardware xhs = new FilterHardware(this, i);
                    hardwares.Add(xhs);
                }
            }

            this.Parent = _parent;
            this.SelectedInput = inputs.FirstOrDefault();
            this.SelectedHardware = hardwares.FirstOrDefault();
            // Defaults to mode 1, the unified mode reported by IsUnify, with shared time index 5.
            ModeIndex = 1;
            TimeIndex = 5;
        }

        /// <summary>
        /// Disposes the children, which detach their parents, then empties and drops both lists.
        /// After this, any member that reaches inputs or hardwares throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            this.SelectedInput = null;
            this.Parent = null;
            if (inputs != null) foreach (FilterInput filt in inputs) filt.Dispose();
            if (hardwares != null) foreach (FilterHardware h in hardwares) h.Dispose();
            inputs?.Clear();
            hardwares?.Clear();
            inputs = null;
            hardwares = null;
        }

        #endregion

        #region 属性

        // 父类。
        private ProjectParams parent;
        public ProjectParams Parent { get => parent; set => _SetParent(value); }
        IProjectParams IFilterParams.Parent { get => Parent; set => Parent = (ProjectParams)value; }

        // 硬件滤波有效。
        public bool IsHardwareValid { get {
                // Returns false when there is no parent; otherwise it is true only when the
                // parent's NewDevice exists and reports IsMultiPulse.
                var xprj = parent;
                if (xprj == null) return false;
                return xprj.NewDevice?.IsMultiPulse == true;
            } }

        // 启用硬件滤波。
        private bool ishardwareenabled;
        public bool IsHardwareEnabled { get => ishardwareenabled; set => _SetIsHardwareEnabled(value); }

        // 模式索引。
        private int modeindex;
        /// <summary>
        /// Values 0, 1 and 2 index G_Modes. IsUnify means mode 1 and IsOthers means mode 2, and the
        /// setter notifies both along with ModeIndex.
        /// </summary>
        public int ModeIndex { get => modeindex; set => _SetModeIndex(value); }

        // 统一时间索引。
        private int timeindex;
        public int TimeIndex { get => timeindex; set => _SetTimeIndex(value); }

        /// <summary>
        /// G_Modes is rebuilt from resources on every read, so each call returns a fresh array.
        /// </summary>
        public IList<string> ModeList => G_Modes;

        public IList<string> TimeList => G_Times;
        public IList<string> InputTimeList => G_InputTimes;
        public IList<string> DivideFactorList => G_DivideFactors;

        // 全部滤波器列表。
        private List<IFilterInput> inputs;
        public IList<IFilterInput> Inputs => inputs;

        // 有效的滤波器列表。
        public IList<IFilterInput> ValidInputs => inputs.GetRange(0, parent.NewDevice.FilterCount);

        // 选择的滤波器。
        private IFilterInput selectedinput;
        public IFilterInput SelectedInput { get => selectedinput; set => _SetSelectedInput(value); }

        // 所有硬件滤波器。
        private List<IFilterHardware> hardwares;
        public IList<IFilterHardware> Hardwares => hardwares;

        // 可用硬件滤波器。
        // ...无型号限制。
        public IList<IFilterHardware> ValidHardwares => hardwares;

        // 选择滤波器。
        private IFilterHardware selectedhardware;
        public IFilterHardware SelectedHardware { get => selectedhardware; set => _SetSelectedHardware(value); }

        // 统一有效。
        public bool IsUnify => modeindex == 1;

        // 各自有效。
        public bool IsOthers => modeindex == 2;

        // (内部)。
        protected void _SetParent(ProjectParams value) { parent = value; IvProp("Parent"); }
        protected void _SetIsHardwareEnabled(bool value) { ishardwareenabled = value; IvProp("IsHardwareEnabled"); }
        protected void _SetModeIndex(int value) { modeindex = value; IvProp("ModeIndex"); IvProp("IsUnify"); IvProp("IsOthers"); }
        protected void _SetTimeIndex(int value) { timeindex = value; IvProp("TimeIndex"); }
        protected void _SetSelectedInput(IFilterInput value) { selectedinput = value; IvProp("SelectedInput"); }
        protected void _SetSelectedHardware(IFilterHardware value) { selectedhardware = value; IvProp("SelectedHardware"); }

        #endregion

        #region 文件方式

        public void Save(XElement xe)
        {

        }

        public void Load(XElement xe)
        {

        }

        public void Save(BinaryWriter bw)
        {

        }

        /// <summary>
        /// Reads, in order: the mode byte, the shared time as a ushort, the hardware flag, then a
        /// counted list of input time ushorts and a counted list of divide-factor ushorts. Entries
        /// past the local list length are still read and then discarded, which keeps the reader
        /// aligned for the data that follows.
        /// </summary>
        public void Load(BinaryReader br)
        {
            br.Enter();
            modeindex = br.ReadByte();
            timeindex = br.ReadUInt16();
            ishardwareenabled = br.ReadBoolean();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int index = br.ReadUInt16();
                if (i < this.inputs.Count()) this.inputs[i].TimeIndex = index;
            }
            count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int index = br.ReadUInt16();
                if (i < this.hardwares.Count()) this.hardwares[i].DivideIndex = index;
            }
            br.Leave();
        }

        /// <summary>
        /// Copies into the header's fixed arrays and stops at whichever is shorter, the list or the
        /// array. Indices are narrowed to byte and ushort, so larger values wrap.
        /// </summary>
        public void Save(FilterHeader header)
        {
            header.bFilterModeIndex = (byte)modeindex;
            header.bFilterTimeIndex_Whole = (byte)timeindex;
            header.bHardwareEnabled = (byte)(ishardwareenabled ? 1 : 0);

            for (int i = 0; i < inputs.Count(); i++)
            {
                if (i >= header.wFilterTimeIndics.Length) break;
                header.wFilterTimeIndics[i] = (ushort)inputs[i].TimeIndex;
            }
            for (int i = 0; i < hardwares.Count(); i++)
            {
                if (i >= header.wDivideFactorIndics.Length) break;
                header.wDivideFactorIndics[i] = (ushort)hardwares[i].DivideIndex;
            }
        }

        /// <summary>
        /// Mirrors Save(FilterHeader). The scalar fields are set directly with no notification,
        /// while per-input and per-slot values go through setters and do notify. Any nonzero
        /// hardware byte counts as enabled.
        /// </summary>
        public void Load(FilterHeader header)
        {
            modeindex = header.bFilterModeIndex;
            timeindex = header.bFilterTimeIndex_Whole;
            ishardwareenabled = header.bHardwareEnabled > 0;

            for (int i = 0; i < inputs.Count(); i++)
            {
                if (i >= header.wFilterTimeIndics.Length) break;
                inputs[i].TimeIndex = header.wFilterTimeIndics[i];
            }
            for (int i = 0; i < hardwares.Count(); i++)
            {
                if (i >= header.wDivideFactorIndics.Length) break;
                hardwares[i].DivideIndex = header.wDivideFactorIndics[i];
            }
        }

        /// <summary>
        /// Copies through the public setters, so every change is notified. Items beyond the shorter
        /// of the two lists keep their current values.
        /// </summary>
        public void Load(IFilterParams that)
        {
            this.ModeIndex = that.ModeIndex;
            this.TimeIndex = that.TimeIndex;
            this.IsHardwareEnabled = that.IsHardwareEnabled;
            for (int i = 0; i < this.inputs.Count(); i++)
            {
                if (i >= that.Inputs.Count()) break;
                this.inputs[i].TimeIndex = that.Inputs[i].TimeIndex;
            }
            for (int i = 0; i < this.hardwares.Count(); i++)
            {
                if (i >= that.Hardwares.Count()) break;
                this.hardwares[i].DivideIndex = that.Hardwares[i].DivideIndex;
            }
        }

        #endregion

        #region 通信方式

        // (内部)。
        public void Save0(ICommProjectData data)
        {
            // Positions outside the input list are padded with 0, which keeps the block length
            // fixed.
            for (int i = Input_Download_Part_0_Start; i < Input_Download_Part_0_Start + Input_Download_Part_0_Count; i++)
            {
                if (i < 0 || i >= inputs.Count())
                {
                    data.WriteUShort(0);
                    continue;
                }
                // Sends 0 for index 0 and otherwise 2 to the index. For example, index 5 becomes
                // 32, and the largest G_InputTimes index, 9, gives 512.
                data.WriteUShort((ushort)(inputs[i].TimeIndex == 0 ? 0 : Math.Pow(2, inputs[i].TimeIndex)));
            }
            data.WriteBool(ishardwareenabled);
            for (int i = Hw_Download_Part_0_Start; i < Hw_Download_Part_0_Start + Hw_Download_Part_0_Count; i++)
            {
                if (i < 0 || i >= hardwares.Count())
                {
                    data.WriteUShort(0);
                    continue;
                }
                data.WriteUShort((ushort)hardwares[i].DivideIndex);
            }
        }

        public void Load0(ICommProjectData data)
        {
            for (int i = Input_Download_Part_0_Start; i < Input_Download_Part_0_Start + Input_Download_Part_0_Count; i++)
            {
                // The word is read before the range check, so positions outside the local list
                // still consume their word, matching Save0's padding.
                ushort val = data.ReadUShort();
                if (i >= 0 && i < inputs.Count())
                {
                    // Reverses Save0 by taking log base 2 of the word and rounding to the nearest
                    // index. For example, 32 gives 5 and 48 gives 6, while 0 maps back to index 0.
                    inputs[i].TimeIndex = (val == 0 ? 0 : (int)Math.Round(Math.Log(val, 2)));
                }
            }
            this.IsHardwareEnabled = data.ReadBool();
            // Here too, a word is consumed for every slot in the window even when no local slot
            // exists, which keeps the read position in step with Save0.
            for (int i = Hw_Download_Part_0_Start; i < Hw_Download_Part_0_Start + Hw_Download_Part_0_Count; i++)
            {
                if (i >= 0 && i < hardwares.Count())
                {
                    hardwares[i].DivideIndex = data.ReadUShort();
                }
                else data.ReadUShort();
            }
        }

        #endregion

        #region 内存方式

        /// <summary>
        /// Always writes the mode to FSD50. Mode 1 then writes the shared time index to FSD51, and
        /// mode 2 writes each input's index to FSD51 at offsets 0 upward, one per input; mode 0
        /// writes nothing more.
        /// </summary>
        public void Save(IValSystem vs)
        {
            vs.Write<short>(vs["FSD50"], (short)ModeIndex);
            if (ModeIndex == 1)
            {
                vs.Write<short>(vs["FSD51"], (short)TimeIndex);
            }
            else if (ModeIndex == 2)
            {
                for (int i = 0; i < inputs.Count(); i++)
                    vs.Write<short>(vs["FSD51"], (short)inputs[i].TimeIndex, i);
            }
        }

        public void Load(IValSystem vs)
        {

        }

        #endregion

        #region 错误论理

        /// <summary>
        /// Call this after the project's device changes. It raises notifications for the
        /// device-dependent members and switches hardware filtering off when the new device cannot
        /// use it; it never switches it on. It then moves each selection to the first valid item
        /// when the current one is null or no longer valid.
        /// </summary>
        internal void IvNewDevice()
        {
            IvProp("IsHardwareValid");
            IvProp("ValidInputs");
            IvProp("ValidHardware");

            this.IsHardwareEnabled = this.IsHardwareEnabled && this.IsHardwareValid;
            // ValidInputs takes the first NewDevice.FilterCount inputs, so this needs a parent
            // with a NewDevice and a FilterCount from 0 to 64; otherwise GetRange throws. Contains
            // compares references, because FilterInput does not override Equals.
            if (this.SelectedInput == null || !this.ValidInputs.Contains(this.SelectedInput))
                this.SelectedInput = this.ValidInputs.FirstOrDefault();
            // ValidHardwares is the full list for every device, so a selection taken from that
            // list is kept and only a null or foreign selection is replaced.
            if (this.SelectedHardware == null || !this.ValidHardwares.Contains(this.SelectedHardware))
                this.SelectedHardware = this.ValidHardwares.FirstOrDefault();
        }
        
        #endregion

        #region 属性变更

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// (内部)
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
