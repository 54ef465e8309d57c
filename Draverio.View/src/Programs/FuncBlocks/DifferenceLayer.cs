/*
 * Highlights the differences recorded on one function block inside an AvalonEdit text view, on a
 * layer that takes the selection layer's position. Setting Fbk subscribes to the block's property
 * changes. Each change of its difference list, like each new block, rebuilds two lists of document
 * segments through Update. Rendering turns those lists into geometry on every pass, painting
 * removed text first and created text over it, so scrolling and relayout only need a redraw.
 */
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Programs.FuncBlocks
{
    /// <summary>
    /// 差异显示画布。
    /// </summary>
    internal class DifferenceLayer : Layer, IDisposable, IWeakEventListener
    {
        /// <summary>
        /// The change callback moves the PropertyChanged subscription from the old block to the new
        /// one and then rebuilds the highlights.
        /// </summary>
        public static readonly DependencyProperty FbkProperty = DependencyProperty.Register(nameof(Fbk), typeof(IFuncBlock), typeof(DifferenceLayer), new PropertyMetadata(null, OnPropertyChanged_Fbk));

        public DifferenceLayer(TextView _textview)
            : base(_textview, KnownLayer.Selection)
        {
            //  输入形参。

            textview = _textview;
            // These lists are emptied in Update rather than replaced, so the references stay fixed
            // until Dispose.
            removeds = new List<ISegment>();
            createds = new List<ISegment>();

            //  添加本身。

            textview.InsertLayer(this, KnownLayer.Selection, LayerInsertionPosition.Replace);

            //  添加监听器。

            TextViewWeakEventManager.VisualLinesChanged.AddListener(textview, this);
            TextViewWeakEventManager.ScrollOffsetChanged.AddListener(textview, this);
        }

        /// <summary>
        /// Returns at once on repeat calls, because textview is null after the first.
        /// </summary>
        public void Dispose()
        {
            //  检查导航器。

            if (textview == null)
                return;

            //  清除监听器。

            if (Fbk is INotifyPropertyChanged)
                Fbk.PropertyChanged -= OnFbkPropertyChanged;
            TextViewWeakEventManager.VisualLinesChanged.RemoveListener(textview, this);
            TextViewWeakEventManager.ScrollOffsetChanged.RemoveListener(textview, this);

            //  清除有关参数。

            textview = null;
            removeds = null;
            createds = null;
        }

        /// <summary>
        /// 绘制的功能块。
        /// </summary>
        public IFuncBlock Fbk
        {
            get { return (IFuncBlock)GetValue(FbkProperty); }
            set { SetValue(FbkProperty, value); }
        }

        /// <summary>
        /// 绘制功能块更改回调。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Fbk(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback has no instance, so it forwards the change to the layer whose
            // property changed.
            if (d is DifferenceLayer)
                ((DifferenceLayer)d).OnFbkChanged(e);
        }

        /// <summary>
        /// 绘制功能块更改。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFbkChanged(DependencyPropertyChangedEventArgs e)
        {
            //  删除。

            if (e.OldValue is IFuncBlock)
                ((IFuncBlock)e.OldValue).PropertyChanged -= OnFbkPropertyChanged;

            //  添加。

            if (e.NewValue is IFuncBlock)
                ((IFuncBlock)e.NewValue).PropertyChanged += OnFbkPropertyChanged;

            //  更新。

            Update();
        }

        /// <summary>
        /// 监听功能块属性更改。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFbkPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //  更新对比。

            if (e.PropertyName == nameof(IFuncBlock.DifferenceList))
                Update();
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            //  同步绘制。

            if (managerType == typeof(TextViewWeakEventManager.VisualLinesChanged) ||
                managerType == typeof(TextViewWeakEventManager.ScrollOffsetChanged))
            {
                // Segments hold document offsets and the geometry is rebuilt on every render, so
                // relayout or scrolling needs only a redraw.
                InvalidateVisual();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新。
        /// </summary>
        public void Update()
        {
            //  清空数组。
            IFuncBlock fbk = Fbk;

            // With no block or no list, both lists simply end up empty.
            IList<IFuncBlockDifference> difs = fbk?.DifferenceList;

            removeds.Clear();
            createds.Clear();

            if (difs != null)
            {
                // Blocks are compared by reference. Ranges in R0 count as created text when this
                // block is Fbk0, and ranges in R1 as removed text when it is Fbk1. A difference
                // naming the block on both sides adds to both lists.
                foreach (IFuncBlockDifference dif in difs)
                {
                    if (dif.Fbk0 == fbk)
                        createds.AddRange(CreateSegments(dif.R0));
                    if (dif.Fbk1 == fbk)
                        removeds.AddRange(CreateSegments(dif.R1));
                }
            }

            InvalidateVisual();
        }

        /// <summary>
        /// 创建段落。
        /// </summary>
        /// <param name="ranges"></param>
        /// <returns></returns>
        protected IEnumerable<UserSegment> CreateSegments(params IFuncBlockRange[] ranges)
        {
            //  非法值。

            if (ranges == null)
                yield break;
            // This is an iterator, so these checks run only when AddRange enumerates it; null
            // ranges or a missing view or document yield nothing. Each non-empty range passes
            // TextStart and one less than TextCount, so a range at 10 with count 5 gives 10 and 4.
            if (textview == null)
                yield break;
            if (textview.Document == null)
                yield break;

            //  循环每个段落。

            foreach (IFuncBlockRange range in ranges)
            {
                //  跳过空图元。

                if (range == null || range.IsEmpty())
                    continue;

                //  创建段落。

                yield return new UserSegment(range.TextStart, range.TextCount - 1);
            }
        }

        /// <summary>
        /// 绘制段落。
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="segs"></param>
        /// <param name="bsh"></param>
        protected void DrawSegments(DrawingContext ctx, IEnumerable<ISegment> segs, Brush bsh)
        {
            // An exception while adding segments stops the loop, but the segments added before it
            // are still drawn.
            BackgroundGeometryBuilder geo_builder = null;
            Geometry geo = null;

            //  创建几何体构造器。生成几何体，对象可能不合法。

            geo_builder = new BackgroundGeometryBuilder();
            geo_builder.AlignToMiddleOfPixels = true;
            geo_builder.ExtendToFullWidthAtLineEnd = false;
            geo_builder.CornerRadius = 0;

            //  逐个加载含有段落。

            try
            {
                foreach (var seg in segs)
                    geo_builder.AddSegment(textview, seg);
            }
            catch (Exception)
            {
            }

            //  生成几何体对象。

            geo = geo_builder.CreateGeometry();

            //  绘制几何体。

            ctx.DrawGeometry(bsh, null, geo);
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            // Created content is drawn after removed content, so it lies on top where the two
            // overlap.
            DrawSegments(ctx, removeds, FuncBlockEditor.Brush_RemovedContent);
            DrawSegments(ctx, createds, FuncBlockEditor.Brush_CreatedContent);
        }

        private TextView textview = null;
        private List<ISegment> removeds = null;
        private List<ISegment> createds = null;
    }
}
