using Draverio.Common.Files;
using System;

namespace Draverio.View.Mains.Startup
{
    /// <summary>
    /// Represent the event args supports <see cref="StartupView.Click"/> event.
    /// </summary>
    public class StartupClickEventArgs : EventArgs
    {
        private Enum_StartupGroupBox e;
        /// <summary>
        /// Holds which tile was clicked. StartupView only passes New, Open or Upload here, never
        /// None.
        /// </summary>
        public StartupClickEventArgs(Enum_StartupGroupBox _e)
        {
            e = _e;
        }

        public Enum_StartupGroupBox E
        {
            get
            {
                return e;
            }
        }
    }
    /// <summary>
    /// Represent the event args supports <see cref="StartupView.Opened"/> event.
    /// </summary>
    public class StartupRecentFileClickEventArgs : EventArgs
    {
        private DatedFile file;
        /// <summary>
        /// The list view never raises this with a null file.
        /// </summary>
        public StartupRecentFileClickEventArgs(DatedFile _file)
        {
            file = _file;
        }

        public DatedFile File
        {
            get { return file; }
        }
    }
}
