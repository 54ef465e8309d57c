/*
 * Turns WPF mouse input on a GL canvas into CAD events. Each enter, leave, move, left-down and
 * left-up override converts the cursor to world coordinates, hit-tests a small square around it,
 * and raises the matching CAD event with the result. A part of the editor's selection spirit that
 * yields a mouse action takes priority; only when no action is found are hit parts mapped to
 * distinct CAD objects. The editor is looked up among the visual ancestors on Loaded and dropped
 * on Unloaded, so at other times neither an action nor hits are reported.
 */
using Draverio.GL.Spirits;
using Draverio.GL.Shapes;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Draverio.Common.Collection;
using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.HitTest;
using Draverio.Common.CAD.Shapes.Commands;
namespace Draverio.View.CAD
{
    public class CADPanel : GLCanvas
    {
        /// <summary>
        /// Half-width of the hit square in device pixels; ToCADEvent divides it by the device scale
        /// and ScaleX to get world units.
        /// </summary>
        public static float HitTestTolerance = 4.0f;

        private CADEditor editor;

        public CADPanel()
        {
            hitobjects = new HashSet<Common.CAD.Shapes.ICADObject>();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            editor = this.FindAncestor<CADEditor>();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            editor = null;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
        }

        public event CADPanelMouseEventHandler CADMouseEnter;
        public event CADPanelMouseEventHandler CADMouseLeave;
        public event CADPanelMouseEventHandler CADMouseMove;
        public event CADPanelMouseEventHandler CADMouseDown;
        public event CADPanelMouseEventHandler CADMouseUp;

        /// <summary>
        /// Reused across calls to drop duplicates when several parts map to the same CAD object; it
        /// is cleared before each scan.
        /// </summary>
        private HashSet<Common.CAD.Shapes.ICADObject> hitobjects;
        protected CADPanelMouseEventArgs ToCADEvent(MouseEventArgs e)
        {
            System.Windows.Point _wpfpoint = e.GetPosition(this);
            PointF wpfpoint = new PointF((float)_wpfpoint.X, (float)_wpfpoint.Y);
            PointF point = Wpf2World(wpfpoint);
            // Example: 4 pixels with M11 1.25 and ScaleX 2 gives 1.6 world units, so the rect is
            // 3.2 units square, centred on the point.
            float tolerance = HitTestTolerance / (TransformToDevice.M11 * ScaleX);//默认允许4个像素的容差。
            RectF rect = new RectF(point.X - tolerance, point.Y - tolerance, tolerance * 2, tolerance * 2);
            IList<GLPart2D> parts = HitTest(rect, true, 32);

            //测试鼠标动作。
            CADPanelMouseEventArgs evt = new CADPanelMouseEventArgs();
            evt.WpfPoint = _wpfpoint;
            evt.Point = point;
            if (editor != null)
            {
                // Parts are scanned in the order HitTest returned them, so the first part that
                // yields an action wins.
                foreach (GLPart2D part in parts)
                {
                    GLPoints pts = part.Target;
                    if (pts != null)
                    {
                        GLSpirit spirit = pts.Spirit;
                        if (spirit != null)
                        {
                            // Only parts belonging to the editor's select spirit are asked for a
                            // mouse action.
                            if (spirit == editor?.select?.mp_spirit)
                            {
                                ICADMouseAction action = editor.select.GetMouseAction(part);
                                if (action != null)
                                {
                                    evt.MouseAction = action;
                                    break;//暂时只支持灵兽快捷命令。
                                }
                            }
                        }
                    }
                }
            }
            //测试鼠标触碰对象。
            if (editor != null && evt.MouseAction == null)
            {
                hitobjects.Clear();
                foreach (GLPart2D part in parts)
                {
                    // Parts that map to no CAD object are skipped; Hits keeps first-seen order.
                    Common.CAD.Shapes.ICADObject obj = editor.CAD2GLGetObject(part);
                    if (obj != null)
                    {
                        if (!hitobjects.Contains(obj))
                        {
                            hitobjects.Add(obj);
                            evt.Hits.Add(obj);
                        }
                    }
                }
            }
            return evt;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            CADMouseEnter?.Invoke(this, ToCADEvent(e));
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            CADMouseLeave?.Invoke(this, ToCADEvent(e));
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            CADMouseMove?.Invoke(this, ToCADEvent(e));
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            CADMouseDown?.Invoke(this, ToCADEvent(e));
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            CADMouseUp?.Invoke(this, ToCADEvent(e));
        }
    }

    /// <summary>
    /// Carries the cursor in WPF and world coordinates, plus either a mouse action or the hit
    /// objects. Hits stays empty when an action was found or no editor was attached.
    /// </summary>
    public class CADPanelMouseEventArgs : EventArgs
    {
        private Point wpfpoint;
        private PointF point;
        private Common.CAD.Shapes.Commands.ICADMouseAction mouseaction;

        public Point WpfPoint
        {
            get{ return wpfpoint;}
            set{ wpfpoint = value;}
        }
        public PointF Point
        {
            get { return point; }
            set { point = value; }
        }

        public Common.CAD.Shapes.Commands.ICADMouseAction MouseAction
        {
            get { return mouseaction; }
            set { mouseaction = value; }
        }

        public IList<Common.CAD.Shapes.ICADObject> Hits { get { return hits; } }
        List<Common.CAD.Shapes.ICADObject> hits = new List<Common.CAD.Shapes.ICADObject>();
    }
}
