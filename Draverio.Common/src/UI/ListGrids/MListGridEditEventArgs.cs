using System;

namespace Draverio.Common.UI.ListGrids
{
    /// <summary>
    /// The item whose cell editing starts, ends or is cancelled in an <see cref="MListGrid"/>.
    /// </summary>
    public class MListGridEditEventArgs : EventArgs
    {
        public MListGridEditEventArgs(object _item)
        {
            Item = _item;
        }

        public object Item { get; private set; }
    }
}
