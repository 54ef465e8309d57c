/*
 * Describes a run of integer registers and a run of floating-point registers used for passing
 * arguments, each given by a start index and a count. RI and RF map a zero-based argument position
 * to a register index and return -1 outside the run.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// 编译器传递参数所用寄存器的规则。
    /// </summary>
    public class DAHowToInputArgs
    {
        #region - 公开属性 -
        /// <summary>
        /// 获取或设置一个整数起始寄存器的索引。
        /// </summary>
        public int RIStart
        {
            get { return ristart; }
            set { ristart = value; }
        }

        /// <summary>
        /// 获取或设置整数寄存器的个数。
        /// </summary>
        public int RICount
        {
            get { return ricount; }
            set { ricount = value; }
        }

        /// <summary>
        /// 获取或设置一个浮点起始寄存器的索引。
        /// </summary>
        public int RFStart
        {
            get { return rfstart; }
            set { rfstart = value; }
        }

        /// <summary>
        /// 获取或设置浮点寄存器的个数。
        /// </summary>
        public int RFCount
        {
            get { return rfcount; }
            set { rfcount = value; }
        }
        /// <summary>
        /// 取得第i个整数寄存器的位置。
        /// </summary>
        /// <param name="i">指定第i个整数寄存器。</param>
        /// <returns>返回第i个整数寄存器的位置。</returns>
        public int RI(int i)
        {
            // With the defaults (start 0, four integer registers), RI(2) gives 2 and RI(4) gives
            // -1; after setting RIStart to 1, RI(3) gives 4. The setters don't check values, so a
            // count of zero or less makes every position give -1.
            if (i < 0)
                return -1;
            if (i >= RICount)
                return -1;
            return RIStart + i;
        }
        /// <summary>
        /// 取得第i个浮点寄存器的位置。
        /// </summary>
        /// <param name="i">指定第i个浮点寄存器。</param>
        /// <returns>返回第i个浮点寄存器的位置。</returns>
        public int RF(int i)
        {
            // Defaults are start 0 and eight registers, so RF(7) gives 7 and RF(8) gives -1.
            if (i < 0)
                return -1;
            if (i >= RFCount)
                return -1;
            return RFStart + i;
        }
        #endregion

        #region - 成员变量 -
        /// <summary>
        /// 表示一个起始寄存器的索引。
        /// </summary>
        private int ristart, rfstart;

        /// <summary>
        /// 表示一个寄存器的个数。
        /// </summary>
        private int ricount = 4, rfcount = 8;
        #endregion
    }
}
