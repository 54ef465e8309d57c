/*
 * Holds the state of one dialog as plain get/set properties: an AutoResetEvent that can be waited
 * on, the message box result, an async flag and the back screen. No logic runs here, so the code
 * that sets and reads these properties decides what they mean.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using System.Threading;
using System.Windows;

namespace Draverio.Dialogs
{
    public class DialogContext : IDialogContext
    {
        /// <summary>
        /// Starts as null, and the getter returns null until a caller assigns an event.
        /// </summary>
        private AutoResetEvent waiter = null;
        public AutoResetEvent Waiter
        {
            get { return this.waiter; }
            set { this.waiter = value; }
        }
        private Enum_MessageBoxResult messageboxresult;
        public Enum_MessageBoxResult MessageBoxResult
        {
            get { return this.messageboxresult; }
            set { this.messageboxresult = value; }
        }
        private bool isasync;
        public bool IsAsync
        {
            get { return this.isasync; }
            set { this.isasync = value; }
        }
        private DialogBackScreen backscreen;
        public DialogBackScreen BackScreen
        {
            get { return this.backscreen; }
            set { this.backscreen = value; }
        }
    }
}
