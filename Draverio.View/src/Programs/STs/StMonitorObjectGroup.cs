/*
 * Holds several objects that fall on the same visual line, built by MergeStObjects. Its text range
 * runs from the start of the first item to the end of the last. Its setters are ignored, and
 * ForEach forwards to the items, so searches still reach every grouped object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Draverio.Common;
using Draverio.Common.Programs.STs;

namespace Draverio.View.Programs.STs {
    public class StMonitorObjectGroup : IStObject {
        private IStCore core;                                               // IStObject.Core
        private List<IStObject> items = new List<IStObject>();
        
        public StMonitorObjectGroup(IStCore _core) {
            this.core = _core;
        }
        
        public IStCore Core { get { return this.core; } }
        /// <summary>
        /// Returns the live list, so adding through Items changes the group.
        /// </summary>
        public IList<IStObject> Items { get { return this.items; } }
        /// <summary>
        /// The first item's start, or 0 when there are no items; assignments are ignored.
        /// </summary>
        public int TextIndex { get { return this.Items.FirstOrDefault()?.TextIndex ?? 0; } set { /* Nothing */ } }
        /// <summary>
        /// From the first item's start to the last item's end. Items at 4 with length 3 and at 10
        /// with length 2 give 10 + 2 - 4 = 8; no items gives 0.
        /// </summary>
        public int TextLength { get { return this.Items.Count() > 0 ? this.Items.LastOrDefault().TextIndex + this.Items.LastOrDefault().TextLength - this.TextIndex : 0; } set { /* Nothing */ } }
        public object DataContext { get { return null; } set { /* Nothing */ } }
        public event PropertyChangedEventHandler PropertyChanged;

        public void ForEach(Action<IStObject> action) {
            this.items.ForEach(action);
        }

        public void GrammerCheck(IList<IStError> errors, IStExtraChecker extrachecker, IList<IStObject> ancestors) {
            /* Nothing */
        }

        public void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker) {
            /* Nothing */
        }

        public void IndependentStatementCheck(IList<IStError> errors, IStObject obj) {
            /* Nothing */
        }
    }
}
