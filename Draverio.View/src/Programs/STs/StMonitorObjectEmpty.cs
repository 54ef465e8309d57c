/*
 * A placeholder object for a visual line that holds no monitored code. Only the core and the text
 * range are kept. DataContext is always null, and ForEach and the check methods do nothing, so
 * searches and checks stop at this object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using Draverio.Common;
using Draverio.Common.Programs.STs;

namespace Draverio.View.Programs.STs {
    public class StMonitorObjectEmpty : IStObject {
        private IStCore core;                                               // IStObject.Core
        private int textindex;                                              // IStObject.TextIndex
        private int textlength;                                             // IStObject.TextLength

        public StMonitorObjectEmpty(IStCore _core) {
            this.core = _core;
        }
        
        public IStCore Core { get { return this.core; } }
        /// <summary>
        /// Set by the monitor to the start of the visual line it stands for.
        /// </summary>
        public int TextIndex { get { return this.textindex; } set { this.textindex = value; } }
        public int TextLength { get { return this.textlength; } set { this.textlength = value; } }
        /// <summary>
        /// Always null, so the ladder-value search finds nothing here; assignments are ignored.
        /// </summary>
        public object DataContext { get { return null; } set { /* Nothing */ } }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Has no children, so recursive walks end here.
        /// </summary>
        public void ForEach(Action<IStObject> action) {
            /* Nothing */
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
