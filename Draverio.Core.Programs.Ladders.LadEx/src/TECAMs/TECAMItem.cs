/*
 * Describes one parameter of a TECAM container, held as a single int that the UI edits and
 * observes through change notifications. The constructor derives the register kind (D or M) and
 * the offset from the enum name, then picks the edit style, choices, default and reserved span for
 * that value. Address adds the offset to the parent's data or status base address. Writes through
 * Data are clamped by Mininum and Maxinum, which for D50 depend on D48's current value. Changing
 * D48 calls the parent's ResetSelections, and ResetD50, ResetD72 and ResetLanguage rebuild choices
 * from device abilities and resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    /// <summary>凸轮参数属性</summary>
    public class TECAMItem : INotifyPropertyChanged
    {
        private TECAM parent;
        private Enum_TECAMItem e;
        private Enum_TECAMEditStyle editstyle;
        /// <summary>
        /// isd chooses between DataParamsAddr and StatusBitAddr as the base, and offset is added to
        /// that base in Address and used by CompareAddress.
        /// </summary>
        private bool isd;
        private int offset;
        private bool isreserved;
        private int reservedcount;
        private int data;
        private IList<string> textlist;
        /// <summary>构造</summary>
        public TECAMItem(TECAM _parent, Enum_TECAMItem _e)
        {
            parent = _parent;
            e = _e;
            editstyle = Enum_TECAMEditStyle.ReadOnly;
            // An empty list makes Text return an empty string until a case below supplies choices.
            textlist = new string[0];
            data = 0;
            isreserved = false;
            reservedcount = 0;

            // 通过枚举名称算出参数索引
            string elabel = _e.ToString();
            // The first run of digits in the name is the offset. "D100_CAMFlyCarLimit" gives start
            // 1 and end 4, so offset 100, and "D32_D46_Reserved" gives 32, with later digits
            // ignored.
            int inumbegin = 0;
            int inumend = 0;
            while (inumbegin < elabel.Length && !char.IsDigit(elabel[inumbegin]))
                inumbegin++;
            inumend = inumbegin;
            while (inumend < elabel.Length && char.IsDigit(elabel[inumend]))
                inumend++;

            parent = _parent;
            e = _e;
            editstyle = Enum_TECAMEditStyle.ReadOnly;
            // A leading 'D' marks a data register; every other name, including CAMStartNumber_RW,
            // counts as a status bit. If TryParse fails, offset is 0.
            isd = elabel[0] == 'D';
            offset = 0;
            int.TryParse(elabel.SafeSub(inumbegin, inumend - inumbegin), out offset);

            // 分别处理参数
            if (e == Enum_TECAMItem.CAMStartNumber_RW)
            {
                editstyle = Enum_TECAMEditStyle.Selection;
                textlist = new string[] { "0", "1", "2", "3", "4", "5" };
            }
            if (e == Enum_TECAMItem.D48_XType)
            {
                editstyle = Enum_TECAMEditStyle.Selection;
                // Default 3 selects the fourth entry, "Vy", of the list ResetLanguage builds
                // (invalid, Y, Cv, Vy).
                data = 3;
                ResetLanguage();
            }
            // D50's style depends on the parent's D48 setting at this moment, and ResetD50 can
            // rebuild it later when that setting changes.
            if (e == Enum_TECAMItem.D50_XPosIndex)
                ResetD50();
            // Without a device ability, D72 keeps the ReadOnly style.
            if (e == Enum_TECAMItem.D72_FixSignal)
                ResetD72();
            if (e == Enum_TECAMItem.D74_CAMStartSignal)
            {
                editstyle = Enum_TECAMEditStyle.Selection;
                ResetLanguage();
            }
            if (e == Enum_TECAMItem.D76_CAMStartSignalAddress)
                editstyle = Enum_TECAMEditStyle.Int;
            if (e == Enum_TECAMItem.D78_FixSignalInvokeNumber)
            {
                editstyle = Enum_TECAMEditStyle.Int;
                data = 1;
            }
            if (e == Enum_TECAMItem.D98_CAMExecutedPeriodNumber)
                editstyle = Enum_TECAMEditStyle.Int;
            if (e == Enum_TECAMItem.D100_CAMFlyCarLimit)
            {
                editstyle = Enum_TECAMEditStyle.Int;
                // 1950 equals the fixed maximum that Maxinum gives D100.
                data = 1950;
            }
            if (e == Enum_TECAMItem.D102_XAdjustPhasePosition)
                editstyle = Enum_TECAMEditStyle.Int;
            if (e == Enum_TECAMItem.D104_XAdjustPhaseVelocity)
            {
                editstyle = Enum_TECAMEditStyle.Int;
                data = 10;
            }
            if (e == Enum_TECAMItem.D106_ZeroSignalFix)
                editstyle = Enum_TECAMEditStyle.Float;
            if (e == Enum_TECAMItem.D108_SampleScaleFactor)
                editstyle = Enum_TECAMEditStyle.Float;
            if (e == Enum_TECAMItem.M4_PhaseAdjust)
                editstyle = Enum_TECAMEditStyle.NotInitialize;
            if (e == Enum_TECAMItem.M5_StopMode)
            {
                editstyle = Enum_TECAMEditStyle.Selection;
                ResetLanguage();
            }
            if (e == Enum_TECAMItem.M6_DataHolding)
            {
                editstyle = Enum_TECAMEditStyle.Selection;
                ResetLanguage();
            }
            if (e == Enum_TECAMItem.M7_NextPeriod)
                editstyle = Enum_TECAMEditStyle.NotInitialize;
            if (e == Enum_TECAMItem.M8_CorrectInitSignal)
                editstyle = Enum_TECAMEditStyle.NotInitialize;
            if (e == Enum_TECAMItem.M9_ClearError)
                editstyle = Enum_TECAMEditStyle.NotInitialize;
            if (e == Enum_TECAMItem.M12_SearchListXAxisLocated)
                editstyle = Enum_TECAMEditStyle.NotInitialize;
            if (e == Enum_TECAMItem.D110_VelocityFixFactor)
                editstyle = Enum_TECAMEditStyle.Float;
            if (e == Enum_TECAMItem.D30_VelocityFixVolume)
                editstyle = Enum_TECAMEditStyle.ReadOnly;
            if (e == Enum_TECAMItem.D80_SearchXInput)
                editstyle = Enum_TECAMEditStyle.NotInitialize;
            if (e == Enum_TECAMItem.D82_SearchYOutput)
                editstyle = Enum_TECAMEditStyle.ReadOnly;
            if (e == Enum_TECAMItem.D84_RectifySignalLoc)
                editstyle = Enum_TECAMEditStyle.NotInitialize;
            if (e == Enum_TECAMItem.M11_ProhibitReverse)
            {
                editstyle = Enum_TECAMEditStyle.Selection;
                ResetLanguage();
            }
            // The count spans both ends of the name inclusively, so D32 to D46 is 46 − 32 + 1 = 15
            // registers.
            if (e == Enum_TECAMItem.D32_D46_Reserved) { isreserved = true; reservedcount = 15; }
            if (e == Enum_TECAMItem.D52_D70_Reserved) { isreserved = true; reservedcount = 19; }
            if (e == Enum_TECAMItem.D86_D96_Reserved) { isreserved = true; reservedcount = 11; }
            if (e == Enum_TECAMItem.D112_D126_Reserved) { isreserved = true; reservedcount = 15; }
            if (e == Enum_TECAMItem.M13_M31_Reserved) { isreserved = true; reservedcount = 19; }
        }

        /// <summary>当前使用的凸轮容器</summary>
        public TECAM Parent { get { return parent; } }
        /// <summary>本参数</summary>
        public Enum_TECAMItem E { get { return e; } }
        /// <summary>编辑样式</summary>
        public Enum_TECAMEditStyle EditStyle { get { return editstyle; } }
        /// <summary>本参数是数据寄存器</summary>
        public bool IsD { get { return isd; } }
        /// <summary>本参数的偏移</summary>
        public int Offset { get { return offset; } }
        /// <summary>本参数是保留参数</summary>
        public bool IsReserved { get { return isreserved; } }
        /// <summary>当本参数是保留参数时，表示本参数往后占据的数据量</summary>
        public int ReservedCount { get { return reservedcount; } }
        /// <summary>当本参数可编辑时，该属性用于获取并改变参数值</summary>
        public int Data
        {
            get { return data; }
            // Values are clamped to Mininum and Maxinum first. For example, 3000 written to D100
            // stores 1950, and 0 written to D78 stores 1.
            set { _SetData(value); }
        }
        /// <summary>当本参数可编辑时，该属性用于获取并改变参数值</summary>
        public unsafe float Float
        {
            // Reads the same 32 bits as Data, reinterpreted as a float, so Data and Float are two
            // views of one field.
            get { fixed (int* p = &data) return *(float*)p; }
            set { _SetFloat(value); }
        }
        /// <summary>获取可选文字列表</summary>
        public IList<string> TextList { get { return textlist; } }
        /// <summary>获取名称</summary>
        public string Name
        {
            get
            {
                // Every reserved block shares one caption; other items look up a resource named
                // "TECAM_" plus the enum name.
                if (isreserved)
                    return Draverio.Common.Properties.Resources.MC_Reserved;
                else
                    return Draverio.Common.Properties.Resources.ResourceManager.GetString("TECAM_" + e.ToString());
            }
        }
        /// <summary>获取地址</summary>
        public string Address
        {
            // Status-bit items use StatusBitAddr the same way: with base 0, M13_M31_Reserved reads
            // M13~M31 and M4_PhaseAdjust reads M4.
            get
            {
                // Reserved items show an inclusive range. With DataParamsAddr 100,
                // D32_D46_Reserved gives D132~D146. Without a parent the base is 0.
                if (isd && isreserved)
                    return string.Format("D{0}~D{1}", (parent?.DataParamsAddr ?? 0) + offset, (parent?.DataParamsAddr ?? 0) + offset + reservedcount - 1);
                else if (isreserved)
                    return string.Format("M{0}~M{1}", (parent?.StatusBitAddr ?? 0) + offset, (parent?.StatusBitAddr ?? 0) + offset + reservedcount - 1);
                else if (isd)
                    return string.Format("D{0}", (parent?.DataParamsAddr ?? 0) + offset);
                else
                    return string.Format("M{0}", (parent?.StatusBitAddr ?? 0) + offset);
            }
        }
        /// <summary>当本参数是Text时，该属性用于获取其值</summary>
        public string Text
        {
            get
            {
                // Out-of-range indexes, as with non-selection items whose list is empty, give an
                // empty string instead of throwing.
                if (data < 0 || data >= TextList.Count)
                    return string.Empty;
                else
                    return TextList[data];
            }
        }
        /// <summary>获取最小值</summary>
        public int Mininum
        {
            get
            {
                switch (e)
                {
                    case Enum_TECAMItem.D50_XPosIndex:
                        return 0;
                    case Enum_TECAMItem.D78_FixSignalInvokeNumber:
                        return 1;
                    case Enum_TECAMItem.D100_CAMFlyCarLimit:
                        return 0;
                    default:
                        // Selection items start at index 0; the others have no lower bound.
                        return editstyle == Enum_TECAMEditStyle.Selection ? 0 : int.MinValue;
                }
            }
        }
        /// <summary>获取最大值</summary>
        public int Maxinum
        {
            get
            {
                switch (e)
                {
                    case Enum_TECAMItem.D50_XPosIndex:
                        // D50's upper bound follows the current D48 choice: 1 (Y) gives 7 on HPM
                        // devices and 3 otherwise, 2 (Cv) gives 21 and 3 (Vy) gives 8000.
                        var des = parent[Enum_TECAMItem.D48_XType];
                        if (Common.App.MC.Pro.Device.IsHPM)
                        {
                            switch (des?.Data)
                            {
                                case 1:
                                    return 7;
                                case 2:
                                    return 21;
                                case 3:
                                    return 8000;
                            }
                        }
                        else
                        {
                            switch (des?.Data)
                            {
                                case 1:
                                    return 3;
                                case 2:
                                    return 21;
                                case 3:
                                    return 8000;
                            }
                        }
                        // Any other D48 value, or no D48 item, falls through to the general rule
                        // below.
                        break;
                    case Enum_TECAMItem.D100_CAMFlyCarLimit:
                        return 1950;
                }
                // Selection items are capped at the last list index, so the six-entry start-number
                // list gives 5.
                return this.editstyle == Enum_TECAMEditStyle.Selection ? this.textlist.Count() - 1 : int.MaxValue;
            }
        }
        // 设置数据域
        protected void _SetData(int value)
        {
            value = Math.Max(value, Mininum);
            value = Math.Min(value, Maxinum);
            data = value;
            // All three views of the field are announced, since one write changes them together.
            IvProp("Data");
            IvProp("Float");
            IvProp("Text");
            // Changing D48 asks the parent to rebuild the choices that depend on it.
            if (e == Enum_TECAMItem.D48_XType)
                parent.ResetSelections();
        }
        protected unsafe void _SetFloat(float value)
        {
            // Writes the raw bits without clamping, unlike _SetData, and does not trigger the D48
            // reset.
            fixed (int* p = &data) *(float*)p = value;
            IvProp("Data");
            IvProp("Float");
            IvProp("Text");
        }
        /// <summary>仅当本参数是D50参数时，可以使用该方法重置其值</summary>
        public void ResetD50()
        {
            if (e != Enum_TECAMItem.D50_XPosIndex)
                return;
            // When D48 selects Cv, D50 becomes a list CV<first> to CV<last> inclusive; for
            // example, XPosIndex_CV0 0 and XPosIndex_CV1 3 give CV0 to CV3, four entries. A new
            // List is created because the existing textlist may be an array, which cannot grow.
            if (parent?.IsD48_Cv ?? false)
            {
                var tecamab = Common.App.MC?.Pro?.Device?.TECAMAbility;
                // With no device ability, the method returns before changing the style or raising
                // notifications.
                if (tecamab == null)
                    return;
                editstyle = Enum_TECAMEditStyle.Selection;
                textlist = new List<string>();
                for (int i = tecamab.XPosIndex_CV0; i <= tecamab.XPosIndex_CV1; i++)
                    textlist.Add("CV" + i);
            }
            else
            {
                // Int style keeps the previous textlist; only the edit style changes.
                editstyle = Enum_TECAMEditStyle.Int;
            }
            IvProp("EditStyle");
            IvProp("TextList");
        }
        /// <summary>仅当本参数是D72参数时，可以使用该方法重置其值</summary>
        public void ResetD72()
        {
            if (e != Enum_TECAMItem.D72_FixSignal)
                return;
            var tecamab = Common.App.MC?.Pro?.Device?.TECAMAbility;
            if (tecamab == null)
                return;
            editstyle = Enum_TECAMEditStyle.Selection;
            // ToList gives the item its own list, separate from the ability's sequence.
            textlist = tecamab.FixSignalList.ToList();
            IvProp("EditStyle");
            IvProp("TextList");
        }
        /// <summary>修改文件仅的语言，该方法用于修改 停止模式/数据保持/禁止反转 等专有支持的文字</summary>
        public void ResetLanguage()
        {
            // Each supported item rebuilds its choices from the resources current at call time, so
            // calling this again refreshes the texts. Other items are left unchanged.
            if (e == Enum_TECAMItem.M5_StopMode)
            {
                textlist = new string[] { Draverio.Common.Properties.Resources.TECAM_ImmeStop, Draverio.Common.Properties.Resources.TECAM_PeriodStop };
                IvProp("TextList");
            }
            if (e == Enum_TECAMItem.M6_DataHolding)
            {
                textlist = new string[] { Draverio.Common.Properties.Resources.TECAM_NotHolding, Draverio.Common.Properties.Resources.TECAM_Holding };
                IvProp("TextList");
            }
            if (e == Enum_TECAMItem.M11_ProhibitReverse)
            {
                textlist = new string[] { Draverio.Common.Properties.Resources.TECAM_NotProhibit, Draverio.Common.Properties.Resources.TECAM_Prohibit };
                IvProp("TextList");
            }
            if (e == Enum_TECAMItem.D48_XType)
                textlist = new string[] {
                    Draverio.Common.Properties.Resources.TECAM_Invalid,
                    "Y", "Cv", "Vy"
                };
            if (e == Enum_TECAMItem.D74_CAMStartSignal)
            {
                editstyle = Enum_TECAMEditStyle.Selection;
                textlist = new string[] {
                    Draverio.Common.Properties.Resources.TECAM_None,
                    "M", "X"
                };
            }
        }
        /// <summary>属性变化事件</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Internal so that other classes in the assembly can raise change notifications for an
        /// item.
        /// </summary>
        internal void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        /// <summary>比较枚举的排序值</summary>
        public static int CompareEnum(TECAMItem i0, TECAMItem i1)
        { return i0.E.CompareTo(i1.E); }

        /// <summary>比较地址<br />
        /// 同类型的地址【比较偏移】<br />
        /// 不同类型的地址【数据寄存器高于状态位】
        /// </summary>
        public static int CompareAddress(TECAMItem i0, TECAMItem i1)
        {
            // Example order: D32 before D48 before M4 before M13.
            if (i0.IsD && !i1.IsD)
                return -1;
            else if (!i0.IsD && i1.IsD)
                return 1;
            return i0.Offset.CompareTo(i1.Offset);
        }
    }
}
