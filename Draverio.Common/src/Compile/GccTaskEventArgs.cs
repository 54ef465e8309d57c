/*
 * Event arguments pairing an IGccTask with an Enum_GccTaskAction. Action and Task are fixed at
 * construction, while ErrorLog stays null until something assigns it.
 */
using System;

namespace Draverio.Common.Compile
{
    public class GccTaskEventArgs : EventArgs
    {
        public GccTaskEventArgs( Enum_GccTaskAction _action, IGccTask _task )
        {
            this.Action = _action;
            this.Task = _task;
        }

        public Enum_GccTaskAction Action
        {
            get;
            private set;
        }

        public IGccTask Task
        {
            get;
            private set;
        }

        public string ErrorLog
        {
            get;
            set;
        }
    }
}
