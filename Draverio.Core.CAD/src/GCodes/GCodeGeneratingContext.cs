/*
 * Holds the state shared during one G-code generation: the strategy, the running cut length that
 * GCodeDescriptor adds to, and the step used to sample curves.
 */
using Draverio.Common.CAD.GCodes;
using System;

namespace Draverio.Core.CAD.GCodes
{
    /// <summary>
    /// 指定G代码生成上下文
    /// </summary>
    public class GCodeGeneratingContext : IGCodeGeneratingContext
    {
        private GCodeStrategy strategy = GCodeStrategy.Native;
        private double lengthcount = 0;
        private double accuracy = 0.5;

        /// <summary>
        /// 获取或设置当前生成G代码策略
        /// </summary>
        public GCodeStrategy Strategy { get { return strategy; } set { strategy = value; } }
        /// <summary>
        /// 获取或设置当前路径总长度
        /// </summary>
        public double LengthCount { get { return lengthcount; } set { lengthcount = value; } }
        /// <summary>
        /// 获取或设置当前生成G代码精度（细分步长）
        /// </summary>
        public double Accuracy { get { return accuracy; } set { accuracy = value;} }

        /// <summary>
        /// 领域获取G-Code代码附加
        /// </summary>
        /// <returns>G-Code代码附加</returns>
        public string GetGCodeAppend()
        {
            // Only MachineNativeWithRecord appends words; the laser variant does not. A running
            // length of 12.5 gives " A[12.5*#5700] B[12.5*#5701]", and the leading space separates
            // it from the preceding word.
            if (strategy == GCodeStrategy.MachineNativeWithRecord)
                return FormattableString.Invariant($" A[{(decimal)lengthcount}*#5700] B[{(decimal)lengthcount}*#5701]");
            else
                return string.Empty;
        }
    }
}
