/*
 * Event-argument types for a communication action. CommActionEventArgs reports an event kind
 * together with its action, error and time. The two detail classes each report a pair of progress
 * counts for an action, one for sending and one for receiving. Fields set by a constructor are
 * read-only. Handle, Data and TimeSpan are the only members that can be changed after
 * construction.
 */
using System;

namespace Draverio.Common.Comm
{
    public class CommActionEventArgs
    {
        public CommActionEventArgs( Enum_CommActionEvent _e, ICommAction _action,
             ICommError _error, int _time )
        {
            this.e = _e;
            this.action = _action;
            this.error = _error;
            // Handle is not a constructor argument: every instance starts at None and changes only
            // through its setter.
            this.handle = Enum_CommEventHandle.None;
            this.time = _time;
        }

        Enum_CommActionEvent e;
        public Enum_CommActionEvent E { get { return e; } }

        ICommAction action;
        public ICommAction Action { get { return action; } }

        ICommError error;
        public ICommError Error { get { return error; } }

        Enum_CommEventHandle handle;
        public Enum_CommEventHandle Handle { get { return handle; } set { handle = value; } }

        int time;
        public int Time { get { return time; } }

        /// <summary>
        /// Data starts as an empty array rather than null, so a reader can take its Length before
        /// anything has been assigned.
        /// </summary>
        byte[] data = new byte[0];
        public byte[] Data { get { return data; } set { data = value; } }

        int timespan;
        public int TimeSpan { get { return timespan; } set { timespan = value; } }
    }

    public class CommActionDetailSendEventArgs
    {
        public CommActionDetailSendEventArgs( ICommAction _action, int _writen, int _framewriten )
        {
            this.action = _action;
            this.writen = _writen;
            this.framewriten = _framewriten;
        }

        ICommAction action;
        public ICommAction Action { get { return action; } }

        int writen;
        public int Writen { get { return writen; } }

        int framewriten;
        public int FrameWriten { get { return framewriten; } }
    }

    public class CommActionDetailReceiveEventArgs
    {
        public CommActionDetailReceiveEventArgs( ICommAction _action, int _read, int _frameread )
        {
            this.action = _action;
            this.read = _read;
            this.frameread = _frameread;
        }

        ICommAction action;
        public ICommAction Action { get { return action; } }

        int read;
        public int Read { get { return read; } }

        int frameread;
        public int FrameRead { get { return frameread; } }
    }
}
