/*
 * Carries the outcome of one communication event. It holds the event kind, an error object, an
 * optional data buffer and a byte count, all set once in a constructor and exposed read-only. It
 * does not derive from EventArgs.
 */
namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通信事件参数
    /// </summary>
    public class CommEventArgs
    {
        private Enum_CommEvent e;

        private ICommError error;

        private byte[] data;

        private int nwork;

        /// <summary>构造函数</summary>
        public CommEventArgs(Enum_CommEvent _e, ICommError _error)
        {
            e = _e;
            error = _error;
            // The short constructor leaves no buffer and a zero count. This suits events that
            // carry only a status or error.
            data = null;
            nwork = 0;
        }

        /// <summary>构造函数</summary>
        public CommEventArgs(Enum_CommEvent _e, ICommError _error, byte[] _data, int _nwork)
        {
            e = _e;
            error = _error;
            data = _data;
            nwork = _nwork;
        }

        /// <summary>动作</summary>
        public Enum_CommEvent E
        {
            get { return e; }
        }
        /// <summary>错误</summary>
        public ICommError Error
        {
            get { return error; }
        }
        /// <summary>数据</summary>
        public byte[] Data
        {
            get { return data; }
        }
        /// <summary>传输长度</summary>
        public int NWork
        {
            // NWork, NRead and NWrite all return the same field, so the count means received or
            // sent bytes depending on the event kind E.
            get { return nwork; }
        }

        /// <summary>接收的字节数</summary>
        public int NRead
        {
            get { return nwork; }
        }
        /// <summary>发送的字节数</summary>
        public int NWrite
        {
            get { return nwork; }
        }
    }
}
