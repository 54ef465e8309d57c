/*
 * Represents the cutting tool as a 2D outline drawn in violet lines, placed by Origin and Rotation
 * and sampled by Accuracy. The outline is held in a single GL2DModelPoints that the constructor
 * registers once as a point source, and moving the tool only changes Transform, not the points. A
 * change of Knife rebuilds the model at once, while a change of Accuracy refreshes the sine and
 * cosine tables and queues a rebuild as a task on the RouteMediaPlayer. The tables are kept so
 * that round outlines can be sampled without calling Math.Sin or Math.Cos for each point.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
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
using Draverio.View.GCode;

namespace Draverio.View.GCode.Routes
{
    using static GLFunc;

    /// <summary>
    /// 线条。
    /// </summary>
    public partial class RouteKnife2D : GLVAOVBOSpirit
    {
        // Props

        /// <summary>
        /// 切割用的刀具。
        /// </summary>
        public IGKnife Knife
        {
            // Setting this runs OnKnifeChanged through the registered callback.
            get { return (IGKnife)GetValue(KnifeProperty); }
            set { SetValue(KnifeProperty, value); }
        }

        private static void OnPropertyChanged_Knife(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type test guards against a callback on another DependencyObject type.
            if (d is RouteKnife2D)
            {
                ((RouteKnife2D)d).OnKnifeChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Knife"/>
        /// </summary>
        public static readonly DependencyProperty KnifeProperty = DependencyProperty.Register("Knife", typeof(IGKnife), typeof(RouteKnife2D), new PropertyMetadata(null, OnPropertyChanged_Knife));

        /// <summary>
        /// 报告 <see cref="Knife"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnKnifeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Rebuilds on the calling thread, unlike the Accuracy path, which queues the work.
            this.RebuildModel();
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
            if (d is RouteKnife2D)
            {
                ((RouteKnife2D)d).OnOriginChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Origin"/>
        /// </summary>
        public static readonly DependencyProperty OriginProperty = DependencyProperty.Register("Origin", typeof(PointF), typeof(RouteKnife2D), new PropertyMetadata(new PointF(0, 0), OnPropertyChanged_Origin));

        /// <summary>
        /// 报告 <see cref="Origin"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOriginChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moving only changes the transform; the outline points stay in the knife's own
            // coordinates.
            this.UpdateTransform();
        }

        /// <summary>
        /// 朝向，角度。
        /// </summary>
        public float Rotation
        {
            get { return (float)GetValue(RotationProperty); }
            set { SetValue(RotationProperty, value); }
        }

        private static void OnPropertyChanged_Rotation(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteKnife2D)
            {
                ((RouteKnife2D)d).OnRotationChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Rotation"/>
        /// </summary>
        public static readonly DependencyProperty RotationProperty = DependencyProperty.Register("Rotation", typeof(float), typeof(RouteKnife2D), new PropertyMetadata((float)0, OnPropertyChanged_Rotation));

        /// <summary>
        /// 报告 <see cref="Rotation"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRotationChanged(DependencyPropertyChangedEventArgs e)
        {
            // Changing the rotation only updates the transform, like a change of Origin.
            this.UpdateTransform();
        }

        /// <summary>
        /// 模型精度。
        /// </summary>
        public int Accuracy
        {
            // The number of samples per full circle; the default of 90 gives a step of 4 degrees.
            get { return (int)GetValue(AccuracyProperty); }
            set { SetValue(AccuracyProperty, value); }
        }

        private static void OnPropertyChanged_Accuracy(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteKnife2D)
            {
                ((RouteKnife2D)d).OnAccuracyChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Accuracy"/>
        /// </summary>
        public static readonly DependencyProperty AccuracyProperty = DependencyProperty.Register("Accuracy", typeof(int), typeof(RouteKnife2D), new PropertyMetadata(90, OnPropertyChanged_Accuracy));

        /// <summary>
        /// 报告 <see cref="Accuracy"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAccuracyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The tables must be rebuilt before the model, which samples from them.
            this.InitializeSinCosArray();
            this.RebuildModelAsync();
        }

        /// <summary>
        /// 内置场景。
        /// </summary>
        public GL2DModelPoints Pts
        {
            get
            {
                // The knife outline in its own coordinates, before Transform; RouteMaterial2D.Cut
                // maps it into the material's frame.
                return pts;
            }
        }

        // Datas

        protected RouteMediaPlayer player;
        /// <summary>
        /// Added to PointSources once in the constructor and never replaced, so a rebuild has to
        /// refill this object.
        /// </summary>
        protected GL2DModelPoints pts;
        /// <summary>
        /// Indexed 0..Accuracy-1 together with cosarray; entry i is the sine of i/Accuracy of a
        /// full turn.
        /// </summary>
        protected double[] sinarray;
        protected double[] cosarray;

        /// <summary>
        /// 新建实例。
        /// </summary>
        /// <param name="_parent"></param>
        public RouteKnife2D(GLCanvas _parent, RouteMediaPlayer _player) : base(_parent, false)
        {
            this.player = _player;
            this.pts = new GL2DModelPoints();
            // Drawn with a violet 1-pixel pen as separate line segments, GL_LINES.
            this.UniformPen = new PenF(1, Colors.Violet);
            this.GL_DrawCode = GL_LINES;
            this.PointSources.Add(this.pts);
            // Builds the tables from the default Accuracy, because the change callback does not
            // fire for the default value.
            this.InitializeSinCosArray();
        }

        /// <summary>
        /// Wraps the property read in a method so it can be passed as a delegate; WPF dependency
        /// properties can only be read on their owning thread.
        /// </summary>
        private IGKnife GetKnife()
        {
            return this.Knife;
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
            // With no knife the transform stays the identity, and Origin and Rotation are ignored.
            IGKnife knife = this.Knife;
            MatrixF transform = MatrixF.Identity;
            if (knife != null)
            {
                transform.Translate(this.Origin.X, this.Origin.Y);
                // The pivot is the knife's Center shifted by Origin, so the knife turns about its
                // own center after being moved.
                transform.RotateAt(this.Rotation, (float)(this.Origin.X + knife.Center.X), (float)(this.Origin.Y + knife.Center.Y));
            }
            this.Transform = transform;
        }

        /// <summary>
        /// 初始化Sin,Cos列表。
        /// </summary>
        protected void InitializeSinCosArray()
        {
            int acc = this.Accuracy;
            // Accuracy 0 gives empty tables, and a negative value makes the array allocation
            // throw.
            this.sinarray = new double[acc];
            this.cosarray = new double[acc];
            for (int i = 0; i < acc; i++)
            {
                // With acc = 4 the angles are 0, π/2, π and 3π/2, giving sines 0, 1, 0, -1 up to
                // rounding.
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
            // Without a player the call does nothing and no rebuild happens.
            this.player?.AddTask(this, Enum_RouteTask.RebuildModel);
        }
    }
}
