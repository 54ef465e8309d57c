/*
 * Hosts an OpenGL child window inside WPF and draws a list of 3D spirits through a shared camera.
 * Initialize runs on the first size change: it creates the context, compiles the shaders,
 * allocates two uniform buffers (camera matrices at binding point 0, lights at point 1) and starts
 * a 10 ms timer. Drawing is lazy: RenderAsync and WM_PAINT only raise a flag, and the next timer
 * tick draws once and clears it. The camera calls UpdateCamera after it changes, which uploads the
 * matrices and light and asks for a draw. Mouse handlers raise the GLMouse events first and then
 * move the camera unless a handler set Flags to refuse it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Spirits._3D;

namespace Draverio.GL.Canvas._3D
{
    /// <summary>
    /// Each value is its own bit, so handlers can combine several with | and the canvas tests them
    /// with a mask.
    /// </summary>
    [Flags]
    public enum Enum_GLCanvas3DMouseEventFlags
    {
        None = 0,
        /// <summary>
        /// The canvas does no camera work for this event.
        /// </summary>
        Canceled = 1,
        /// <summary>
        /// The press starts no camera drag.
        /// </summary>
        No_Move_Accept = 2,
        /// <summary>
        /// The wheel does not move the camera.
        /// </summary>
        No_Wheel_Accept = 4,
    }

    /// <summary>
    /// A handler writes Flags, and the canvas reads them back right after raising the event to
    /// decide whether it still moves the camera.
    /// </summary>
    public class GLCanvas3DMouseEventArgs : EventArgs
    {
        public GLCanvas3DMouseEventArgs(MouseEventArgs mouse)
        {
            Mouse = mouse;
        }

        public MouseEventArgs Mouse { get; }

        public Enum_GLCanvas3DMouseEventFlags Flags { get; set; }
    }

    /// <summary>
    /// The 3D canvas: a GL window hosting 3D spirits seen through a GLCamera. Dragging with the
    /// left button turns the camera around RotateAt, with the right button moves it sideways, and
    /// the wheel moves it toward its target; CameraVelocities[0] is the length of one step. The
    /// GLMouse events come first and may turn that off through their Flags.
    /// </summary>
    public class GLCanvas3D : HwndHost, IGLContext, INotifyPropertyChanged
    {
        /// <summary>
        /// GenShader puts this in front of a file name such as "Default.vert" to open the embedded
        /// shader source.
        /// </summary>
        private const string ShaderSourcePrefix = "Draverio.GL._3D.Shaders.";
        /// <summary>
        /// The lights buffer is allocated with this many bytes, all zero, so the light count reads
        /// zero until UpdateLights writes one.
        /// </summary>
        private const int LightsBlockSize = 2256;
        /// <summary>
        /// UpdateLights writes four ints here; the first two are 1 when the camera light is on and
        /// 0 otherwise.
        /// </summary>
        private const int LightsCountOffset = 2240;
        /// <summary>
        /// UpdateLights writes the camera light's view direction here, followed by two groups of
        /// four floats.
        /// </summary>
        private const int DirLightOffset = 160;

        /// <summary>
        /// iswaitforrender is set by RenderAsync and WM_PAINT and cleared by the timer tick, so
        /// many requests in one 10 ms interval lead to a single Render.
        /// </summary>
        private bool isinitialized, isdisposed, iswaitforrender, cameralight;
        private ContextHandle context;
        private DispatcherTimer timer;
        /// <summary>
        /// line2dshader and fill2dshader are built from the same two files but are separate
        /// programs, and each gets its own screenSize.
        /// </summary>
        private Shader defaultshader, uniformcolor3dshader, lineshader, line2dshader, fill2dshader;
        /// <summary>
        /// Every program from GenShader is kept here so Dispose can free them all.
        /// </summary>
        private List<Shader> shaders = new List<Shader>();
        /// <summary>
        /// Index 0 holds three 64-byte matrices (view at 0, projection at 64, combined at 128);
        /// index 1 holds the lights.
        /// </summary>
        private uint[] uniformblockobj;
        private uint[] texture_dash;
        private MatrixF transformtodevice = MatrixF.Identity;
        /// <summary>
        /// Null when no drag is running; during a drag it holds the last pointer position, so each
        /// move applies only the change since the previous one.
        /// </summary>
        private Point? dragstart;
        private MouseButton dragbutton;

        public GLCanvas3D()
        {
            // Focusable lets the host take keyboard focus.
            Focusable = true;
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            Children = new ObservableCollection<GLSpirit3D>();
            // Hooking the collection here means spirits added before or after the context exists
            // are both handled: Initialize covers the first, this handler the second.
            Children.CollectionChanged += OnChildrenCollectionChanged;
            Camera = new GLCamera(this);
        }

        public ObservableCollection<GLSpirit3D> Children { get; }

        public GLCamera Camera { get; }

        public ContextHandle Context => context;

        public MatrixF TransformToDevice => transformtodevice;

        public uint[] Texture_Dash => texture_dash;

        public Shader DefaultShader => defaultshader;

        public Shader UniformColor3DShader => uniformcolor3dshader;

        public Shader LineShader => lineshader;

        public Shader Line2DShader => line2dshader;

        public Shader Fill2DShader => fill2dshader;

        /// <summary>
        /// The axis the left-button drag turns the camera around.
        /// </summary>
        public Vector3F RotateAt { get; set; } = new Vector3F(0, 0, 1);

        /// <summary>
        /// [0]: the distance of one wheel or drag step; [1]: the degrees a drag turns per pixel.
        /// </summary>
        public float[] CameraVelocities { get; } = new float[] { 1f, 0.5f };

        /// <summary>
        /// The hidden level the spirits also draw their hit-test codes into, when one is given.
        /// </summary>
        public GLHitTestLevel3D HitTestLevel3D { get; set; }

        /// <summary>
        /// The size of the GL viewport in device pixels.
        /// </summary>
        public SizeF ViewportSize
        {
            get { return (SizeF)GetValue(ViewportSizeProperty); }
            private set { SetValue(ViewportSizeProperty, value); }
        }
        /// <summary>
        /// The callback forwards every change of the value to ViewportSizeChanged; the setter is
        /// private, so only OnRenderSizeChanged sets it.
        /// </summary>
        public static readonly DependencyProperty ViewportSizeProperty = DependencyProperty.Register(nameof(ViewportSize), typeof(SizeF), typeof(GLCanvas3D), new PropertyMetadata(new SizeF(), (d, e) => ((GLCanvas3D)d).ViewportSizeChanged?.Invoke(d, e)));

        public event DependencyPropertyChangedEventHandler ViewportSizeChanged;
        public event EventHandler CameraChanged;
        public event EventHandler GLInitialized;
        public event EventHandler<GLCanvas3DMouseEventArgs> GLMouseEnter;
        public event EventHandler<GLCanvas3DMouseEventArgs> GLMouseLeave;
        public event EventHandler<GLCanvas3DMouseEventArgs> GLMouseDown;
        public event EventHandler<GLCanvas3DMouseEventArgs> GLMouseWheel;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        public void ActiveContext()
        {
            // Before Initialize there is no context to make current, so the call does nothing.
            if (!isinitialized) return;
            GL.MakeSureCurrentContext(context);
        }

        /// <summary>
        /// Binds a program's "Matrices" block to point 0 and its "Lights" block to point 1.
        /// </summary>
        public void ShaderBinding(Shader shader)
        {
            GLFunc.UniformBlockBinding(shader.ID, GLFunc.GetUniformBlockIndex(shader.ID, GLHitTestLevel3D.TransformUniformBlockName), 0);
            uint lights = GLFunc.GetUniformBlockIndex(shader.ID, GLHitTestLevel3D.LightsUniformBlockName);
            // A program without lights answers GL_INVALID_INDEX.
            if (lights != uint.MaxValue) GLFunc.UniformBlockBinding(shader.ID, lights, 1);
        }

        /// <summary>
        /// Adds a light that shines from the camera along its view, with a dim ambient light.
        /// </summary>
        public void CreateCameraLight()
        {
            cameralight = true;
            UpdateLights();
        }

        public void SetEyeAndLookAt(Point3F eye, Point3F lookat, Vector3F hair)
        {
            Camera.SetEyeSee(eye, lookat - eye, hair);
        }

        /// <summary>
        /// Where a world point shows on the canvas, in WPF units from its top left.
        /// </summary>
        public PointF Point3DToPointInWpf(Point3F p)
        {
            // The combined matrix is read with m[12..15] as its last column; x, y and w are the
            // clip coordinates of p, and dividing by w gives -1..1 across the view.
            float[] m = Camera.MatrixF.GetData();
            float x = p.X * m[0] + p.Y * m[4] + p.Z * m[8] + m[12];
            float y = p.X * m[1] + p.Y * m[5] + p.Z * m[9] + m[13];
            float w = p.X * m[3] + p.Y * m[7] + p.Z * m[11] + m[15];
            // The range -1..1 maps to 0..ActualWidth, and y is flipped because WPF grows downward;
            // with x/w = 0.5 on an 800-wide canvas, (1.5)/2*800 = 600.
            return new PointF((float)((x / w + 1) / 2 * ActualWidth), (float)((1 - y / w) / 2 * ActualHeight));
        }

        /// <summary>
        /// Called by the camera after every change: sends its matrices and light, then redraws.
        /// </summary>
        public void UpdateCamera()
        {
            // The upload needs the context and buffers, but the hit test level, the CameraChanged
            // event and the draw request run even before initialization.
            if (isinitialized)
            {
                GL.MakeSureCurrentContext(context);
                GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, uniformblockobj[0]);
                // The offsets and sizes match the 192-byte buffer Initialize allocates for binding
                // point 0.
                GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, 0, 64, Camera.MatrixV.GetData());
                GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, 64, 64, Camera.MatrixP.GetData());
                GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, 128, 64, Camera.MatrixF.GetData());
                GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, 0);
                UpdateLights();
            }
            HitTestLevel3D?.Canvas3D_FollowCamera();
            HitTestLevel3D?.Render();
            CameraChanged?.Invoke(this, EventArgs.Empty);
            RenderAsync();
        }

        private void UpdateLights()
        {
            if (!isinitialized) return;
            GL.MakeSureCurrentContext(context);
            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, uniformblockobj[1]);
            // With no camera light only the count is written below, as 0, so stale light data left
            // in the buffer is ignored.
            if (cameralight)
            {
                Vector3F see = Camera.See;
                see.Normalize();
                // Offset 0 receives a dim grey as four floats with alpha 1.
                GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, 0, 16, new float[] { 0.3f, 0.3f, 0.3f, 1f });
                // The direction's fourth component is 0, followed by two four-float groups of
                // grey.
                GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, DirLightOffset, 48, new float[] { see.X, see.Y, see.Z, 0f, 0.7f, 0.7f, 0.7f, 1f, 0.4f, 0.4f, 0.4f, 1f });
            }
            GLFunc.BufferSubData(Define.GL_UNIFORM_BUFFER, LightsCountOffset, 16, new int[] { cameralight ? 1 : 0, cameralight ? 1 : 0, 0, 0 });
            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, 0);
        }

        public void RenderAsync()
        {
            iswaitforrender = true;
        }

        public void Render()
        {
            // Render may be called by the timer after Dispose has begun, so the disposed flag is
            // checked with the initialized one.
            if (!isinitialized || isdisposed) return;
            GL.MakeSureCurrentContext(context);
            GLFunc.ClearColor(0f, 0f, 0f, 1f);
            GLFunc.ClearStencil(0);
            GLFunc.Clear(Define.GL_COLOR_BUFFER_BIT | Define.GL_DEPTH_BUFFER_BIT | Define.GL_STENCIL_BUFFER_BIT);
            defaultshader.Use();
            // Only the default program gets viewPos here; other programs the spirits use are left
            // to the spirits themselves.
            defaultshader.SetVec3("viewPos", 1, new float[] { Camera.Eye.X, Camera.Eye.Y, Camera.Eye.Z });
            // Spirits draw in collection order, and blending plus depth testing set in Initialize
            // decide how they overlap.
            foreach (GLSpirit3D spirit in Children) spirit.Draw();
            GLFunc.SwapBuffers(context.HDC);
        }

        /// <summary>
        /// The picture of the hit test level changes with the spirits; it is drawn again.
        /// </summary>
        public void HitTestAdd(GLSpirit3D spirit) => HitTestLevel3D?.Render();

        public void HitTestRemove(GLSpirit3D spirit) => HitTestLevel3D?.Render();

        public void AttachVisual(Visual visual) => AddVisualChild(visual);

        public void DetachVisual(Visual visual) => RemoveVisualChild(visual);

        /// <summary>
        /// It needs the hosted window to be connected to a presentation source, which is why
        /// OnRenderSizeChanged calls it, and the early return makes later calls cheap.
        /// </summary>
        protected void Initialize()
        {
            if (isinitialized) return;
            // The DPI scale is kept so WPF sizes can be turned into device pixels for the
            // viewport.
            transformtodevice = (MatrixF)PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
            context = GL.CreateContextCurrent(Handle);
            // The flag is raised before the GL calls below, so ActiveContext and UpdateLights work
            // while the rest of the setup runs.
            isinitialized = true;
            GLFunc.Init();
            GLFunc.Enable(Define.GL_BLEND);
            GLFunc.Enable(Define.GL_DEPTH_TEST);
            GLFunc.Enable(Define.GL_FRAMEBUFFER_SRGB);
            GLFunc.BlendFunc(Define.GL_SRC_ALPHA, Define.GL_ONE_MINUS_SRC_ALPHA);

            defaultshader = GenShader("Default.vert", "Default.frag");
            uniformcolor3dshader = GenShader("UniformColor3D.vert", "UniformColor3D.frag");
            lineshader = GenShader("Line.vert", "Color.frag");
            line2dshader = GenShader("Mask2D.vert", "Color.frag");
            fill2dshader = GenShader("Mask2D.vert", "Color.frag");

            uniformblockobj = new uint[2];
            GLFunc.GenBuffers(2, uniformblockobj);
            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, uniformblockobj[0]);
            // The matrix buffer is given 192 bytes with no data; UpdateCamera fills it.
            GLFunc.BufferData(Define.GL_UNIFORM_BUFFER, 192, null, Define.GL_DYNAMIC_DRAW);
            // Binding points 0 and 1 are the ones ShaderBinding assigns to the Matrices and Lights
            // blocks, so the two must stay in step.
            GLFunc.BindBufferBase(Define.GL_UNIFORM_BUFFER, 0, uniformblockobj[0]);
            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, uniformblockobj[1]);
            GLFunc.BufferData(Define.GL_UNIFORM_BUFFER, LightsBlockSize, new byte[LightsBlockSize], Define.GL_DYNAMIC_DRAW);
            GLFunc.BindBufferBase(Define.GL_UNIFORM_BUFFER, 1, uniformblockobj[1]);
            GLFunc.BindBuffer(Define.GL_UNIFORM_BUFFER, 0);

            texture_dash = new uint[1];
            GLFunc.GenTextures(1, texture_dash);
            // The dash texture gets repeat wrapping and nearest filtering here; no image data is
            // sent in this method.
            GLFunc.BindTexture(Define.GL_TEXTURE_2D, texture_dash[0]);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_WRAP_S, Define.GL_REPEAT);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_WRAP_T, Define.GL_REPEAT);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_MIN_FILTER, Define.GL_NEAREST);
            GLFunc.TexParameteri(Define.GL_TEXTURE_2D, Define.GL_TEXTURE_MAG_FILTER, Define.GL_NEAREST);
            GLFunc.BindTexture(Define.GL_TEXTURE_2D, 0);

            // Spirits added before the context existed get their GL resources now; later ones get
            // them in OnChildrenCollectionChanged.
            foreach (GLSpirit3D spirit in Children) spirit.InitializeAfterGLContextEnsured();
            // The timer runs on this control's dispatcher, so Render happens on the thread that
            // owns the context.
            timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher) { Interval = TimeSpan.FromMilliseconds(10) };
            timer.Tick += OnTimerTick;
            timer.Start();
            GLInitialized?.Invoke(this, EventArgs.Empty);
        }

        private Shader GenShader(params string[] names)
        {
            string head = GL.CreateGLSLHeader();
            var sources = new List<ShaderSource>();
            foreach (string name in names)
            {
                using (var sr = new System.IO.StreamReader(Resources.OpenStream(ShaderSourcePrefix, name)))
                {
                    // The stage comes from the file suffix: "frag" and "geom" are named, and
                    // anything else is taken as a vertex shader.
                    var type = name.EndsWith("frag") ? ShaderType.Frag : name.EndsWith("geom") ? ShaderType.Geom : ShaderType.Vert;
                    // The fixed version line in each source is replaced by the header from
                    // GL.CreateGLSLHeader.
                    sources.Add(new ShaderSource(type, sr.ReadToEnd().Replace("#version 330 core", head)));
                }
            }
            Shader shader = Shader.GenShader(sources, this);
            shaders.Add(shader);
            return shader;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            if (!iswaitforrender) return;
            iswaitforrender = false;
            Render();
        }

        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Old spirits free GL objects, so the canvas context must be current before that.
            if (isinitialized) GL.MakeSureCurrentContext(context);
            if (e.OldItems != null)
                foreach (GLSpirit3D spirit in e.OldItems)
                {
                    spirit.DisposeAboutGLContext();
                    // Each removed spirit switches to the hit test level's context for its second
                    // cleanup, which is why ActiveContext restores the canvas context after the
                    // loops.
                    HitTestLevel3D?.ActiveContext();
                    spirit.DisposeAboutHitTestLevel();
                }
            if (e.NewItems != null)
                foreach (GLSpirit3D spirit in e.NewItems)
                {
                    // Before Initialize nothing is done here; Initialize catches these spirits up
                    // later.
                    if (isinitialized) spirit.InitializeAfterGLContextEnsured();
                    // A spirit gets hit-test resources only when that level exists and its GL is
                    // ready.
                    if (HitTestLevel3D?.IsGLInitialized == true)
                    {
                        HitTestLevel3D.ActiveContext();
                        spirit.InitializeAfterHitTestLevelEnsured();
                    }
                }
            ActiveContext();
            HitTestLevel3D?.Render();
            RenderAsync();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The first size change is where the context is created; later calls skip straight to
            // resizing.
            Initialize();
            GL.MakeSureCurrentContext(context);
            // Example: 400 WPF units wide at a scale of 1.5 gives a 600-pixel viewport.
            var size = new SizeF((float)(sizeInfo.NewSize.Width * transformtodevice.M11), (float)(sizeInfo.NewSize.Height * transformtodevice.M22));
            GLFunc.Viewport(0, 0, (int)size.Width, (int)size.Height);
            foreach (Shader shader in new[] { line2dshader, fill2dshader })
            {
                shader.Use();
                shader.SetVec2("screenSize", 1, new float[] { size.Width, size.Height });
            }
            ViewportSize = size;
            // A perspective camera gets the new width-to-height ratio, with 1 when the height is 0
            // so nothing divides by zero.
            if (Camera.Type == CameraType.Orthographic) Camera.SetEyeSee(Camera.Eye, Camera.See, Camera.Hair);
            else Camera.SetPerspParams(Camera.ScreenAngle, size.Height > 0 ? size.Width / size.Height : 1);
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // A transparent fill makes the whole area hit-testable to WPF without showing
            // anything.
            ctx.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            GLMouseEnter?.Invoke(this, new GLCanvas3DMouseEventArgs(e));
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            GLMouseLeave?.Invoke(this, new GLCanvas3DMouseEventArgs(e));
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            var args = new GLCanvas3DMouseEventArgs(e);
            GLMouseDown?.Invoke(this, args);
            // Canceled or No_Move_Accept set by any GLMouseDown handler stops the drag before it
            // starts.
            if ((args.Flags & (Enum_GLCanvas3DMouseEventFlags.Canceled | Enum_GLCanvas3DMouseEventFlags.No_Move_Accept)) != 0) return;
            if (e.ChangedButton != MouseButton.Left && e.ChangedButton != MouseButton.Right) return;
            dragstart = e.GetPosition(this);
            dragbutton = e.ChangedButton;
            // Capturing the mouse keeps move and up events coming while the pointer leaves the
            // canvas, so the drag always ends in OnMouseUp.
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragstart == null) return;
            Point p = e.GetPosition(this);
            Vector d = p - dragstart.Value;
            dragstart = p;
            if (dragbutton == MouseButton.Left)
            {
                // With CameraVelocities[1] = 0.5, a 10-pixel move to the right turns the camera by
                // -5 around RotateAt; vertical movement tilts it around its target.
                Camera.RotateAroundAxis((float)-d.X * CameraVelocities[1], RotateAt);
                Camera.RotateAroundTarget(0, (float)d.Y * CameraVelocities[1]);
            }
            else
            {
                // Panning is a tenth of the step length per pixel: 20 pixels with a step of 1 move
                // the camera 2 units.
                Camera.MoveRight((float)-d.X * CameraVelocities[0] / 10);
                Camera.MoveUp((float)d.Y * CameraVelocities[0] / 10);
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragstart == null) return;
            dragstart = null;
            ReleaseMouseCapture();
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            var args = new GLCanvas3DMouseEventArgs(e);
            GLMouseWheel?.Invoke(this, args);
            // Canceled or No_Wheel_Accept set by a GLMouseWheel handler leaves the camera where it
            // is.
            if ((args.Flags & (Enum_GLCanvas3DMouseEventFlags.Canceled | Enum_GLCanvas3DMouseEventFlags.No_Wheel_Accept)) != 0) return;
            // One standard wheel notch has a Delta of 120, so each notch is one step; a Delta of
            // -240 with a step of 1 moves by -2.
            Camera.Move2Target(e.Delta / 120f * CameraVelocities[0]);
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            // A plain child window of the "static" class gives OpenGL its own HWND inside the WPF
            // tree.
            var wnd = Win32Helper.CreateWindowEx(0, "static", "", Win32Helper.WS_CHILD | Win32Helper.WS_VISIBLE | Win32Helper.WS_CLIPCHILDREN | Win32Helper.WS_CLIPSIBLINGS, 0, 0, 0, 0, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, 0);
            return new HandleRef(this, wnd);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            Win32Helper.DestroyWindow(hwnd.Handle);
        }

        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // BeginPaint and EndPaint mark the region as painted so Windows stops sending
            // WM_PAINT, and the real drawing is left to the next timer tick.
            if (!isdisposed && msg == Win32Helper.WM_PAINT)
            {
                var ps = new PAINTSTRUCT(32);
                Win32Helper.BeginPaint(Handle, ref ps);
                Win32Helper.EndPaint(Handle, ref ps);
                iswaitforrender = true;
            }
            return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }

        protected sealed override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The flag makes a second Dispose a no-op and stops Render and WM_PAINT handling from
            // touching the context.
            if (isdisposed) return;
            isdisposed = true;
            // The cleanup runs on the dispatcher thread that owns the timer and the GL context.
            Dispatcher.Invoke(() =>
            {
                if (timer != null) { timer.Stop(); timer.Tick -= OnTimerTick; timer = null; }
                GL.MakeSureCurrentContext(context);
                // Spirits are disposed from a copy because Children.Clear follows, and Clear
                // reports a reset with no old items, so the collection handler does not dispose
                // them again.
                foreach (GLSpirit3D spirit in Children.ToList()) spirit.Dispose();
                Children.Clear();
                shaders.Dispose();
                shaders.Clear();
                // The context goes last, after every spirit and shader that used it has been
                // freed.
                GL.DeleteContext(context);
            });
        }
    }
}
