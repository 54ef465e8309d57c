/*
 * Highlights, in the G-code text editor, the source line of the motion that the editor's media
 * player is playing now. Update fetches the current motion from the player and asks for a redraw,
 * and OnRender draws a filled, outlined band over that motion's line. The band therefore moves
 * with playback only as often as Update is called.
 */
namespace Draverio.View.GCode.Layers
{
    using System;
    using Draverio.Common;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Rendering;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// 上页面，用来高亮正在播放的图元
    /// </summary>
    public class GCodeExecLayer : GCodeLayer
    {
        /// <summary>
        /// 当前正在播放的图元
        /// </summary>
        private Draverio.Common.MotionControls.GCode.IGMotion motion;

        /// <summary>
        /// The base constructor inserts this layer into the editor's text view at the caret layer
        /// position, in Replace mode.
        /// </summary>
        public GCodeExecLayer(GCodeTextEditor editor)
            : base(editor, KnownLayer.Caret, LayerInsertionPosition.Replace)
        {
        }

        public void Update()
        {
            // The null-conditional chain leaves motion null when there is no editor or player, and
            // OnRender treats that as nothing to draw.
            this.motion = this.editor?.MediaPlayer?.GetCurrentMotion();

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
                if (this.motion != null)
                {
                    DocumentLine line = view.Document.GetLineByNumber(this.motion.GCodeTextRow + 1);
                    if (line != null)
                    {
                        BackgroundGeometryBuilder builder = new BackgroundGeometryBuilder();
                        builder.AlignToMiddleOfPixels = true;

                        builder.AddSegment(view, new GCodeSegment(line.Offset, line.Length));
                        ctx.DrawGeometry(Brush_CurrentMotion, Pen_CurrentMotion, builder.CreateGeometry());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region 静态字段

        public static Brush Brush_CurrentMotion = new SolidColorBrush(new Color() { A = 192, R = 192, G = 190, B = 37 });
        public static Pen Pen_CurrentMotion = new Pen(new SolidColorBrush(new Color() { A = 255, R = 96, G = 96, B = 32 }), 1);
        
        #endregion
    }
}
