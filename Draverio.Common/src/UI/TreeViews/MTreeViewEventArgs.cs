using System;

namespace Draverio.Common.UI.TreeViews
{
    /// <summary>
    /// What happened to the selection of an <see cref="MTreeView"/>, and to which node (null for
    /// UnselectedAll).
    /// </summary>
    public class MTreeViewEventArgs : EventArgs
    {
        public MTreeViewEventArgs(Enum_MTreeViewEvent _e, MTreeCore _core)
        {
            E = _e;
            Core = _core;
        }

        public Enum_MTreeViewEvent E { get; private set; }

        public MTreeCore Core { get; private set; }
    }
}
