/*
 * Links one value store to the monitor line that displays it. Dispose clears both references, so
 * Parent and Store return null afterwards. Tick is a plain settable number.
 */
using System;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STs;

namespace Draverio.View.Programs.STs {
    public class StMonitorViewportElement : Draverio.Common.Mains.Monitor.IMonitorViewportElement, IDisposable, Draverio.Common.Programs.STs.IStMonitorViewportElement {
        private StMonitorLine parent;
        private IValStore store;
        private int tick;

        public StMonitorViewportElement(StMonitorLine _parent, IValStore _store) {
            this.parent = _parent;
            this.store = _store;
        }

        public void Dispose() {
            this.parent = null;
            this.store = null;
        }

        public StMonitorLine Parent { get { return this.parent; } }
        public IValStore Store { get { return this.store; } }
        public int Tick { get { return this.tick; } set { this.tick = value; } }
        /// <summary>
        /// Exposes the same parent through the common interface type.
        /// </summary>
        IStMonitorLine IStMonitorViewportElement.Parent { get { return this.Parent; } }
    }
}
