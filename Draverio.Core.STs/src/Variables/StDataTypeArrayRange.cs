/*
 * Holds the lower and upper bound expressions of one array dimension as settable references, with
 * no check that Min lies below Max. StDataTypeArray counts the dimension in TotalElements only
 * when both bounds are constants. It compares and prints the bounds through their ToString text.
 */
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一组区间表达式对象。
    /// </summary>
    public class StDataTypeArrayRange : StObject, IStDataTypeArrayRange
    {

        private IStExpr min;
        private IStExpr max;

        /// <summary>
        /// 获取或设置区间下限表达式。
        /// </summary>
        public IStExpr Min
        {
            get
            {
                return min;
            }
            set
            {
                min = value;
            }
        }

        /// <summary>
        /// 获取或设置区间上限表达式。
        /// </summary>
        public IStExpr Max
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StDataTypeArrayRange(IStCore _core) : base(_core)
        {
        }
    }
}
