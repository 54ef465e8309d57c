/*
 * Highlights the G-code syntax object under the caret and the objects related to it within the
 * rows the editor is showing. Update asks the editor's core for the object at the caret offset,
 * the IGO object at that offset, and the related objects of each, and stores them in fields.
 * OnRender reads only those fields and paints four groups of segments. It keeps showing what the
 * last Update found, so Update must be called for the highlights to follow the caret.
 */
namespace Draverio.View.GCode.Layers
{
    using System;
    using System.Collections.Generic;
    using Draverio.Common.MotionControls.GCode;
    using Draverio.GCode;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Rendering;
    using System.Windows.Media;
    using System.Windows.Media.TextFormatting;

    /// <summary>
    /// 代码编辑器的鼠标建议/提示层。
    /// </summary>
    public class GCodeHintLayer : GCodeLayer
    {
        /// <summary>
        /// The fills use alpha 192, so the text stays readable through them; only the caret's own
        /// object also gets the Pen_Selected outline.
        /// </summary>
        public static Brush Brush_Selected = new SolidColorBrush(new Color() { A = 192, R = 219, G = 224, B = 204 });
        public static Brush Brush_Selected_Go = new SolidColorBrush(new Color() { A = 192, R = 219, G = 224, B = 204 });
        public static Brush Brush_Related = new SolidColorBrush(new Color() { A = 192, R = 180, G = 185, B = 218 });
        public static Brush Brush_Related_Go = new SolidColorBrush(new Color() { A = 192, R = 180, G = 185, B = 218 });
        public static Pen Pen_Selected = new Pen(new SolidColorBrush(new Color() { A = 255, R = 116, G = 117, B = 124 }), 1);

        private IGObject selected;
        private IGO selected_go;
        private IList<IGObject> relateds;
        private IList<IGObject> relateds_go;

        public GCodeHintLayer(GCodeTextEditor editor)
            : base(editor, (KnownLayer)4, LayerInsertionPosition.Replace)
        {
            this.selected = null;
            this.selected_go = null;
            // Both lists start empty, but they are later replaced by whatever GetRelateds returns,
            // which is why OnRender still checks them for null.
            this.relateds = new List<IGObject>();
            this.relateds_go = new List<IGObject>();
        }

        public void Update()
        {
            try
            {
                // These returns leave the method before InvalidateVisual, so a hidden or detached
                // layer keeps its old fields and is not redrawn.
                if (!this.IsVisible) { return; }
                if (this.editor == null) { return; }
                var core = this.editor.Core;
                if (core == null) { return; }

                // The search for related objects is limited to the text from the start of StartRow
                // to the end of EndRow, passed as a start and a length; for example, offsets 100
                // to 340 give a length of 240.
                int offset_from = this.editor.Document.GetOffset(this.editor.StartRow, -1);
                int offset_to = this.editor.Document.GetOffset(this.editor.EndRow, int.MaxValue);

                int offset = this.editor.CaretOffset;
                this.selected = core.GetObject(offset);
                this.selected_go = core.GetObject<IGO>(offset);
                this.relateds = core.GetRelateds(this.selected, offset_from, offset_to - offset_from);
                this.relateds_go = core.GetRelateds(this.selected_go, offset_from, offset_to - offset_from);
            }
            catch (Exception)
            {
            }

            // This line is also reached after an exception above; in that case the fields set
            // before the failure hold new values and the rest keep their old ones.
            this.InvalidateVisual();
        }
        
        protected override void OnRender(DrawingContext ctx)
        {
            //1. 先调用基类方法
            base.OnRender(ctx);

            //2. 再进行对基类方法的补充工作
            if (this.editor == null) { return; }
            if (this.editor.Core == null) { return; }

            TextView view = editor.TextArea.TextView;

            //3. 生成待绘制的几何对象
            try
            {
                var builder_selected = new BackgroundGeometryBuilder();
                var builder_selected_go = new BackgroundGeometryBuilder();
                var builder_related = new BackgroundGeometryBuilder();
                var builder_related_go = new BackgroundGeometryBuilder();
                builder_selected.AlignToMiddleOfPixels = true;
                builder_selected_go.AlignToMiddleOfPixels = true;
                builder_related.AlignToMiddleOfPixels = true;
                builder_related_go.AlignToMiddleOfPixels = true;

                // Each field is read once into a local, so the checks and the drawing below use
                // the same reference.
                IGObject selected = this.selected;
                IGO selectedGO = this.selected_go;
                IList<IGObject> relateds = this.relateds;
                IList<IGObject> relatedGOs = this.relateds_go;

                // The caret object gets its own outlined band only when it differs from the IGO,
                // spans at most one line, and is not an IGBlock, IGActionGroup, IGAssign or
                // IGExpr; otherwise only the IGO band marks the caret position.
                if (selected != null && selected != selectedGO && 
                    (selected.LineHeight <= 1 &&
                    !(selected is IGBlock) && !(selected is IGActionGroup) && !(selected is IGAssign) && !(selected is IGExpr)))
                {
                    builder_selected.AddSegment(view, new GCodeSegment(selected.TextOffset, selected.TextLength));
                }
                if (selectedGO != null)
                {
                    builder_selected_go.AddSegment(view, new GCodeSegment(selectedGO.TextOffset, selectedGO.TextLength));
                }
                if (relateds != null)
                {
                    foreach (var v0 in relateds)
                    {
                        builder_related.AddSegment(view, new GCodeSegment(v0.TextOffset, v0.TextLength));
                    }
                }
                if (relatedGOs != null)
                {
                    foreach (var v0 in relatedGOs)
                    {
                        builder_related_go.AddSegment(view, new GCodeSegment(v0.TextOffset, v0.TextLength));
                    }
                }

                // Later calls paint over earlier ones, so where segments overlap, the related
                // groups cover the selected ones.
                ctx.DrawGeometry(Brush_Selected, Pen_Selected, builder_selected.CreateGeometry());
                ctx.DrawGeometry(Brush_Selected_Go, null, builder_selected_go.CreateGeometry());
                ctx.DrawGeometry(Brush_Related, null, builder_related.CreateGeometry());
                ctx.DrawGeometry(Brush_Related_Go, null, builder_related_go.CreateGeometry());
            }
            catch (Exception)
            {
            }
        }
    }
}
