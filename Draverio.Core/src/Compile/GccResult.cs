using Draverio.Common.Compile;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// gcc编译结果
    /// </summary>
    public class GccResult : IGccResult
    {
        /// <summary>
        /// 结果类型
        /// </summary>
        protected Enum_GccResult e;
        /// <summary>
        /// 结果文本
        /// </summary>
        protected string message;
        /// <summary>
        /// 消息所在行
        /// </summary>
        protected int line;
        /// <summary>
        /// 消息定位位置
        /// </summary>
        protected int column;
        /// <summary>
        /// 备注所在行
        /// </summary>
        protected int noteline;
        /// <summary>
        /// 备注定位位置
        /// </summary>
        protected int notecolumn;
        /// <summary>
        /// 相关函数
        /// </summary>
        protected string function;
        /// <summary>
        /// 相关文件
        /// </summary>
        protected string reference;

        /// <summary>
        /// 初始化抛出信息
        /// </summary>
        public GccResult()
        {
            // A result whose type is never assigned reports Error, so an unfilled result
            // reads as a failure rather than a success.
            e = Enum_GccResult.Error;
        }

        /// <summary>
        /// 结果类型
        /// </summary>
        public Enum_GccResult E
        {
            get { return e; }
            set { e = value; }
        }
        /// <summary>
        /// 结果文本
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        /// <summary>
        /// 消息所在行
        /// </summary>
        public int Line
        {
            get { return line; }
            set { line = value; }
        }
        /// <summary>
        /// 消息定位位置
        /// </summary>
        public int Column
        {
            get { return column; }
            set { column = value; }
        }
        /// <summary>
        /// 备注所在行
        /// </summary>
        public int NoteLine
        {
            get { return noteline; }
            set { noteline = value; }
        }
        /// <summary>
        /// 备注定位位置
        /// </summary>
        public int NoteColumn
        {
            get { return notecolumn; }
            set { notecolumn = value; }
        }
        /// <summary>
        /// 相关函数
        /// </summary>
        public string Function
        {
            get { return function; }
            set { function = value; }
        }
        /// <summary>
        /// 相关文件
        /// </summary>
        public string Reference
        {
            get { return reference; }
            set { reference = value; }
        }
    }

    /// <summary>
    /// 内存溢出
    /// </summary>
    public class GccOverflow : GccResult, IGccOverflow
    {
        /// <summary>
        /// 相关区域
        /// </summary>
        private string region;
        /// <summary>
        /// 溢出数量
        /// </summary>
        private int overflowsize;

        /// <summary>
        /// The base constructor runs first and sets GccBadError. This constructor overwrites it, so
        /// every overflow reports GccMemoryOverflow unless E is changed later.
        /// </summary>
        public GccOverflow()
        {
            e = Enum_GccResult.MemoryOverflow;

        }

        /// <summary>
        /// 相关区域
        /// </summary>
        public string Region
        {
            get
            {
                return region;
            }

            set
            {
                region = value;
            }
        }

        /// <summary>
        /// 溢出数量
        /// </summary>
        public int OverflowSize
        {
            // The size is stored as given, with no range check. A zero or negative value is kept
            // as it is, and the region may be null.
            get
            {
                return overflowsize;
            }

            set
            {
                overflowsize = value;
            }
        }
    }
}
