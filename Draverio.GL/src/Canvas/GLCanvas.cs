using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.GL.HitTest;
using Draverio.GL.Spirits;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Canvas
{
    /// <summary>
    /// Derives from HwndHost, so the GL surface is a real child window; the scroll bars are shown
    /// in popups, which are separate windows that can appear above it.
    /// </summary>
    public class GLCanvas : HwndHost, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Embedded resource names for each shader program; GenShader takes each stage from the
        /// name's ending, and the arrow program reuses fill.frag.
        /// </summary>
        private static readonly string[] _shaders_line = new string[] { "line.vert", "line.geom", "line.frag" };
        private static readonly string[] _shaders_fill = new string[] { "fill.vert", "fill.frag" };
        private static readonly string[] _shaders_arrow = new string[] { "arrow.vert", "arrow.geom", "fill.frag" };
        /// <summary>
        /// Passed with each shader name to Resources.OpenStream.
        /// </summary>
        private const string ShaderSourcePrefix = "Draverio.GL._2D.Resources.";

        /// <summary>
        /// Canvases that have passed their first OnRenderSizeChanged; GetActivities hands out a
        /// copy, so callers can iterate while the list changes.
        /// </summary>
        private static List<GLCanvas> ActivitiesList = new List<GLCanvas>();
        public static IEnumerable<GLCanvas> GetActivities() { return ActivitiesList.ToList(); }

        /// <summary>
        /// Setting Children and Layers here fires their change callbacks with empty collections,
        /// which only subscribe to CollectionChanged; GL work waits for OnRenderSizeChanged.
        /// Setting Background fires OnBackgroundChanged, so the clear color starts as black.
        /// </summary>
        public GLCanvas()
        {
            Focusable = true;
            Background = Brushes.Black;
            Children = new ObservableCollection<GLSpirit>();
            Layers = new ObservableCollection<GLLayer>();

            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            isinitialized = false;
            isdisposed = false;
            worldtondc = default(MatrixF);
            view = default(MatrixF);
            viewreverse = default(MatrixF);
            shaders = new List<Shader>();
            hittesttree = new GLSpiritHitTestTree2D();
            trananims = new List<GLCanvasTransformAnim>();

            // OnLoaded subscribes to the owning window's StateChanged once.
            Loaded += OnLoaded;
        }
        /// <summary>
        /// The base call runs every time, but isdisposed makes later calls stop after it. The
        /// cleanup runs synchronously on the UI thread through Dispatcher.Invoke, the thread where
        /// the timer, the window events and the context are used.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (isdisposed) return;
            isdisposed = true;
            Dispatcher.Invoke(() =>
            {
                if (!(window is null))
                {
                    window.StateChanged -= Window_StateChanged;
                    window = null;
                }
                if (!(timer is null))
                {
                    timer.Tick -= OnTimerTick;
                    Draverio.Common.App.MW.DisposeDispatcherTimer(timer);
                    timer = null;
                }
                // The context is made current on this thread before it is deleted.
                GL.MakeSureCurrentContext(context);
                GL.DeleteContext(context);
                // Setting Children to null runs OnChildrenChanged for the old collection, which
                // unsubscribes from it, calls DisposeAboutGLContext on each spirit and takes it
                // out of the hit-test tree; only after that is the collection itself disposed and
                // cleared.
                ObservableCollection<GLSpirit> children = Children;
                if (!(children is null))
                {
                    Children = null;
                    children.Dispose();
                    children.Clear();
                }
                // Same for Layers: OnLayersChanged also drops the per-layer Children subscriptions
                // before the layers are disposed and cleared.
                ObservableCollection<GLLayer> layers = Layers;
                if (!(layers is null))
                {
                    Layers = null;
                    layers.Dispose();
                    layers.Clear();
                }
                // The shaders list holds all three programs made in _CreateResource.
                shaders.Dispose();
                shaders.Clear();
                lineshader = null;
                fillshader = null;
            });
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }
        /// <summary>
        /// Routes the change to the virtual instance handler; each dependency property below uses
        /// the same pattern.
        /// </summary>
        private static void OnPropertyChanged_Background(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnBackgroundChanged(e);
        }
        /// <summary>
        /// Only a SolidColorBrush yields a color; any other brush, or null, clears to black. Each 0
        /// to 255 channel is scaled to 0..1 and raised to the power 2.2, turning the sRGB value
        /// into approximately linear light, since GL_FRAMEBUFFER_SRGB is enabled in Initialize; for
        /// example 128 gives about 0.22. Alpha is not read, and Render always clears with alpha 1.
        /// </summary>
        protected virtual void OnBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Background is SolidColorBrush)
            {
                Color color = (Background as SolidColorBrush).Color;
                background_red = (float)Math.Pow((color.R / 255f), 2.2);
                background_green = (float)Math.Pow((color.G / 255f), 2.2);
                background_blue = (float)Math.Pow((color.B / 255f), 2.2);
            }
            else
            {
                background_red = 0f;
                background_green = 0f;
                background_blue = 0f;
            }
        }

        /// <summary>
        /// The setter is private; replacing the whole collection goes through OnChildrenChanged.
        /// </summary>
        public ObservableCollection<GLSpirit> Children
        {
            get { return (ObservableCollection<GLSpirit>)GetValue(ChildrenProperty); }
            private set { SetValue(ChildrenProperty, value); }
        }
        private static void OnPropertyChanged_Children(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnChildrenChanged(e);
        }
        /// <summary>
        /// The context is made current only once it exists. Spirits of the old collection release
        /// their GL data and leave the hit-test tree; spirits of the new one get GL data only if
        /// the context already exists, otherwise InitializeSpirits does it during Initialize, while
        /// hit-test registration happens in both cases. Only spirits whose IsHitTestVisible is true
        /// enter or leave the tree.
        /// </summary>
        protected virtual void OnChildrenChanged(DependencyPropertyChangedEventArgs e)
        {
            if (isinitialized) GL.MakeSureCurrentContext(context);
            if (e.OldValue is ObservableCollection<GLSpirit>)
            {
                ObservableCollection<GLSpirit> children = (ObservableCollection<GLSpirit>)e.OldValue;
                children.CollectionChanged -= OnChildrenCollectionChanged;
                foreach (GLSpirit spirit in children)
                {
                    spirit.DisposeAboutGLContext();
                    if (spirit.IsHitTestVisible) HitTestRemove(spirit);
                }
            }
            if (e.NewValue is ObservableCollection<GLSpirit>)
            {
                ObservableCollection<GLSpirit> children = (ObservableCollection<GLSpirit>)e.NewValue;
                children.CollectionChanged += OnChildrenCollectionChanged;
                foreach (GLSpirit spirit in children)
                {
                    if (isinitialized) spirit.InitializeAfterGLContextEnsured();
                    if (spirit.IsHitTestVisible) HitTestAdd(spirit);
                }
            }
        }

        public ObservableCollection<GLLayer> Layers
        {
            get { return (ObservableCollection<GLLayer>)GetValue(LayersProperty); }
            protected set { SetValue(LayersProperty, value); }
        }
        private static void OnPropertyChanged_Layers(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnLayersChanged(e);
        }
        /// <summary>
        /// Works like OnChildrenChanged one level deeper: it also subscribes to each layer's
        /// Children, so spirits added to a layer later reach OnChildrenInLayerChanged.
        /// </summary>
        protected virtual void OnLayersChanged(DependencyPropertyChangedEventArgs e)
        {
            if (isinitialized) GL.MakeSureCurrentContext(context);
            if (e.OldValue is ObservableCollection<GLLayer>)
            {
                ObservableCollection<GLLayer> layers = (ObservableCollection<GLLayer>)e.OldValue;
                layers.CollectionChanged -= OnLayersCollectionChanged;
                foreach (GLLayer layer in layers)
                {
                    layer.Children.CollectionChanged -= OnChildrenInLayerChanged;
                    foreach (GLSpirit spirit in layer.Children)
                    {
                        spirit.DisposeAboutGLContext();
                        if (spirit.IsHitTestVisible) HitTestRemove(spirit);
                    }
                }
            }
            if (e.NewValue is ObservableCollection<GLLayer>)
            {
                ObservableCollection<GLLayer> layers = (ObservableCollection<GLLayer>)e.NewValue;
                layers.CollectionChanged += OnLayersCollectionChanged;
                foreach (GLLayer layer in layers)
                {
                    layer.Children.CollectionChanged += OnChildrenInLayerChanged;
                    foreach (GLSpirit spirit in layer.Children)
                    {
                        if (isinitialized) spirit.InitializeAfterGLContextEnsured();
                        if (spirit.IsHitTestVisible) HitTestAdd(spirit);
                    }
                }
            }
        }

        public RenderMode RenderMode
        {
            get { return (RenderMode)GetValue(RenderModeProperty); }
            set { SetValue(RenderModeProperty, value); }
        }
        private static void OnPropertyChanged_RenderMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnRenderModeChanged(e);
        }
        protected virtual void OnRenderModeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public ResourceMode ResourceMode
        {
            get { return (ResourceMode)GetValue(ResourceModeProperty); }
            set { SetValue(ResourceModeProperty, value); }
        }
        private static void OnPropertyChanged_ResourceMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnResourceModeChanged(e);
        }
        protected virtual void OnResourceModeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool Aliased
        {
            get { return (bool)GetValue(AliasedProperty); }
            set { SetValue(AliasedProperty, value); }
        }
        private static void OnPropertyChanged_Aliased(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnAliasedChanged(e);
        }
        /// <summary>
        /// Ignored before Initialize, because _CreateResource applies the current value itself.
        /// Aliased false turns GL_LINE_SMOOTH on, true turns it off.
        /// </summary>
        protected virtual void OnAliasedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!isinitialized) return;
            GL.MakeSureCurrentContext(context);
            if (!Aliased) GLFunc.Enable(Define.GL_LINE_SMOOTH);
            else GLFunc.Disable(Define.GL_LINE_SMOOTH);
        }

        public double RenderFrequency
        {
            get { return (double)GetValue(RenderFrequencyProperty); }
            set { SetValue(RenderFrequencyProperty, value); }
        }
        private static void OnPropertyChanged_RenderFrequency(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnRenderFrequencyChanged(e);
        }
        /// <summary>
        /// The interval is 1000 / RenderFrequency milliseconds, so the default of 100 gives 10 ms.
        /// Only an existing timer is updated; a timer created later reads the property when it is
        /// made.
        /// </summary>
        protected virtual void OnRenderFrequencyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!(timer is null)) timer.Interval = TimeSpan.FromMilliseconds(1000 / RenderFrequency);
        }

        /// <summary>
        /// The world-space rectangle currently visible. Each viewport method writes it back from
        /// GetViewport, and its change moves the scroll bars.
        /// </summary>
        public RectF Viewport
        {
            get { return (RectF)GetValue(ViewportProperty); }
            internal set { SetValue(ViewportProperty, value); }
        }
        private static void OnPropertyChanged_Viewport(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnViewportChanged(e);
        }
        protected virtual void OnViewportChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateScroll();
        }

        /// <summary>
        /// Smallest world width and height the view may show; only Width and Height are read.
        /// Default is a 0.00001 square.
        /// </summary>
        public RectF ViewportMininum
        {
            get { return (RectF)GetValue(ViewportMininumProperty); }
            set { SetValue(ViewportMininumProperty, value); }
        }
        private static void OnPropertyChanged_ViewportMininum(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnViewportMininumChanged(e);
        }
        protected virtual void OnViewportMininumChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateScroll();
        }

        /// <summary>
        /// Largest world width and height the view may show, and also the bounds the view is kept
        /// inside; the scroll bars span it. Default is a 10000 square at the origin.
        /// </summary>
        public RectF ViewportMaxinum
        {
            get { return (RectF)GetValue(ViewportMaxinumProperty); }
            set { SetValue(ViewportMaxinumProperty, value); }
        }
        private static void OnPropertyChanged_ViewportMaxinum(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLCanvas) ((GLCanvas)d)?.OnViewportMaxinumChanged(e);
        }
        protected virtual void OnViewportMaxinumChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateScroll();
        }

        /// <summary>
        /// Background defaults to null here, but the constructor sets it to black.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(GLCanvas), new PropertyMetadata(null, OnPropertyChanged_Background));
        public static readonly DependencyProperty ChildrenProperty = DependencyProperty.Register("Children", typeof(ObservableCollection<GLSpirit>), typeof(GLCanvas), new PropertyMetadata(null, OnPropertyChanged_Children));
        public static readonly DependencyProperty LayersProperty = DependencyProperty.Register("Layers", typeof(ObservableCollection<GLLayer>), typeof(GLCanvas), new PropertyMetadata(null, OnPropertyChanged_Layers));
        public static readonly DependencyProperty RenderModeProperty = DependencyProperty.Register("RenderMode", typeof(RenderMode), typeof(GLCanvas), new PropertyMetadata(RenderMode.Sync, OnPropertyChanged_RenderMode));
        public static readonly DependencyProperty ResourceModeProperty = DependencyProperty.Register("ResourceMode", typeof(ResourceMode), typeof(GLCanvas), new PropertyMetadata(ResourceMode.Global, OnPropertyChanged_ResourceMode));
        public static readonly DependencyProperty AliasedProperty = DependencyProperty.Register("Aliased", typeof(bool), typeof(GLCanvas), new PropertyMetadata(false, OnPropertyChanged_Aliased));
        /// <summary>
        /// Renders per second; the timer interval is derived from it.
        /// </summary>
        public static readonly DependencyProperty RenderFrequencyProperty = DependencyProperty.Register("RenderFrequency", typeof(double), typeof(GLCanvas), new PropertyMetadata(100d, OnPropertyChanged_RenderFrequency));
        public static readonly DependencyProperty ViewportProperty = DependencyProperty.Register("Viewport", typeof(RectF), typeof(GLCanvas), new PropertyMetadata(new RectF(), OnPropertyChanged_Viewport));
        public static readonly DependencyProperty ViewportMininumProperty = DependencyProperty.Register("ViewportMininum", typeof(RectF), typeof(GLCanvas), new PropertyMetadata(new RectF(0f, 0f, 0.00001f, 0.00001f), OnPropertyChanged_ViewportMininum));
        public static readonly DependencyProperty ViewportMaxinumProperty = DependencyProperty.Register("ViewportMaxinum", typeof(RectF), typeof(GLCanvas), new PropertyMetadata(new RectF(0f, 0f, 10000f, 10000f), OnPropertyChanged_ViewportMaxinum));

        /// <summary>
        /// DIP-to-device-pixel matrix of the presentation source, read once in Initialize.
        /// </summary>
        public MatrixF TransformToDevice { get { return transformtodevice; } }
        /// <summary>
        /// Pixels per world unit along each axis, taken from the diagonal of view; the absolute
        /// value drops any sign.
        /// </summary>
        public float ScaleX { get { return Math.Abs(view.M11); } }
        public float ScaleY { get { return Math.Abs(view.M22); } }
        public Shader LineShader { get { return lineshader; } }
        public Shader FillShader { get { return fillshader; } }
        public Shader ArrowShader { get { return arrowshader; } }
        /// <summary>
        /// One-element array holding the texture name made in _CreateResource; null before
        /// Initialize.
        /// </summary>
        public uint[] Texture_Dash { get { return texture_dash; } }

        /// <summary>
        /// Runs once. It needs Handle and a PresentationSource, which is why OnRenderSizeChanged
        /// calls it. The context must exist and be current before GLFunc.Init and the state calls;
        /// isinitialized is set as soon as it exists, so handlers running during the remaining
        /// steps treat the context as live.
        /// </summary>
        protected void Initialize()
        {
            if (isinitialized) return;
            transformtodevice = (MatrixF)PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
            context = GL.CreateContextCurrent(Handle);
            isinitialized = true;

            GLFunc.Init();
            // Standard alpha blending (source alpha, one minus source alpha), and sRGB encoding of
            // framebuffer writes, which the linear background color relies on.
            GLFunc.Enable(Define.GL_BLEND);
            GLFunc.Enable(Define.GL_LINE_WIDTH);
            GLFunc.Enable(Define.GL_FRAMEBUFFER_SRGB);
            GLFunc.BlendFunc(Define.GL_SRC_ALPHA, Define.GL_ONE_MINUS_SRC_ALPHA);
            GLFunc.StencilMask(Define.GL_TRUE);

            // Resources first, then the spirits already in Children and Layers, then the scroll
            // popups; the flag asks the timer for a first frame.
            _CreateResource();
            InitializeSpirits();
            InitializeScroll();
            iswaitforrender = true;
        }
        private void _CreateResource()
        {
            GL.MakeSureCurrentContext(context);
            // Each program is built from embedded sources and added to shaders, so Dispose
            // releases it and the uniform-block loop below binds it.
            lineshader = GenShader(_shaders_line);
            fillshader = GenShader(_shaders_fill);
            arrowshader = GenShader(_shaders_arrow);
            shaders.Add(lineshader);
            shaders.Add(fillshader);
            shaders.Add(arrowshader);

            // The dash texture gets repeat wrapping and nearest filtering; no pixel data is
            // uploaded in this class, and the texture is unbound afterwards.
            texture_dash = new uint[1];
            GLFunc.GenTextures(1, texture_dash);
            GLFunc.BindTexture(Define.GL_TEXTURE_2D, texture_dash[0]);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_WRAP_S, Define.GL_REPEAT);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_WRAP_T, Define.GL_REPEAT);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_MIN_FILTER, Define.GL_NEAREST);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_MAG_FILTER, Define.GL_NEAREST);
            GLFunc.BindTexture(Define.GL_TEXTURE_2D, 0);

            if (!Aliased) GLFunc.Enable(Define.GL_LINE_SMOOTH);

            // A 96-byte uniform buffer holding two 48-byte matrices that Render rewrites each
            // frame: worldtondc at offset 0, view at 48. It sits on binding point 0, and each
            // shader's "Matrices" block is pointed at point 0, so one upload serves all three
            // programs.
            matrix = new uint[1];
            GLFunc.GenBuffers(1, matrix);
            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, matrix[0]);
            GLFunc.BufferData(Define.GL_UNIFORM_BUFFER, 96, null, Define.GL_STATIC_DRAW);
            GLFunc.BindBufferBase(Define.GL_UNIFORM_BUFFER, 0, matrix[0]);
            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, 0);
            foreach (Shader shader in shaders) GLFunc.UniformBlockBinding(shader.ID, GLFunc.GetUniformBlockIndex(shader.ID, "Matrices"), 0);
        }
        /// <summary>
        /// Gives each spirit present at startup its GL data; spirits added later go through the
        /// collection-changed handlers.
        /// </summary>
        private void InitializeSpirits()
        {
            GL.MakeSureCurrentContext(context);
            foreach (GLSpirit spirit in Children) spirit.InitializeAfterGLContextEnsured();
            foreach (GLLayer layer in Layers) foreach (GLSpirit spirit in layer.Children) spirit.InitializeAfterGLContextEnsured();
        }
        /// <summary>
        /// Reads each embedded source, picks the stage from the name's ending (vert, frag or geom;
        /// anything else stays Vert), and swaps the "#version 330 core" line for the header from
        /// GL.CreateGLSLHeader before linking the stages for this context.
        /// </summary>
        private Shader GenShader(string[] shaders)
        {
            string head = GL.CreateGLSLHeader();
            List<ShaderSource> ls = new List<ShaderSource>();
            foreach (string shaderpath in shaders)
            {
                using (var sr = new System.IO.StreamReader(Resources.OpenStream(ShaderSourcePrefix, shaderpath)))
                {
                    string source = sr.ReadToEnd();
                    ShaderSource s = null;
                    var type = ShaderType.Vert;
                    if (shaderpath.EndsWith("vert")) type = ShaderType.Vert;
                    if (shaderpath.EndsWith("frag")) type = ShaderType.Frag;
                    if (shaderpath.EndsWith("geom")) type = ShaderType.Geom;
                    s = new ShaderSource(type, source.Replace("#version 330 core", head));
                    ls.Add(s);
                }
            }
            return Shader.GenShader(ls, context);
        }

        /// <summary>
        /// WPF y grows downward, while view maps into a bottom-up pixel space, so y is flipped
        /// against ActualHeight before the inverse view applies; with a height of 600, WPF y 100
        /// becomes 500.
        /// </summary>
        public PointF Wpf2World(PointF p)
        {
            p.Y = (float)ActualHeight - p.Y;
            p = viewreverse.Transform(p);
            return p;
        }
        /// <summary>
        /// The reverse of Wpf2World in reverse order: view first, then the flip.
        /// </summary>
        public PointF World2Wpf(PointF p)
        {
            p = view.Transform(p);
            p.Y = (float)ActualHeight - p.Y;
            return p;
        }
        /// <summary>
        /// Mirrors a rectangle vertically inside the control's height and keeps its size; the
        /// smaller flipped edge becomes Y. Height 600, Y 100, Height 50: edges become 500 and 450,
        /// so Y is 450.
        /// </summary>
        public RectF WpfFlipY(RectF r)
        {
            float top = r.Top;
            float bottom = r.Bottom;
            top = (float)ActualHeight - top;
            bottom = (float)ActualHeight - bottom;
            r = new RectF(r.X, Math.Min(top, bottom), r.Width, r.Height);
            return r;
        }
        /// <summary>
        /// Flip first, then map through the inverse view, matching the point overload.
        /// </summary>
        public RectF Wpf2World(RectF r)
        {
            r = WpfFlipY(r);
            r.Transform(viewreverse);
            return r;
        }
        public RectF World2Wpf(RectF r)
        {
            r.Transform(view);
            r = WpfFlipY(r);
            return r;
        }
        /// <summary>
        /// Three passes: grow to at least ViewportMininum, shrink to at most ViewportMaxinum, then
        /// shift inside ViewportMaxinum. Growing keeps center fixed, as X moves by (center.X - X) *
        /// (s - 1): X 0, Width 10, center 5, minimum width 20 gives s 2, X -5, Width 20, center
        /// still 5. With lockscalexy both axes take the larger growth factor, and in the shrink
        /// pass the smaller one, so the aspect ratio is kept.
        /// </summary>
        public RectF LimitViewport(RectF newviewport, PointF center, bool lockscalexy)
        {
            var mininum = ViewportMininum;
            var maxinum = ViewportMaxinum;
            float scalex = 1f;
            float scaley = 1f;
            if (newviewport.Width < mininum.Width) scalex = mininum.Width / newviewport.Width;
            if (newviewport.Height < mininum.Height) scaley = mininum.Height / newviewport.Height;
            if (lockscalexy) scalex = scaley = Math.Max(scalex, scaley);
            if (scalex > 1f)
            {
                newviewport.X -= (center.X - newviewport.X) * (scalex - 1f);
                newviewport.Width *= scalex;
            }
            if (scaley > 1f)
            {
                newviewport.Y -= (center.Y - newviewport.Y) * (scaley - 1f);
                newviewport.Height *= scaley;
            }

            scalex = 1f;
            scaley = 1f;
            if (newviewport.Width > maxinum.Width) scalex = maxinum.Width / newviewport.Width;
            if (newviewport.Height > maxinum.Height) scaley = maxinum.Height / newviewport.Height;
            if (lockscalexy) scalex = scaley = Math.Min(scalex, scaley);
            if (scalex < 1f)
            {
                newviewport.X += (center.X - newviewport.X) * (1f - scalex);
                newviewport.Width *= scalex;
            }
            if (scaley < 1f)
            {
                newviewport.Y -= (center.Y - newviewport.Y) * (1f - scaley);
                newviewport.Height *= scaley;
            }

            // Moves without resizing; the right and bottom checks come after the left and top
            // ones, so they decide when both apply.
            if (newviewport.Left < maxinum.Left) newviewport.X = maxinum.X;
            if (newviewport.Right > maxinum.Right) newviewport.X = maxinum.Right - newviewport.Width;
            if (newviewport.Top < maxinum.Top) newviewport.Y = maxinum.Y;
            if (newviewport.Bottom > maxinum.Bottom) newviewport.Y = maxinum.Bottom - newviewport.Height;

            return newviewport;
        }
        /// <summary>
        /// Limits around the rectangle's own center with the aspect ratio locked.
        /// </summary>
        public RectF LimitViewport(RectF newviewport)
        {
            return LimitViewport(newviewport, newviewport.Center, true);
        }
        /// <summary>
        /// Maps the control's full area, 0,0 to ActualWidth,ActualHeight, into world space.
        /// </summary>
        public RectF GetViewport()
        {
            return Wpf2World(new RectF(0, 0, (float)ActualWidth, (float)ActualHeight));
        }
        /// <summary>
        /// Fits view so the limited rectangle fills the control exactly. Each axis is a
        /// two-equation linear system pairing a world edge with a pixel edge; rx[0] and ry[0]
        /// become the scales, rx[1] and ry[1] the offsets. Left 100, Right 300, ActualWidth 400
        /// gives scale 2 and offset -200, so 100 maps to 0 and 300 to 400. The axes are solved
        /// separately, so the aspect ratio may change.
        /// </summary>
        public void SetViewport(RectF newviewport)
        {
            newviewport = LimitViewport(newviewport);
            float x1 = newviewport.Left, x2 = newviewport.Right;
            float y1 = newviewport.Top, y2 = newviewport.Bottom;
            float xx1 = 0, xx2 = (float)ActualWidth;
            float yy1 = 0, yy2 = (float)ActualHeight;

            Draverio.Common.Maths.GaussLinear linearx = new Common.Maths.GaussLinear(new double[][] { new double[] { x1, 1, -xx1 }, new double[] { x2, 1, -xx2 } });
            Draverio.Common.Maths.GaussLinear lineary = new Common.Maths.GaussLinear(new double[][] { new double[] { y1, 1, -yy1 }, new double[] { y2, 1, -yy2 } });
            var rx = linearx.Caculate();
            var ry = lineary.Caculate();
            view = new MatrixF((float)rx[0], 0, 0, (float)ry[0], (float)rx[1], (float)ry[1]);

            IvViewportTransformed();
            Viewport = GetViewport();
        }
        /// <summary>
        /// When the control has area, builds a rectangle at origin sized ActualWidth * scalex by
        /// ActualHeight * scaley, limits it, and reads origin and scale back from the result;
        /// otherwise the arguments are used as given. The diagonal of view then takes the scales
        /// and the offsets are -origin * scale, so origin lands on pixel 0.
        /// </summary>
        public void SetViewport(PointF origin, float scalex, float scaley)
        {
            if (ActualWidth > 1 && ActualHeight > 1)
            {
                float width = (float)ActualWidth * scalex;
                float height = (float)ActualHeight * scaley;
                RectF target = new RectF(origin.X, origin.Y, width, height);
                target = LimitViewport(target);
                origin = target.TopLeft;
                scalex = target.Width / (float)ActualWidth;
                scaley = target.Height / (float)ActualHeight;
            }

            view.M11 = scalex;
            view.M22 = scaley;
            view.OffsetX = -origin.X * scalex;
            view.OffsetY = -origin.Y * scaley;

            IvViewportTransformed();
            Viewport = GetViewport();
        }
        public void SetViewport(PointF origin, float scale)
        {
            SetViewport(origin, scale, scale);
        }
        /// <summary>
        /// Pans without changing scale: origin is clamped so the current viewport size stays inside
        /// ViewportMaxinum. With a maximum X range of 0..10000 and width 500, origin.X 9800 becomes
        /// 9500.
        /// </summary>
        public void SetViewport(PointF origin)
        {
            RectF maxinum = ViewportMaxinum;
            RectF viewport = Viewport;
            origin.X = Math.Max(origin.X, maxinum.X);
            origin.X = Math.Min(origin.X, maxinum.Right - viewport.Width);
            origin.Y = Math.Max(origin.Y, maxinum.Y);
            origin.Y = Math.Min(origin.Y, maxinum.Bottom - viewport.Height);

            view.OffsetX = -origin.X * view.M11;
            view.OffsetY = -origin.Y * view.M22;

            IvViewportTransformed();
            Viewport = GetViewport();
        }
        public void ScaleViewport(float scale)
        {
            ScaleViewport(scale, scale);
        }
        public void ScaleViewport(float scalex, float scaley)
        {
            ScaleViewportAt(Viewport.Center, scalex, scaley);
        }
        /// <summary>
        /// Scale is pixels per world unit, so the visible world width is activew / scalex. If it
        /// falls below the minimum, both scales are multiplied by visible / minimum: 800 px at
        /// scalex 100 shows 8 units; a minimum of 20 gives a factor of 0.4, scalex 40 and 20 units
        /// shown. A view wider than the maximum uses a factor above 1 instead. The same factor on
        /// both axes keeps their ratio. Nothing happens while the control is under 1 pixel in
        /// either direction.
        /// </summary>
        public void ScaleViewportAt(PointF center, float scalex, float scaley)
        {
            RectF mininum = ViewportMininum;
            RectF maxinum = ViewportMaxinum;
            float activew = (float)ActualWidth;
            float activeh = (float)ActualHeight;
            float defactor = 1f;
            if (activew < 1 || activeh < 1) return;
            if (activew * (1 / scalex) < mininum.Width) defactor = Math.Min(defactor, (activew * (1 / scalex) / mininum.Width));
            if (activeh * (1 / scaley) < mininum.Height) defactor = Math.Min(defactor, (activeh * (1 / scaley) / mininum.Height));
            if (defactor != 1f)
            {
                scalex *= defactor;
                scaley *= defactor;
            }
            defactor = 1f;
            if (activew * (1 / scalex) > maxinum.Width) defactor = Math.Max(defactor, (activew * (1 / scalex) / maxinum.Width));
            if (activeh * (1 / scaley) > maxinum.Height) defactor = Math.Max(defactor, (activeh * (1 / scaley) / maxinum.Height));
            if (defactor != 1f)
            {
                scalex *= defactor;
                scaley *= defactor;
            }
            // Clamps center so half the visible extent stays inside ViewportMaxinum on each side;
            // the right and top checks come last and decide when both edges overflow.
            if (center.X - activew * (1 / scalex) * 0.5f < maxinum.Left) center.X = maxinum.Left + activew * (1 / scalex) * 0.5f;
            if (center.X + activew * (1 / scalex) * 0.5f > maxinum.Right) center.X = maxinum.Right - activew * (1 / scalex) * 0.5f;
            if (center.Y - activeh * (1 / scaley) * 0.5f < maxinum.Top) center.Y = maxinum.Top + activeh * (1 / scaley) * 0.5f;
            if (center.Y + activeh * (1 / scaley) * 0.5f > maxinum.Bottom) center.Y = maxinum.Bottom - activeh * (1 / scaley) * 0.5f;

            // Offsets equal minus the visible left or top edge times the scale, so center lands in
            // the middle of the control.
            view.M11 = scalex;
            view.M22 = scaley;
            view.OffsetX = -(center.X - activew * (1 / scalex) * 0.5f) * scalex;
            view.OffsetY = -(center.Y - activeh * (1 / scaley) * 0.5f) * scaley;

            IvViewportTransformed();
            Viewport = GetViewport();
        }

        /// <summary>
        /// Does nothing before Initialize or after Dispose. Clears color, depth and stencil,
        /// uploads both matrices into the uniform buffer, then draws Children followed by each
        /// layer's children, so later spirits paint over earlier ones. Face culling is on only
        /// while spirits draw. SwapBuffers presents through the context's device context.
        /// </summary>
        public void Render()
        {
            if (!isinitialized) return;
            if (isdisposed) return;
            GL.MakeSureCurrentContext(context);
            GLFunc.ClearColor(background_red, background_green, background_blue, 1f);
            GLFunc.ClearStencil(0);
            GLFunc.Clear(Define.GL_COLOR_BUFFER_BIT | Define.GL_DEPTH_BUFFER_BIT | Define.GL_STENCIL_BUFFER_BIT);

            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, matrix[0]);
            GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, 0, 48, worldtondc.GetData(true));
            GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, 48, 48, view.GetData(true));

            GLFunc.Enable(Define.GL_CULL_FACE);
            foreach (GLSpirit spirit in Children) spirit.Draw();
            foreach (GLLayer layer in Layers) foreach (GLSpirit spirit in layer.Children) spirit.Draw();
            GLFunc.Disable(Define.GL_CULL_FACE);

            GLFunc.Enable(Define.GL_STENCIL_TEST);
            fillshader.Use();
            GLFunc.Disable(Define.GL_STENCIL_TEST);

            GLFunc.SwapBuffers(context.HDC);
        }
        /// <summary>
        /// Only sets the flag; the next timer tick draws, so several requests between ticks produce
        /// one frame, and none while the control is hidden and no timer exists.
        /// </summary>
        public void RenderAsync()
        {
            iswaitforrender = true;
        }

        /// <summary>
        /// Fills a new list from the hit-test tree for the region, passing pts_unique and
        /// max_capacity to the tree.
        /// </summary>
        public IList<GLPart2D> HitTest(RectF region, bool pts_unique, int max_capacity)
        {
            List<GLPart2D> ret = new List<GLPart2D>();
            hittesttree.HitTest(ret, region, pts_unique, max_capacity);
            return ret;
        }
        /// <summary>
        /// Add and Remove return the tree to keep, which may be a different object from the
        /// previous one.
        /// </summary>
        internal void HitTestAdd(GLSpirit spirit)
        {
            hittesttree = hittesttree.Add(spirit);
        }
        internal void HitTestRemove(GLSpirit spirit)
        {
            hittesttree = hittesttree.Remove(spirit);
        }

        /// <summary>
        /// Adds the visual as a visual child of this element; InitializeScroll attaches the popups
        /// this way.
        /// </summary>
        public void AttachVisual(Visual visual)
        {
            this.AddVisualChild(visual);
        }
        public void DetachVisual(Visual visual)
        {
            this.RemoveVisualChild(visual);
        }

        /// <summary>
        /// Creates a visible child window of class "static" with zero size inside the parent HWND;
        /// Initialize creates the GL context on this Handle.
        /// </summary>
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            var wnd = Win32Helper.CreateWindowEx(0, "static", "", Win32Helper.WS_CHILD | Win32Helper.WS_VISIBLE | Win32Helper.WS_CLIPCHILDREN | Win32Helper.WS_CLIPSIBLINGS, 0, 0, 0, 0, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, 0);
            return new HandleRef(this, wnd);
        }
        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            Win32Helper.DestroyWindow(hwnd.Handle);
        }
        /// <summary>
        /// WM_PAINT is validated with BeginPaint and EndPaint so Windows stops resending it, and
        /// the frame is drawn on the next tick through the flag. The message still goes on to the
        /// base handler.
        /// </summary>
        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (!isdisposed && msg == Win32Helper.WM_PAINT)
            {
                PAINTSTRUCT ps = new PAINTSTRUCT(32);
                Win32Helper.BeginPaint(Handle, ref ps);
                Win32Helper.EndPaint(Handle, ref ps);
                iswaitforrender = true;
            }
            return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }

        /// <summary>
        /// Two ScrollBars, each inside a PopupNotTop placed relative to this canvas. Their value
        /// changes go to OnVerticalScrollChanged and OnHorizontalScrollChanged, and the popups open
        /// only while the canvas is visible; OnPropertyChanged keeps this in sync later.
        /// </summary>
        protected void InitializeScroll()
        {
            vspopup = new PopupNotTop();
            hspopup = new PopupNotTop();
            vscroll = new ScrollBar();
            hscroll = new ScrollBar();
            vscroll.Orientation = Orientation.Vertical;
            hscroll.Orientation = Orientation.Horizontal;
            vscroll.VerticalAlignment = VerticalAlignment.Stretch;
            hscroll.HorizontalAlignment = HorizontalAlignment.Stretch;
            vscroll.ValueChanged += OnVerticalScrollChanged;
            hscroll.ValueChanged += OnHorizontalScrollChanged;
            vspopup.Placement = PlacementMode.Relative;
            hspopup.Placement = PlacementMode.Relative;
            vspopup.Child = vscroll;
            hspopup.Child = hscroll;
            vspopup.AllowsTransparency = true;
            hspopup.AllowsTransparency = true;
            UpdateScroll();
            AttachVisual(vspopup);
            AttachVisual(hspopup);
            vspopup.IsOpen = this.IsVisible;
            hspopup.IsOpen = this.IsVisible;
        }
        /// <summary>
        /// Does nothing before InitializeScroll. vschanging and hschanging are true while Value is
        /// written, so the ValueChanged handlers skip these writes instead of calling SetViewport
        /// back. Bars are 20 units thick along the right and bottom edges, with lengths of at least
        /// 16. The random offset, below 0.0001, differs on each call, so the popup offset always
        /// changes.
        /// </summary>
        public void UpdateScroll()
        {
            if (!(vspopup is null) && !(vscroll is null))
            {
                vschanging = true;
                vspopup.HorizontalOffset = this.ActualWidth - 20;
                vspopup.VerticalOffset = new Random().NextDouble() * 0.0001;
                vspopup.Width = 20;
                vspopup.Height = Math.Max(16, this.ActualHeight - 20);
                // When the whole maximum height is visible, the bar is disabled with ViewportSize
                // MaxValue and Value 0. Otherwise Value runs over the ScrollBar's default 0..1
                // range, and the thumb size is visible / (maximum - visible).
                if (Viewport.Height >= ViewportMaxinum.Height)
                {
                    vscroll.IsEnabled = false;
                    vscroll.ViewportSize = double.MaxValue;
                    vscroll.Value = 0;
                }
                else
                {
                    vscroll.IsEnabled = true;
                    vscroll.ViewportSize = (double)(Viewport.Height / (ViewportMaxinum.Height - Viewport.Height));
                    // Value is inverted: a viewport at the lowest world Y gives 1, the bottom of
                    // the track. With a maximum height of 10000, viewport height 2000 and Y 4000,
                    // the fraction is 0.5 and Value is 0.5.
                    vscroll.Value = (double)(1f - Math.Max(0f, Math.Min(1f, (Viewport.Y - ViewportMaxinum.Y) / (ViewportMaxinum.Height - Viewport.Height))));
                }
                vschanging = false;
            }
            if (!(hspopup is null) && !(hscroll is null))
            {
                hschanging = true;
                hspopup.HorizontalOffset = new Random().NextDouble() * 0.0001;
                hspopup.VerticalOffset = this.ActualHeight - 20;
                hspopup.Width = Math.Max(16, this.ActualWidth - 20);
                hspopup.Height = 20;
                if (Viewport.Width >= ViewportMaxinum.Width)
                {
                    hscroll.IsEnabled = false;
                    hscroll.ViewportSize = double.MaxValue;
                    hscroll.Value = 0;
                }
                else
                {
                    hscroll.IsEnabled = true;
                    hscroll.ViewportSize = (double)(Viewport.Width / (ViewportMaxinum.Width - Viewport.Width));
                    // The horizontal bar is not inverted: a viewport at the left of the maximum
                    // gives 0.
                    hscroll.Value = (double)(Math.Max(0f, Math.Min(1f, (Viewport.X - ViewportMaxinum.X) / (ViewportMaxinum.Width - Viewport.Width))));
                }
                hschanging = false;
            }
        }

        /// <summary>
        /// One slot per animation kind, indexed by the integer value of anim.E; the list grows with
        /// nulls to fit. A new animation of a kind replaces a running one and restarts at Tick 0,
        /// and OnTimerTick consumes it.
        /// </summary>
        public void AnimationPlay(GLCanvasTransformAnim anim)
        {
            int i = (int)anim.E;
            while (trananims.Count() <= i) trananims.Add(null);
            anim.Tick = 0;
            trananims[i] = anim;
        }

        /// <summary>
        /// Makes this canvas's context current for outside GL calls; does nothing before
        /// Initialize.
        /// </summary>
        public void ActiveContext()
        {
            if (!isinitialized) return;
            GL.MakeSureCurrentContext(context);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
        /// <summary>
        /// Must follow each change to view: recomputes viewreverse, which Wpf2World uses, as its
        /// inverse, and asks for a frame.
        /// </summary>
        protected void IvViewportTransformed()
        {
            viewreverse = view;
            viewreverse.Invert();
            iswaitforrender = true;
        }
        /// <summary>
        /// Loaded can fire more than once; the check keeps a single StateChanged subscription.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (window != null) return;
            window = Window.GetWindow(this);
            if (!(window is null)) window.StateChanged += Window_StateChanged;
        }
        /// <summary>
        /// IsVisible drives three things: the popups open or close with it, the ancestor window's
        /// LocationChanged is subscribed so popups are repositioned, and the render timer is
        /// created on becoming visible, unless one exists, and disposed on becoming hidden.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (!(hspopup is null)) hspopup.IsOpen = this.IsVisible;
                if (!(vspopup is null)) vspopup.IsOpen = this.IsVisible;

                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    ancwindow = Window.GetWindow(this);
                    if (!(ancwindow is null)) ancwindow.LocationChanged += OnAncWindowLocationChanged;
                    if (!(timer is null)) return;
                    timer = Draverio.Common.App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    timer.Interval = TimeSpan.FromMilliseconds(1000 / RenderFrequency);
                    timer.Tick += OnTimerTick;
                    timer.Start();
                }
                if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                {
                    if (!(ancwindow is null)) ancwindow.LocationChanged -= OnAncWindowLocationChanged;
                    ancwindow = null;
                    if (timer is null) return;
                    timer.Tick -= OnTimerTick;
                    Draverio.Common.App.MW.DisposeDispatcherTimer(timer);
                    timer = null;
                }
            }
        }
        /// <summary>
        /// Picks the running animation of each kind. Moves apply first, panning Viewport.TopLeft by
        /// the step values through SetViewport(PointF), which keeps the view in bounds. Scaling
        /// then adds the step to the current ScaleX or ScaleY and moves the center toward the
        /// animation's Center by (Tick + 1) / (LinearTime + StopTime): with LinearTime 8 and
        /// StopTime 2, Tick 0 moves 10% of the way and Tick 9 reaches it.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            GLCanvasTransformAnim moveX = null, moveY = null, scaleX = null, scaleY = null;
            for (int i = 0; i < trananims.Count(); i++)
            {
                GLCanvasTransformAnim anim = trananims[i];
                if (anim is null) continue;
                switch (anim.E)
                {
                    case Enum_GLCanvasTransformAnim.MoveX: moveX = anim; break;
                    case Enum_GLCanvasTransformAnim.MoveY: moveY = anim; break;
                    case Enum_GLCanvasTransformAnim.ScaleX: scaleX = anim; break;
                    case Enum_GLCanvasTransformAnim.ScaleY: scaleY = anim; break;
                }
            }
            if (!(moveX is null) && !(moveY is null)) SetViewport(Viewport.TopLeft + new VectorF(moveX.GetStepValue(), moveY.GetStepValue()));
            else if (!(moveX is null)) SetViewport(Viewport.TopLeft + new VectorF(moveX.GetStepValue(), 0));
            else if (!(moveY is null)) SetViewport(Viewport.TopLeft + new VectorF(0, moveY.GetStepValue()));
            if (!(scaleX is null) && !(scaleY is null)) ScaleViewportAt(Viewport.Center + (scaleX.Center - Viewport.Center) * ((float)(scaleX.Tick + 1) / (scaleX.LinearTime + scaleX.StopTime)), ScaleX + scaleX.GetStepValue(), ScaleY + scaleY.GetStepValue());
            else if (!(scaleX is null)) ScaleViewportAt(Viewport.Center + (scaleX.Center - Viewport.Center) * ((float)(scaleX.Tick + 1) / (scaleX.LinearTime + scaleX.StopTime)), ScaleX + scaleX.GetStepValue(), ScaleY);
            else if (!(scaleY is null)) ScaleViewportAt(Viewport.Center + (scaleY.Center - Viewport.Center) * ((float)(scaleY.Tick + 1) / (scaleY.LinearTime + scaleY.StopTime)), ScaleX, ScaleY + scaleY.GetStepValue());
            // Ticks advance after being applied; an animation is dropped once Tick reaches
            // LinearTime + StopTime, so it runs that many ticks.
            for (int i = 0; i < trananims.Count(); i++)
            {
                GLCanvasTransformAnim anim = trananims[i];
                if (anim is null) continue;
                if (++anim.Tick >= anim.LinearTime + anim.StopTime) trananims[i] = null;
            }
            // The flag is cleared before Render, so requests made during drawing wait for the next
            // tick.
            if (iswaitforrender)
            {
                iswaitforrender = false;
                Render();
            }
        }
        /// <summary>
        /// A Transparent brush, unlike null, makes the whole area count for WPF hit testing.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            ctx.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }
        /// <summary>
        /// Besides the layout updates, this is where Initialize runs, on the first size change;
        /// initialized records whether this is that first pass. worldtondc maps pixel space
        /// 0..width to -1..1 by scaling with 2 / width and shifting by -1: with width 800, 400 maps
        /// to 0 and 800 to 1. The GL viewport uses device pixels: 800 DIPs at an M11 of 1.5 gives
        /// 1200. The line shader receives the size in DIPs.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
            UpdateScroll();
            Viewport = GetViewport();

            bool initialized = isinitialized;
            float actualWidth = (float)sizeInfo.NewSize.Width;
            float actualHeight = (float)sizeInfo.NewSize.Height;
            Initialize();

            GL.MakeSureCurrentContext(context);
            worldtondc = default(MatrixF);
            worldtondc.Scale(2f / actualWidth, 2f / actualHeight);
            worldtondc.Translate(-1, -1);
            viewwidth = (int)(actualWidth * transformtodevice.M11);
            viewheight = (int)(actualHeight * transformtodevice.M22);
            GLFunc.Viewport(0, 0, viewwidth, viewheight);
            lineshader.Use();
            lineshader.SetVec2("screenSize", 1, new float[] { actualWidth, actualHeight });
            // First pass only: registers in ActivitiesList, sets Aliased to the opposite of the
            // global AntiAliased setting, and calls ScaleViewportAt at the current center and
            // scale so the minimum and maximum limits apply to the initial view.
            if (!initialized)
            {
                if (!ActivitiesList.Contains(this)) ActivitiesList.Add(this);
                Aliased = !Draverio.Common.App.MC.GS.AntiAliased;
                ScaleViewportAt(Viewport.Center, ScaleX, ScaleY);
            }
            iswaitforrender = true;
        }
        /// <summary>
        /// Removed items are handled before added ones, so a Replace releases the old spirit before
        /// initializing the new one; each change asks for a frame.
        /// </summary>
        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isinitialized) GL.MakeSureCurrentContext(context);
            if (!(e.OldItems is null))
            {
                foreach (GLSpirit spirit in e.OldItems)
                {
                    spirit.DisposeAboutGLContext();
                    if (spirit.IsHitTestVisible) HitTestRemove(spirit);
                }
            }
            if (!(e.NewItems is null))
            {
                foreach (GLSpirit spirit in e.NewItems)
                {
                    if (isinitialized) spirit.InitializeAfterGLContextEnsured();
                    if (spirit.IsHitTestVisible) HitTestAdd(spirit);
                }
            }
            iswaitforrender = true;
        }
        /// <summary>
        /// Mirrors OnChildrenCollectionChanged at layer level, moving the per-layer Children
        /// subscription along with each layer.
        /// </summary>
        private void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isinitialized) GL.MakeSureCurrentContext(context);
            if (!(e.OldItems is null))
            {
                foreach (GLLayer layer in e.OldItems)
                {
                    layer.Children.CollectionChanged -= OnChildrenInLayerChanged;
                    foreach (GLSpirit spirit in layer.Children)
                    {
                        spirit.DisposeAboutGLContext();
                        if (spirit.IsHitTestVisible) HitTestRemove(spirit);
                    }
                }
            }
            if (!(e.NewItems is null))
            {
                foreach (GLLayer layer in e.NewItems)
                {
                    layer.Children.CollectionChanged += OnChildrenInLayerChanged;
                    foreach (GLSpirit spirit in layer.Children)
                    {
                        if (isinitialized) spirit.InitializeAfterGLContextEnsured();
                        if (spirit.IsHitTestVisible) HitTestAdd(spirit);
                    }
                }
            }
            iswaitforrender = true;
        }
        /// <summary>
        /// Shared by every layer's Children; sender is not read, so spirits are handled the same
        /// whichever layer changed.
        /// </summary>
        private void OnChildrenInLayerChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isinitialized) GL.MakeSureCurrentContext(context);
            if (!(e.OldItems is null))
            {
                foreach (GLSpirit spirit in e.OldItems)
                {
                    spirit.DisposeAboutGLContext();
                    if (spirit.IsHitTestVisible) HitTestRemove(spirit);
                }
            }
            if (!(e.NewItems is null))
            {
                foreach (GLSpirit spirit in e.NewItems)
                {
                    if (isinitialized) spirit.InitializeAfterGLContextEnsured();
                    if (spirit.IsHitTestVisible) HitTestAdd(spirit);
                }
            }
            iswaitforrender = true;
        }
        /// <summary>
        /// Reverses the vertical mapping of UpdateScroll: with a maximum of 0..10000, viewport
        /// height 2000 and value 0.5, Y is 10000 - 4000 - 2000 = 4000, the Y that gives 0.5 there.
        /// </summary>
        private void OnVerticalScrollChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (vschanging) return;
            SetViewport(new RectF(Viewport.X, (float)(ViewportMaxinum.Bottom - (ViewportMaxinum.Height - Viewport.Height) * e.NewValue - Viewport.Height), Viewport.Width, Viewport.Height));
        }
        /// <summary>
        /// Reverses the horizontal mapping: with a maximum width of 10000, viewport width 2000 and
        /// value 0.5, X is 4000.
        /// </summary>
        private void OnHorizontalScrollChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (hschanging) return;
            SetViewport(new RectF((float)(ViewportMaxinum.X + (ViewportMaxinum.Width - Viewport.Width) * e.NewValue), Viewport.Y, Viewport.Width, Viewport.Height));
        }
        /// <summary>
        /// When the ancestor window moves, the popups are repositioned.
        /// </summary>
        private void OnAncWindowLocationChanged(object sender, EventArgs e)
        {
            UpdateScroll();
        }
        /// <summary>
        /// Minimizing saves Visibility and collapses the canvas, which through IsVisible stops the
        /// timer and closes the popups. Any other state restores the saved value 200 ms later on a
        /// worker task, handed back to the UI thread with Dispatcher.Invoke. last_visibility is
        /// cleared first, so a second non-minimized change does not restore again.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (window is null) return;
            if (window.WindowState == WindowState.Minimized)
            {
                last_visibility = Visibility;
                Visibility = Visibility.Collapsed;
            }
            else if (last_visibility.HasValue)
            {
                var restored = last_visibility.Value;
                last_visibility = null;
                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(200);
                    this.Dispatcher.Invoke(() =>
                    {
                        this.Visibility = restored;
                    });
                });
            }
        }

        /// <summary>
        /// True once the context exists; the handlers check it before any GL call.
        /// </summary>
        private bool isinitialized;
        private bool isdisposed;
        /// <summary>
        /// Frame request consumed by OnTimerTick.
        /// </summary>
        private bool iswaitforrender;
        private ContextHandle context;
        private DispatcherTimer timer;
        private Window window;
        /// <summary>
        /// Visibility saved while the window is minimized; null otherwise.
        /// </summary>
        private Visibility? last_visibility;
        /// <summary>
        /// Linear clear color computed by OnBackgroundChanged.
        /// </summary>
        private float background_red, background_green, background_blue;
        private MatrixF transformtodevice;
        /// <summary>
        /// Pixel-to-NDC matrix, uploaded at uniform offset 0.
        /// </summary>
        private MatrixF worldtondc;
        /// <summary>
        /// view maps world to bottom-up pixel coordinates and is uploaded at offset 48; viewreverse
        /// is its inverse, kept current by IvViewportTransformed.
        /// </summary>
        private MatrixF view, viewreverse;
        /// <summary>
        /// One-element array holding the uniform buffer name.
        /// </summary>
        private uint[] matrix;
        private int viewwidth, viewheight;
        private Shader lineshader, fillshader, arrowshader;
        private List<Shader> shaders;
        private uint[] texture_dash;
        private uint[] texture_msaa;
        /// <summary>
        /// Replaced by the results of Add and Remove.
        /// </summary>
        private GLSpiritHitTestTree2D hittesttree;
        /// <summary>
        /// Window whose LocationChanged is subscribed while visible; separate from window, which
        /// holds the StateChanged subscription from OnLoaded.
        /// </summary>
        private Window ancwindow;
        private PopupNotTop hspopup, vspopup;
        private ScrollBar hscroll, vscroll;
        /// <summary>
        /// True while UpdateScroll writes Value, so the scroll handlers skip those writes.
        /// </summary>
        private bool hschanging, vschanging;
        /// <summary>
        /// Indexed by the animation kind's integer value; null marks an idle slot.
        /// </summary>
        private List<GLCanvasTransformAnim> trananims;
    }
}
