/*
 * Draws one line of monitored values, as "name = value;" for each distinct ladder value found in
 * the ST object assigned to Core. Setting Core clears the previous values and viewport elements,
 * then searches the object tree again and rebuilds the text. Update rebuilds only the text, from
 * the stores' current values, and requests a new layout. The font comes from App.FS and is scaled
 * by the owning editor's Scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Draverio.Common;
using Draverio.Common.Programs.STs;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UI.Fonts;
using System.Windows.Threading;

namespace Draverio.View.Programs.STs {
    public class StMonitorLine : UserControl, IStMonitorLine {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IStObject), typeof(StMonitorLine), new PropertyMetadata(null, OnPropertyChanged_Core));

        private StMonitor parent;
        private FormattedText fmttext;
        /// <summary>
        /// A sorted set, so each ladder value appears once and the text follows the set's ordering.
        /// </summary>
        private SortedSet<Common.Programs.Ladders.ILadVal> ladvals = new SortedSet<Common.Programs.Ladders.ILadVal>();
        private List<StMonitorViewportElement> mvelist = new List<StMonitorViewportElement>();

        public StMonitorLine(StMonitor _parent) {
            this.parent = _parent;
        }

        public IStObject Core { get { return (IStObject)this.GetValue(CoreProperty); } set { this.SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is StMonitorLine) { ((StMonitorLine)d).OnCoreChanged(e); } }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // Called before Clear, while the list still holds the previous elements.
            this.mvelist.Dispose();
            this.ladvals.Clear();
            this.mvelist.Clear();
            if (this.Core != null) {
                this.LadVals_Search(this.Core);
            }
            this.Update();
        }

        Dispatcher IStMonitorLine.Dispatcher { get { return this.Dispatcher; } }

        public void Update() {
            this.LadVals_BuildText();
            this.InvalidateMeasure();
            this.InvalidateArrange();
            this.InvalidateVisual();
        }
        
        public IEnumerable<StMonitorViewportElement> GetMonitorViewportElements() {
            return this.mvelist;
        }

        /// <summary>
        /// Adds the object's own ladder value with one viewport element for its Store, then
        /// searches indexed sub-expressions and then every child given by ForEach. A child reached
        /// both ways is kept only once, because of the Contains check.
        /// </summary>
        protected void LadVals_Search(IStObject stobject) {
            if (stobject.DataContext is Common.Programs.Ladders.ILadVal) {
                Common.Programs.Ladders.ILadVal ladval = (Common.Programs.Ladders.ILadVal)stobject.DataContext;
                if (!this.ladvals.Contains(ladval)) {
                    this.ladvals.Add(ladval);
                    this.mvelist.Add(new StMonitorViewportElement(this, ladval.Store));
                }
            }
            if (stobject is IStExpr) {
                IStExpr stexpr = (IStExpr)stobject;
                for (int i = 0; i < stexpr.Count; i++) {
                    IStExpr substexpr = stexpr[i];
                    this.LadVals_Search(substexpr);
                }
            }
            stobject.ForEach(this.LadVals_Search);
        }

        protected void LadVals_BuildText() {
            StringBuilder stb = new StringBuilder();
            StEditor steditor;
            FontUnit fu;

            // Values without a store are left out of the text.
            foreach (Common.Programs.Ladders.ILadVal ladval in this.ladvals) {
                if (ladval.Store != null) {
                    stb.Append(ladval.Store.ShowName);
                    stb.Append(" = ");
                    stb.Append(ladval.Store.ShowValue);
                    stb.Append(";");
                }
            }
            fu = App.FS[Enum_FontUsage.FuncBlock, Enum_FontStatus.Default];
            steditor = this.parent?.steditor;
            // The clone is scaled, so the font returned by App.FS keeps its size.
            fu = fu.Clone();
            if (steditor != null) { fu.FontSize *= steditor.Scale; }
            this.fmttext = fu.CreateFormattedText(stb.ToString(), 10000, 1);
        }

        protected override Size MeasureOverride(Size sz) {
            if (this.fmttext == null) {
                return base.MeasureOverride(sz);
            } else {
                // The desired size is the text size, clamped to the available space.
                return new Size(Math.Min(sz.Width, this.fmttext.Width), Math.Min(sz.Height, this.fmttext.Height));
            }
        }

        protected override Size ArrangeOverride(Size sz) {
            return base.ArrangeOverride(sz);
        }

        protected override void OnRender(DrawingContext ctx) {
            base.OnRender(ctx);
            if (this.fmttext != null) {
                ctx.DrawText(this.fmttext, new Point(0, 0));
            }
        }
    }
}
