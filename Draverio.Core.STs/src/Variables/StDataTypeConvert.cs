/*
 * Pairs a source and a target data type for a conversion. Both are fixed at construction and
 * exposed read-only, either as the concrete StDataType or through the interface. Nothing here
 * checks that they are non-null or that they differ.
 */
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个数据类型转换参数。
    /// </summary>
    public class StDataTypeConvert : IStDataTypeConvert
    {

        private StDataType source;
        private StDataType target;

        /// <summary>
        /// 使用源数据类型与目标数据类型对象初始化对象。
        /// </summary>
        /// <param name="_source"></param>
        /// <param name="_target"></param>
        public StDataTypeConvert(StDataType _source, StDataType _target)
        {
            // 初始化对象。
            source = _source;
            target = _target;
        }

        /// <summary>
        /// 获取源数据类型。
        /// </summary>
        public StDataType Source
        {
            get
            {
                return source;
            }
        }

        /// <summary>
        /// 获取源数据类型。
        /// </summary>
        IStDataType IStDataTypeConvert.Source
        {
            get
            {
                // The interface view returns the same stored objects as the concrete properties,
                // not copies.
                return source;
            }
        }

        /// <summary>
        /// 获取目标数据类型。
        /// </summary>
        public StDataType Target
        {
            get
            {
                return target;
            }
        }

        /// <summary>
        /// 获取目标数据类型。
        /// </summary>
        IStDataType IStDataTypeConvert.Target
        {
            get
            {
                return target;
            }
        }
    }
}
