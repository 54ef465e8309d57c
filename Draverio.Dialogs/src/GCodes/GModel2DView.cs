/*
 * Draws the outline of a CAD-based G-code model and lets the user resize it with eight handles or
 * move it with a border, keeping the result as a rectangle in ModelFinalBound. Setting Model
 * builds a closed path from the model's segments with the model's own transform reset to identity.
 * That path's bounds seed both ModelOriginBound and ModelFinalBound. UpdateModelTransform then
 * applies the model transform followed by PlatformTransform, stores the drawn bounds in
 * ModelRenderBound and moves the border and handles around them. Drag handlers turn pixel movement
 * into changes of ModelFinalBound, using ModelRenderBound as the pixel scale and keeping the
 * result inside Bound; they only write ModelFinalBound and do not redraw anything themselves.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;

namespace Draverio.Dialogs.GCodes
{
    public partial class GModel2DView : UserControl
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent has to run first, because InitializeResizeButtons adds the handles
        /// to CV_Main, which the markup creates.
        /// </summary>
        public GModel2DView()
        {
            InitializeComponent();
            InitializeResizeButtons();
        }

        #endregion

        #region Properties

        #region Bound

        /// <summary> Register method </summary>
        public static DependencyProperty BoundProperty =
            DependencyProperty.Register("Bound", typeof(Rect), typeof(GModel2DView),
                new PropertyMetadata(new Rect(0, 0, 1000, 1000), OnPropertyChanged_Bound));

        /// <summary> Get or set Bound </summary>
        public Rect Bound
        {
            // Outer limit for ModelFinalBound: both drag handlers clamp the edited rectangle so it
            // stays within this one, which defaults to 0,0,1000,1000.
            get { return (Rect)GetValue(BoundProperty); }
            set { SetValue(BoundProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_Bound(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnBoundChanged(e);
            }
        }

        /// <summary> Bound property changed method </summary>
        protected void OnBoundChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #region Model

        /// <summary> Register method </summary>
        public static DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(IGModel2DBuilder), typeof(GModel2DView),
                new PropertyMetadata(null, OnPropertyChanged_Model));

        /// <summary> Get or set Model </summary>
        public IGModel2DBuilder Model
        {
            // Only a value implementing IGModel2DBuilderFromCAD produces an outline; setting any
            // other value, including null, clears ModelGeometry.
            get { return (IGModel2DBuilder)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_Model(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnModelChanged(e);
            }
        }

        /// <summary> Model property changed method </summary>
        protected void OnModelChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old model first means a replaced model no longer drives this
            // view's transform updates.
            if (e.OldValue is INotifyPropertyChanged)
                (e.OldValue as INotifyPropertyChanged).PropertyChanged -= OnModelPropertyChanged;
            if (e.NewValue is INotifyPropertyChanged)
                (e.NewValue as INotifyPropertyChanged).PropertyChanged += OnModelPropertyChanged;
            // From here on the code reads the current property value rather than e.NewValue; the
            // two are the same inside the change callback.
            if (Model is IGModel2DBuilderFromCAD)
            {
                var cad = (IGModel2DBuilderFromCAD)Model;
                // The model's transform is saved and set to identity so the segments come back in
                // untransformed coordinates. ModelOriginBound is therefore measured without that
                // transform, and the saved value is put back at the end.
                var temp_transform = cad.Transform;
                cad.Transform = Matrix.Identity;
                // With zero segments nothing is rebuilt: ModelGeometry and all the bounds keep
                // whatever values they had before.
                if (cad.GetSegmentCount() > 0)
                {
                    Point start, end;
                    // Segment 0's start point becomes the figure start, and each segment then adds
                    // only its end point, so a gap between one segment's end and the next one's
                    // start is not drawn. For example, segments (0,0)-(10,0) and (10,0)-(10,5)
                    // give the path 0,0 → 10,0 → 10,5, and IsClosed joins it back to 0,0.
                    cad.GetSegment(0, out start, out end);
                    var geometry = new PathGeometry();
                    var figure = new PathFigure { StartPoint = start, IsClosed = true };
                    for (int i = 0; i < cad.GetSegmentCount(); i++)
                    {
                        cad.GetSegment(i, out start, out end);
                        var line = new LineSegment(end, true);
                        figure.Segments.Add(line);
                    }
                    geometry.Figures.Add(figure);
                    // Any edits from earlier drags are dropped here, because each new model with
                    // segments resets the final bound to the fresh outline.
                    ModelOriginBound = geometry.Bounds;
                    ModelFinalBound = ModelOriginBound;
                    // ModelGeometry must be set before UpdateModelTransform, since that method
                    // does nothing while the geometry is null.
                    ModelGeometry = geometry;
                    UpdateModelTransform();
                }
                cad.Transform = temp_transform;
            }
            else ModelGeometry = null;
        }

        /// <summary> Model property changed method </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change named "Transform" redraws the view; notifications for any other
            // property are ignored.
            if (e.PropertyName == "Transform")
            {
                UpdateModelTransform();
            }
        }

        #endregion

        #region ModelOriginBound

        /// <summary> Register method </summary>
        public static DependencyProperty ModelOriginBoundProperty =
            DependencyProperty.Register("ModelOriginBound", typeof(Rect), typeof(GModel2DView),
                new PropertyMetadata(new Rect(0, 0, 1000, 1000), OnPropertyChanged_ModelOriginBound));

        /// <summary> Get or set ModelOriginBound </summary>
        public Rect ModelOriginBound
        {
            // Bounds of the untransformed outline, written only when a CAD model with segments is
            // set.
            get { return (Rect)GetValue(ModelOriginBoundProperty); }
            set { SetValue(ModelOriginBoundProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_ModelOriginBound(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnModelOriginBoundChanged(e);
            }
        }

        /// <summary> ModelOriginBound property changed method </summary>
        protected void OnModelOriginBoundChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #region ModelFinalBound

        /// <summary> Register method </summary>
        public static DependencyProperty ModelFinalBoundProperty =
            DependencyProperty.Register("ModelFinalBound", typeof(Rect), typeof(GModel2DView),
                new PropertyMetadata(new Rect(0, 0, 1000, 1000), OnPropertyChanged_ModelFinalBound));

        /// <summary> Get or set ModelFinalBound </summary>
        public Rect ModelFinalBound
        {
            // The rectangle the user edits by dragging. It is compared directly with Bound, so
            // both use the same units, and it is scaled against ModelRenderBound to turn pixels
            // into those units.
            get { return (Rect)GetValue(ModelFinalBoundProperty); }
            set { SetValue(ModelFinalBoundProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_ModelFinalBound(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnModelFinalBoundChanged(e);
            }
        }

        /// <summary> ModelFinalBound property changed method </summary>
        protected void OnModelFinalBoundChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #region ModelRenderBound

        /// <summary> Register method </summary>
        public static DependencyProperty ModelRenderBoundProperty =
            DependencyProperty.Register("ModelRenderBound", typeof(Rect), typeof(GModel2DView),
                new PropertyMetadata(new Rect(0, 0, 1000, 1000), OnPropertyChanged_ModelRenderBound));

        /// <summary> Get or set ModelRenderBound </summary>
        public Rect ModelRenderBound
        {
            // Bounds of the outline after both transforms, in canvas coordinates. It positions the
            // border and handles and serves as the pixel reference for drag distances.
            get { return (Rect)GetValue(ModelRenderBoundProperty); }
            set { SetValue(ModelRenderBoundProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_ModelRenderBound(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnModelRenderBoundChanged(e);
            }
        }

        /// <summary> ModelRenderBound property changed method </summary>
        protected void OnModelRenderBoundChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion
        
        #region ModelGeometry

        /// <summary> Register method </summary>
        public static DependencyProperty ModelGeometryProperty =
            DependencyProperty.Register("ModelGeometry", typeof(Geometry), typeof(GModel2DView),
                new PropertyMetadata(null, OnPropertyChanged_ModelGeometry));

        /// <summary> Get or set ModelGeometry </summary>
        public Geometry ModelGeometry
        {
            // UpdateModelTransform replaces this geometry's Transform in place rather than
            // building a new geometry.
            get { return (Geometry)GetValue(ModelGeometryProperty); }
            set { SetValue(ModelGeometryProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_ModelGeometry(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnModelGeometryChanged(e);
            }
        }

        /// <summary> ModelGeometry property changed method </summary>
        protected void OnModelGeometryChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #region PlatformTransform

        /// <summary> Register method </summary>
        public static DependencyProperty PlatformTransformProperty =
            DependencyProperty.Register("PlatformTransform", typeof(Matrix), typeof(GModel2DView),
                new PropertyMetadata(Matrix.Identity, OnPropertyChanged_PlatformTransform));

        /// <summary> Get or set PlatformTransform </summary>
        public Matrix PlatformTransform
        {
            // Applied after the model's own transform. Each change triggers UpdateModelTransform
            // through OnPlatformTransformChanged.
            get { return (Matrix)GetValue(PlatformTransformProperty); }
            set { SetValue(PlatformTransformProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_PlatformTransform(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnPlatformTransformChanged(e);
            }
        }

        /// <summary> PlatformTransform property changed method </summary>
        protected void OnPlatformTransformChanged(DependencyPropertyChangedEventArgs e)
        {
            // Reapplies the combined transform so the border and handles follow the new platform
            // transform.
            UpdateModelTransform();
        }

        #endregion

        #region KeepWidthHeightScale

        /// <summary> Register method </summary>
        public static DependencyProperty KeepWidthHeightScaleProperty =
            DependencyProperty.Register("KeepWidthHeightScale", typeof(bool), typeof(GModel2DView),
                new PropertyMetadata(true, OnPropertyChanged_KeepWidthHeightScale));

        /// <summary> Get or set KeepWidthHeightScale </summary>
        public bool KeepWidthHeightScale
        {
            // Defaults to true; when set, resize drags use one scale factor for both axes.
            get { return (bool)GetValue(KeepWidthHeightScaleProperty); }
            set { SetValue(KeepWidthHeightScaleProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_KeepWidthHeightScale(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DView)
            {
                var item = d as GModel2DView;
                item.OnKeepWidthHeightScaleChanged(e);
            }
        }

        /// <summary> KeepWidthHeightScale property changed method </summary>
        protected void OnKeepWidthHeightScaleChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #endregion

        #region Methods

        #region Resize

        /// <summary>
        /// Press position relative to the pressed handle, shared by all eight handles. This works
        /// because mouse capture is held by only one element at a time.
        /// </summary>
        private Point ui_resize_p0 = new Point();

        /// <summary> Resize minimum bar list </summary>
        private List<Rectangle> ui_resizes = new List<Rectangle>();

        /// <summary> Initialize resize size buttons </summary>
        protected void InitializeResizeButtons()
        {
            /* (0,0) (1,0) (2,0)
             * (0,1)       (2,1)
             * (0,2) (1,2) (2,2)
             * (Resize : side = 8px) */

            for (int i = 0; i < 8; i++)
            {
                // Tag holds the handle index 0 to 7, laid out as in the grid above and read row by
                // row: 0 1 2 along the top, 3 and 4 in the middle, 5 6 7 along the bottom. The
                // same index picks the cursor, the position and the edges a drag moves.
                var rect = new Rectangle { Width = 8, Height = 8, Fill = Brushes.DarkGreen, Tag = i };
                rect.MouseDown += UI_Resize_MouseDown;
                rect.MouseUp += UI_Resize_MouseUp;
                rect.MouseMove += UI_Resize_MouseMove;
                switch (i)
                {
                    // Each shared case pairs opposite handles, for example 0 and 7 sit at the ends
                    // of the same diagonal, so they get the same resize cursor.
                    case 0: case 7: rect.Cursor = Cursors.SizeNWSE; break;
                    case 1: case 6: rect.Cursor = Cursors.SizeNS; break;
                    case 2: case 5: rect.Cursor = Cursors.SizeNESW; break;
                    case 3: case 4: rect.Cursor = Cursors.SizeWE; break;
                }
                ui_resizes.Add(rect);
                CV_Main.Children.Add(rect);
            }
        }

        /// <summary>
        /// update transform
        /// ModelTransform = ModelTransform By CAD {x} PlatformTransform
        /// </summary>
        protected void UpdateModelTransform()
        {
            // WPF matrix products apply the left matrix first, so a point goes through the model
            // transform and then PlatformTransform. For example, a model scale of 2 followed by a
            // platform shift of 10 in x maps (1,0) to (2,0) and then to (12,0).
            Matrix model_transform = Matrix.Identity;
            if (Model is IGModel2DBuilderFromCAD)
            {
                model_transform *= ((IGModel2DBuilderFromCAD)Model).Transform;
            }
            model_transform *= PlatformTransform;
            // Without geometry, the border and handles stay wherever they were last placed.
            if (ModelGeometry != null)
            {
                ModelGeometry.Transform = new MatrixTransform(model_transform);
                // Geometry.Bounds takes the Transform just assigned into account, so this is the
                // box as drawn.
                Rect bound = ModelGeometry.Bounds;
                ModelRenderBound = bound;

                // border
                Canvas.SetLeft(UI_Border, bound.X);
                Canvas.SetTop(UI_Border, bound.Y);
                UI_Border.Width = bound.Width;
                UI_Border.Height = bound.Height;

                // Resize Rect
                foreach (Rectangle rect in ui_resizes)
                {
                    switch ((int)rect.Tag)
                    {
                        // The vertical placement puts indices 0 to 2 on the top edge, 3 and 4
                        // centred, and 5 to 7 with their lower side on the bottom edge.
                        case 0: case 1: case 2: Canvas.SetTop(rect, bound.Y); break;
                        // Centring example: bound Y=100 and Height=50 with an 8-pixel handle gives
                        // a top of 100 + (50 − 8)/2 = 121.
                        case 3: case 4: Canvas.SetTop(rect, bound.Y + (bound.Height - rect.Height) / 2); break;
                        default: Canvas.SetTop(rect, bound.Bottom - rect.Height); break;
                    }
                    switch ((int)rect.Tag)
                    {
                        // The horizontal placement puts 0, 3 and 5 on the left edge, 1 and 6
                        // centred, and 2, 4 and 7 against the right edge.
                        case 0: case 3: case 5: Canvas.SetLeft(rect, bound.X); break;
                        case 1: case 6: Canvas.SetLeft(rect, bound.X + (bound.Width - rect.Width) / 2); break;
                        default: Canvas.SetLeft(rect, bound.Right - rect.Width); break;
                    }
                }
            }
        }

        /// <summary> Mouse down event action </summary>
        private void UI_Resize_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is Rectangle)) return;
            // The press point is measured relative to the handle. Capturing the mouse keeps
            // MouseMove arriving at this handle even after the pointer leaves its 8-pixel square.
            var ui = (Rectangle)sender;

            // set to origin point
            ui_resize_p0 = e.GetPosition(ui);
            
            // mouse capture
            ui.CaptureMouse();
        }

        /// <summary> Mouse up event action </summary>
        private void UI_Resize_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is Rectangle)) return;
            var ui = (Rectangle)sender;
            // Releases capture only when this handle holds it, so a stray mouse-up does nothing.
            if (!ui.IsMouseCaptured) return;
            ui.ReleaseMouseCapture();
        }

        /// <summary> Mouse move event action </summary>
        private void UI_Resize_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is Rectangle)) return;
            var ui = (Rectangle)sender;
            // Resizing happens only between a press and a release on this handle.
            if (!ui.IsMouseCaptured) return;

            // base data
            Rect bound_screen = Bound;
            // Rect is a value type, so changes to this copy take effect only when it is assigned
            // back to ModelFinalBound at the end.
            Rect bound = ModelFinalBound;
            Rect bound_render = ModelRenderBound;

            // move distance
            Point p = e.GetPosition(ui);
            // Y is inverted so that moving up gives a positive delta. This matches the edge
            // handling below, where the top handles (0 to 2) grow the rectangle from Y upward
            // while keeping Y fixed.
            double delta_x = p.X - ui_resize_p0.X;
            double delta_y = ui_resize_p0.Y - p.Y;

            // scale size
            int modify_scale_x = 0;
            // For each axis, modify_scale tells which edge moves: 0 leaves the axis untouched, 1
            // moves the far edge and −1 moves the near edge. max_add_scale_x and
            // max_add_scale_height are lower limits on the scale factor, while max_add_scale_width
            // and max_add_scale_y are upper limits. Their defaults of 0.001 and 100 leave an
            // untouched axis unconstrained.
            int modify_scale_y = 0;
            double add_scale_x = 1;
            double add_scale_y = 1;
            double max_add_scale_x = 0.001;
            double max_add_scale_y = 100;
            double max_add_scale_height = 0.001;
            double max_add_scale_width = 100;
            switch ((int)ui.Tag)
            {
                case 0: case 3: case 5:
                    // Left-column handles: dragging right shrinks the width. The lower limit keeps
                    // the drawn width at 8 pixels or more, and the upper limit stops the left edge
                    // from passing Bound.Left while the right edge stays put. Example: render
                    // width 200 and a drag of 20 pixels to the right give a scale of 180/200 =
                    // 0.9.
                    modify_scale_x = -1;
                    add_scale_x = (bound_render.Width - delta_x) / bound_render.Width;
                    max_add_scale_x = 8 / bound_render.Width;
                    max_add_scale_width = (bound.Right - bound_screen.Left) / bound.Width;
                    break;
                case 2: case 4: case 7:
                    // Right-column handles keep the left edge fixed. Example: render width 200 and
                    // a drag of 50 pixels give 1.25; with bound Left=100, Width=400 and
                    // Bound.Right=1000 the upper limit is 900/400 = 2.25, so the width becomes
                    // 500.
                    modify_scale_x = 1;
                    add_scale_x = (bound_render.Width + delta_x) / bound_render.Width;
                    max_add_scale_x = 8 / bound_render.Width;
                    max_add_scale_width = (bound_screen.Right - bound.Left) / bound.Width;
                    break;
            }
            switch ((int)ui.Tag)
            {
                case 0: case 1: case 2:
                    // Top-row handles keep Y fixed and grow the height when dragged up. The upper
                    // limit stops Y+Height from passing Bound.Bottom.
                    modify_scale_y = 1;
                    add_scale_y = (bound_render.Height + delta_y) / bound_render.Height;
                    max_add_scale_height = 8 / bound_render.Height;
                    max_add_scale_y = (bound_screen.Bottom - bound.Top) / bound.Height;
                    break;
                case 5: case 6: case 7:
                    // Bottom-row handles keep the far edge (Y+Height) fixed. The upper limit stops
                    // Y from falling below Bound.Top.
                    modify_scale_y = -1;
                    add_scale_y = (bound_render.Height - delta_y) / bound_render.Height;
                    max_add_scale_height = 8 / bound_render.Height;
                    max_add_scale_y = (bound.Bottom - bound_screen.Top) / bound.Height;
                    break;
            }

            // check limitation
            if (max_add_scale_x > max_add_scale_width) return;
            // If the smallest allowed scale is already above the largest one, for example because
            // the bound sits against the edge of Bound, the move is ignored.
            if (max_add_scale_height > max_add_scale_y) return;

            // keep width / height scale
            if (KeepWidthHeightScale)
            {
                // The smaller factor wins. For a side handle the other axis stays at 1, so growth
                // past 1 is blocked while shrinking still works, and only the dragged axis
                // changes. Corner example: 1.25 and 0.9 both become 0.9.
                double common_scale = Math.Min(add_scale_x, add_scale_y);
                common_scale = Math.Max(common_scale, max_add_scale_x);
                common_scale = Math.Max(common_scale, max_add_scale_height);
                if (common_scale > max_add_scale_width) return;
                if (common_scale > max_add_scale_y) return;
                add_scale_x = add_scale_y = common_scale;
            }

            // add scale
            if (modify_scale_x != 0)
            {
                // The factor is clamped between its limits before it is applied.
                add_scale_x = Math.Max(add_scale_x, max_add_scale_x);
                add_scale_x = Math.Min(add_scale_x, max_add_scale_width);
                // For the near edge, X is first moved to the right edge and then pulled back by
                // the new width, so the right edge stays fixed. Example: X=100 and Width=400 at a
                // scale of 0.9 give X=140 and Width=360, with the right edge still at 500.
                if (modify_scale_x == -1) bound.X += bound.Width;
                bound.Width *= add_scale_x;
                if (modify_scale_x == -1) bound.X -= bound.Width;
            }
            if (modify_scale_y != 0)
            {
                add_scale_y = Math.Max(add_scale_y, max_add_scale_height);
                add_scale_y = Math.Min(add_scale_y, max_add_scale_y);
                // Same anchoring for the bottom-row handles, keeping Y+Height fixed while the
                // height changes.
                if (modify_scale_y == -1) bound.Y += bound.Height;
                bound.Height *= add_scale_y;
                if (modify_scale_y == -1) bound.Y -= bound.Height;
            }

            // set final bound
            ModelFinalBound = bound;
        }

        #endregion

        #region Border

        /// <summary>
        /// Press position relative to the border, kept separate from the handles' press point.
        /// </summary>
        private Point ui_border_p0 = new Point();

        /// <summary> Border mouse down event action </summary>
        private void UI_Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same press pattern as the handles: remember the point and capture the mouse so moves
            // keep arriving.
            if (!(sender is Rectangle)) return;
            var ui = (Rectangle)sender;

            // set to origin point
            ui_border_p0 = e.GetPosition(ui);

            // mouse capture
            ui.CaptureMouse();
        }

        /// <summary> Border mouse up event action </summary>
        private void UI_Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is Rectangle)) return;
            var ui = (Rectangle)sender;
            if (!ui.IsMouseCaptured) return;
            ui.ReleaseMouseCapture();
        }

        /// <summary> Border mouse move event action </summary>
        private void UI_Border_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is Rectangle)) return;
            var ui = (Rectangle)sender;
            // Moving happens only while the border holds the mouse capture.
            if (!ui.IsMouseCaptured) return;

            // base data
            Rect bound_screen = Bound;
            // A local copy of ModelFinalBound, written back after the offset is applied.
            Rect bound = ModelFinalBound;
            Rect bound_render = ModelRenderBound;

            // move distance
            Point p = e.GetPosition(ui);
            double delta_x = p.X - ui_border_p0.X;
            // Inverted like the resize delta, so dragging up raises Y.
            double delta_y = ui_border_p0.Y - p.Y;

            // set move information
            double min_dx = bound_screen.Left - bound.Left;
            double max_dx = bound_screen.Right - bound.Right;
            double min_dy = bound_screen.Top - bound.Top;
            double max_dy = bound_screen.Bottom - bound.Bottom;

            // adjust move distance
            delta_x /= bound_render.Width;
            delta_x *= bound.Width;
            delta_y /= bound_render.Height;
            delta_y *= bound.Height;

            // check limitation
            if (min_dx > max_dx) return;
            // A rectangle wider or taller than Bound leaves no valid offset, and the whole move is
            // skipped.
            if (min_dy > max_dy) return;

            // add distance
            delta_x = Math.Max(delta_x, min_dx);
            delta_x = Math.Min(delta_x, max_dx);
            delta_y = Math.Max(delta_y, min_dy);
            delta_y = Math.Min(delta_y, max_dy);
            bound.Offset(delta_x, delta_y);

            // set ModelFinalBound
            ModelFinalBound = bound;
        }

        #endregion

        #endregion
    }
}
