/*
 * Represents the workpiece as grey 2D outlines that are built from the material's shape and then
 * reduced by cuts from a RouteKnife2D. The outlines live in the list pts, in the material's own
 * coordinates, and Transform places them from Origin and Rotation. RebuildModel and Cut can run on
 * the player's task thread: they read dependency properties through the Dispatcher and always swap
 * PointSources on the UI thread, removing the previous outlines from index 0 and inserting the new
 * ones there. A cut maps the knife outline into the material's frame and subtracts it from each
 * outline in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits;
using Draverio.GL.Spirits._3D;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.UI;
using Draverio.Common.MotionControls.GCode;
using Draverio.GCode.Executes;

namespace Draverio.View.GCode.Routes
{
    using static GLFunc;

    /// <summary>
    /// 线条。
    /// </summary>
    public class RouteMaterial2D : GLVAOVBOSpirit
    {
        // Props

        /// <summary>
        /// 被切割的材料。
        /// </summary>
        public IGMaterial Material
        {
            // Setting this queues a rebuild through the player instead of rebuilding at once.
            get { return (IGMaterial)GetValue(MaterialProperty); }
            set { SetValue(MaterialProperty, value); }
        }

        private static void OnPropertyChanged_Material(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only RouteMaterial2D instances are forwarded to the instance handler.
            if (d is RouteMaterial2D)
            {
                ((RouteMaterial2D)d).OnMaterialChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Material"/>
        /// </summary>
        public static readonly DependencyProperty MaterialProperty = DependencyProperty.Register("Material", typeof(IGMaterial), typeof(RouteMaterial2D), new PropertyMetadata(null, OnPropertyChanged_Material));

        /// <summary>
        /// 报告 <see cref="Material"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMaterialChanged(DependencyPropertyChangedEventArgs e)
        {
            // A new material discards all earlier cuts, because the rebuild starts again from the
            // bare shape.
            this.RebuildModelAsync();
        }

        /// <summary>
        /// 位置。
        /// </summary>
        public PointF Origin
        {
            get { return (PointF)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }

        private static void OnPropertyChanged_Origin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMaterial2D)
            {
                ((RouteMaterial2D)d).OnOriginChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Origin"/>
        /// </summary>
        public static readonly DependencyProperty OriginProperty = DependencyProperty.Register("Origin", typeof(PointF), typeof(RouteMaterial2D), new PropertyMetadata(new PointF(0, 0), OnPropertyChanged_Origin));

        /// <summary>
        /// 报告 <see cref="Origin"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOriginChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moving changes only the transform; outlines and cuts stay in material coordinates.
            this.UpdateTransform();
        }

        /// <summary>
        /// 朝向，角度。
        /// </summary>
        public float Rotation
        {
            // Angle of the material about its shifted center; see UpdateTransform.
            get { return (float)GetValue(RotationProperty); }
            set { SetValue(RotationProperty, value); }
        }

        private static void OnPropertyChanged_Rotation(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMaterial2D)
            {
                ((RouteMaterial2D)d).OnRotationChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Rotation"/>
        /// </summary>
        public static readonly DependencyProperty RotationProperty = DependencyProperty.Register("Rotation", typeof(float), typeof(RouteMaterial2D), new PropertyMetadata((float)0, OnPropertyChanged_Rotation));

        /// <summary>
        /// 报告 <see cref="Rotation"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRotationChanged(DependencyPropertyChangedEventArgs e)
        {
            // Rotating changes only the transform, like a change of Origin.
            this.UpdateTransform();
        }

        /// <summary>
        /// 模型精度。
        /// </summary>
        public int Accuracy
        {
            // Sampling count for the ellipse outline; the default of 90 gives a step of 4 degrees.
            get { return (int)GetValue(AccuracyProperty); }
            set { SetValue(AccuracyProperty, value); }
        }

        private static void OnPropertyChanged_Accuracy(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMaterial2D)
            {
                ((RouteMaterial2D)d).OnAccuracyChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Accuracy"/>
        /// </summary>
        public static readonly DependencyProperty AccuracyProperty = DependencyProperty.Register("Accuracy", typeof(int), typeof(RouteMaterial2D), new PropertyMetadata(90, OnPropertyChanged_Accuracy));

        /// <summary>
        /// 报告 <see cref="Accuracy"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAccuracyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The tables are refreshed before the rebuild is queued, so the rebuild samples with
            // the new count.
            this.InitializeSinCosArray();
            this.RebuildModelAsync();
        }

        // Datas

        protected RouteMediaPlayer player;
        /// <summary>
        /// Current outlines in material coordinates; they occupy the first pts.Count entries of
        /// PointSources.
        /// </summary>
        protected List<GL2DModelPoints> pts;
        protected double[] sinarray;
        protected double[] cosarray;

        /// <summary>
        /// 新建实例。
        /// </summary>
        /// <param name="_parent"></param>
        public RouteMaterial2D(GLCanvas _parent, RouteMediaPlayer _player) : base(_parent, false)
        {
            this.player = _player;
            this.pts = new List<GL2DModelPoints>();
            this.UniformPen = new PenF(1, Colors.Gray);
            // Both the pen and the uniform colour are grey.
            this.UniformColor = Colors.Gray;
            this.GL_DrawCode = GL_LINES;
            // The default Accuracy does not raise the change callback, so the tables are built
            // here.
            this.InitializeSinCosArray();
        }

        /// <summary>
        /// Method form of the property read, so RebuildModel can pass it to Dispatcher.Invoke from
        /// another thread.
        /// </summary>
        private IGMaterial GetMaterial()
        {
            return this.Material;
        }

        private int GetAccuracy()
        {
            return this.Accuracy;
        }

        // Process

        /// <summary>
        /// 更新变换。
        /// </summary>
        protected void UpdateTransform()
        {
            // Without a material the transform is reset to the identity.
            IGMaterial material = this.Material;
            MatrixF transform = MatrixF.Identity;
            if (material != null)
            {
                transform.Translate(this.Origin.X, this.Origin.Y);
                // The pivot is the material's Center shifted by Origin, so the shape turns about
                // its own center.
                transform.RotateAt(this.Rotation, (float)(this.Origin.X + material.Center.X), (float)(this.Origin.Y + material.Center.Y));
            }
            this.Transform = transform;
            Console.WriteLine("Material Transform={0}", this.Transform);
        }

        /// <summary>
        /// 初始化Sin,Cos列表。
        /// </summary>
        protected void InitializeSinCosArray()
        {
            // Same sampling as the knife's tables, kept per instance so each object can use its
            // own Accuracy.
            int acc = this.Accuracy;
            this.sinarray = new double[acc];
            this.cosarray = new double[acc];
            for (int i = 0; i < acc; i++)
            {
                // With acc = 90, i = 45 gives rad = π, so sin is about 0 and cos is -1.
                double rad = 2 * Math.PI * i / acc;
                this.sinarray[i] = Math.Sin(rad);
                this.cosarray[i] = Math.Cos(rad);
            }
        }

        /// <summary>
        /// 关联到<see cref="player"/>执行模型重建。
        /// </summary>
        public void RebuildModelAsync()
        {
            // Without a player no rebuild is queued.
            this.player?.AddTask(this, Enum_RouteTask.RebuildModel);
        }

        /// <summary>
        /// Builds the material's outline anew from its shape, dropping the cuts: the rectangle of
        /// its location for a cube, the ellipse in it for a squire, the builder's segments for a
        /// model; no material leaves none. It runs on the player's task thread, so the material is
        /// read and the point sources replaced on the UI thread.
        /// </summary>
        public void RebuildModel()
        {
            // Reads the dependency property on the UI thread, because this method runs on the task
            // thread.
            IGMaterial material = this.Dispatcher.Invoke(this.GetMaterial);
            // Keeps the old outlines so that the number of sources to remove is known after pts is
            // cleared.
            GL2DModelPoints[] pts_olds = this.pts.ToArray();
            this.pts.Clear();
            if (material != null)
            {
                GL2DModelPoints outline = new GL2DModelPoints();
                // The outline rectangle comes from the material's Location, converted to floats.
                RectF rect = new RectF((float)material.Location.X, (float)material.Location.Y, (float)material.Location.SizeX, (float)material.Location.SizeY);
                // The model case is tested first; a squire becomes the ellipse inscribed in the
                // rectangle, and any other material becomes the rectangle.
                if (material is IGModel2DMaterial)
                    RouteKnife2D.AddModel(outline.Segments, ((IGModel2DMaterial)material).ModelBuilder);
                else if (material is GSquireMaterial)
                    RouteKnife2D.AddEllipse(outline.Segments, rect, this.sinarray, this.cosarray);
                else
                    RouteKnife2D.AddRectangle(outline.Segments, rect);
                // The outline data is updated once all segments have been added and before it is
                // handed to PointSources.
                outline.UpdateData();
                this.pts.Add(outline);
            }
            // Removes the old outlines from the front of PointSources and inserts the new ones in
            // their place, both on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                // With no material, pts is empty here, so the old outlines are only removed.
                this.PointSources_RemoveRange(0, pts_olds.Count());
                this.PointSources_AddRange(0, pts);
            });
        }

        /// <summary>
        /// 切割。
        /// </summary>
        /// <param name="knife"></param>
        public void Cut(RouteKnife2D knife)
        {
            // With no outline there is nothing to cut, and PointSources are left as they are.
            if (pts.Count() == 0) { return; }
            GL2DModelPoints[] pts_olds;
            // 保存旧的模型
            {
                // Kept for the count of sources to remove, and as the inputs of the subtraction.
                pts_olds = this.pts.ToArray();
            }
            // 获得合成变换
            MatrixF kt = knife.Transform;
            MatrixF mtinv = this.Transform;
            // The inverse takes points from the placed view back into the material's own
            // coordinates, where pts lives.
            mtinv.Invert();
            // 转移刀的坐标系
            GL2DModelPoints pts_knife = knife.Pts * (kt * mtinv);
            this.pts.Clear();
            // 减去
            foreach (var pts_old in pts_olds)
            {
                // Each subtraction can yield several pieces or none, so the outline count can
                // change from cut to cut.
                this.pts.AddRange(pts_old - pts_knife);
            }
            // 更新画面
            this.Dispatcher.Invoke(() =>
            {
                // Swapped on the UI thread, using the old count, like in RebuildModel.
                this.PointSources_RemoveRange(0, pts_olds.Count());
                this.PointSources_AddRange(0, pts);
            });
        }

        /// <summary>
        /// 将切割操作压入播放任务。
        /// </summary>
        public void CutAsync()
        {
            // Queued on the player so that cuts run in order with the other route tasks.
            this.player?.AddTask(this, Enum_RouteTask.Cut);
        }
    }
}
