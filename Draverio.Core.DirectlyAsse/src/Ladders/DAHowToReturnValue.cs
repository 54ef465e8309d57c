/*
 * Describes where a returned value lies: a run of integer registers and a run of floating-point
 * registers, each given by a start index and a count. It has the same shape as DAHowToInputArgs
 * but defaults to two registers in each run.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// 编译器寄存器返回后返回值存放的位置。
    /// </summary>
    public class DAHowToReturnValue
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
            // With start 0 and count 2, RI(1) gives 1 and RI(2) gives -1. A negative i also gives
            // -1, and since the setters accept any value, a count of zero makes each lookup fail.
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
            // RF works the same way; for example, after setting RFStart to 4, RF(1) gives 5 and
            // RF(2) gives -1.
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
        private int ricount = 2, rfcount = 2;
        #endregion
    }
}
