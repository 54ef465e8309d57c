/*
 * Highlights program messages over the editor text. Update takes the offset range of the visible
 * rows, asks the editor's core for the errors, warnings and infos in it, stores the three lists
 * and requests a redraw. OnRender paints each list as one background geometry with that kind's
 * translucent fill and opaque outline.
 */
namespace Draverio.View.GCode.Layers
{
    using System;
    using System.Collections.Generic;
    using Draverio.Common.MotionControls.GCode;
    using ICSharpCode.AvalonEdit.Rendering;
    using System.Windows.Media;

    /// <summary>
    /// 消息层：在可见的行内标出程序的错误、警告和提示。
    /// </summary>
    public class GCodeMsgLayer : GCodeLayer
    {
        /// <summary>
        /// Fills use alpha 64 of 255 and outlines alpha 255. These statics are shared by every
        /// layer, so assigning one recolours them all.
        /// </summary>
        public static Brush Brush_Error = new SolidColorBrush(new Color() { A = 64, R = 255, G = 0, B = 0 });
        public static Pen Pen_Error = new Pen(new SolidColorBrush(new Color() { A = 255, R = 224, G = 0, B = 0 }), 1);
        public static Brush Brush_Warning = new SolidColorBrush(new Color() { A = 64, R = 255, G = 160, B = 0 });
        public static Pen Pen_Warning = new Pen(new SolidColorBrush(new Color() { A = 255, R = 224, G = 128, B = 0 }), 1);
        public static Brush Brush_Info = new SolidColorBrush(new Color() { A = 64, R = 0, G = 128, B = 255 });
        public static Pen Pen_Info = new Pen(new SolidColorBrush(new Color() { A = 255, R = 0, G = 96, B = 224 }), 1);

        private IList<IGObject> errors;
        private IList<IGObject> warnings;
        private IList<IGObject> infos;

        public GCodeMsgLayer(GCodeTextEditor editor)
            : base(editor, KnownLayer.Background, LayerInsertionPosition.Replace)
        {
            // The lists start empty, so a render before the first Update draws nothing.
            this.errors = new List<IGObject>();
            this.warnings = new List<IGObject>();
            this.infos = new List<IGObject>();
        }

        public void Update()
        {
            // If a fetch throws, the lists already replaced stay new and the rest keep their old
            // contents; for example, a failure in GetWarnings leaves new errors beside old
            // warnings and infos.
            try
            {
                // These returns leave before InvalidateVisual, so the old lists stay and no redraw
                // is asked for.
                if (this.editor == null) { return; }
                var core = this.editor.Core;
                if (core == null) { return; }

                // Only the messages of the editor's visible rows, StartRow to EndRow, are asked for.
                int offset_from = this.editor.Document.GetOffset(this.editor.StartRow, -1);
                // AvalonEdit clamps the column, so -1 gives the start of StartRow and int.MaxValue
                // the end of EndRow; with 10-character lines, rows 3 to 5 give offsets 22 to 54, a
                // length of 32.
                int offset_to = this.editor.Document.GetOffset(this.editor.EndRow, int.MaxValue);

                this.errors = core.GetErrors(offset_from, offset_to - offset_from);
                this.warnings = core.GetWarnings(offset_from, offset_to - offset_from);
                this.infos = core.GetInfos(offset_from, offset_to - offset_from);
            }
            catch (Exception)
            {
            }

            // Also reached after a caught exception.
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            if (this.editor == null) { return; }
            if (this.editor.Core == null) { return; }

            TextView view = editor.TextArea.TextView;
            try
            {
                // Errors are drawn last, so they sit on top of warnings and infos.
                this.Draw(ctx, view, this.infos, Brush_Info, Pen_Info);
                this.Draw(ctx, view, this.warnings, Brush_Warning, Pen_Warning);
                this.Draw(ctx, view, this.errors, Brush_Error, Pen_Error);
            }
            catch (Exception)
            {
            }
        }

        private void Draw(DrawingContext ctx, TextView view, IList<IGObject> messages, Brush brush, Pen pen)
        {
            if (messages == null) { return; }
            var builder = new BackgroundGeometryBuilder();
            // Places lines at pixel centres so the 1-pixel outline stays sharp.
            builder.AlignToMiddleOfPixels = true;
            foreach (var v0 in messages)
            {
                builder.AddSegment(view, new GCodeSegment(v0.TextOffset, v0.TextLength));
            }
            ctx.DrawGeometry(brush, pen, builder.CreateGeometry());
        }
    }
}
