using Draverio.Common.Programs.STs;
using Draverio.Core.STs.Variables;

namespace Draverio.Core.STs.Expressions
{
    /// <summary>
    /// 数据类型生成器
    /// </summary>
    public class StTypeBuilder : IStTypeBuilder
    {
        /// <summary>
        /// 内核
        /// </summary>
        private IStCore core;

        /// <summary>
        /// 创建数据类型生成器
        /// </summary>
        /// <param name="_core"></param>
        public StTypeBuilder(IStCore _core)
        {
            this.core = _core;
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {
            // Dispose clears only the reference to the core and disposes nothing else. After this
            // call, CreateDataType passes a null core to StDataType.
            this.core = null;
        }

        /// <summary>
        /// 内核
        /// </summary>
        public IStCore Core
        {
            get { return this.core; }
        }

        /// <summary>
        /// 创建数据类型
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public IStDataType CreateDataType(string text)
        {
            // Only Text is set on the new data type. Any other parsing or checking of the text is
            // left to StDataType.
            return new StDataType(this.core) { Text=text };
        }

        /// <summary>
        /// 创建带有修饰符的数据类型
        /// </summary>
        /// <param name="e"></param>
        /// <param name="datatype"></param>
        /// <returns></returns>
        public IStType CreateType(Enum_StType e, IStDataType datatype)
        {
            // The qualifier is taken exactly as given. It is not derived from the data type,
            // unlike the one-argument StType constructor.
            return new StType(e, datatype);
        }
    }
}
