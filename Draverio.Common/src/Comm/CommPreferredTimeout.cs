/*
 * Pairs a fixed target baud rate with an adjustable timeout that starts at 300. Each assignment to
 * Timeout raises PropertyChanged with the name "Timeout", so bound views refresh.
 */
using System.ComponentModel;

namespace Draverio.Common.Comm
{
    /// <summary>
    /// 在通讯模块中的目标波特率和超时码
    /// </summary>
    public class CommPreferredTimeout
    {
        private int baudrate;
        private int timeout;

        public CommPreferredTimeout(int _baudrate)
        {
            baudrate = _baudrate;
            timeout = 300;
        }

        public int Baudrate
        {
            get { return baudrate; }
        }
        public int Timeout
        {
            get { return timeout; }
            set { _SetTimeout(value); }
        }
        protected void _SetTimeout(int value)
        {
            timeout = value;
            // The event is raised on every set, even when the new value equals the old one.
            IvProp("Timeout");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
