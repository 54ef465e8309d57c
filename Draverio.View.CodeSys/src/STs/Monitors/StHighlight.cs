/*
 * Holds one highlight span: a start index and length fixed at construction, plus a background
 * brush, a foreground brush and a font weight that callers can change afterwards.
 */
using Draverio.Common.Programs.CodeSys.STs;
using System;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.STs.Monitors {
    public class StHighlight {
        private int index;
        private int length;
        private Brush background;
        private Brush foreground;
        private FontWeight fontweight;
        /// <summary>
        /// Both brushes start as null. The font weight keeps the default value of FontWeight until
        /// a caller sets it.
        /// </summary>
        public StHighlight(int _index, int _length) {
            this.index = _index;
            this.length = _length;
            this.background = null;
            this.foreground = null;
        }
        public int Index {
            get {
                return this.index;
            }
        }
        public int Length {
            get {
                return this.length;
            }
        }
        public Brush Background {
            get {
                return this.background;
            }
            set {
                this.background = value;
            }
        }
        public Brush Foreground {
            get {
                return this.foreground;
            }
            set {
                this.foreground = value;
            }
        }
        public FontWeight FontWeight {
            get {
                return this.fontweight;
            }
            set {
                this.fontweight = value;
            }
        }
    }
}
