/*
 * Hosts a native child window with its own OpenGL context and draws the scene's children into it
 * so that each pixel's colour encodes an object identifier, then reads pixels back to turn screen
 * points or masks into those identifiers. The first render-size change calls Initialize, which
 * creates the context, sets GL state, builds the identify shader and two uniform buffers (camera
 * matrices at binding 0, lights at binding 1), uploads the camera and renders. Later changes of
 * Canvas3D or size refresh the viewport, camera block and frame. Hit tests run on the dispatcher
 * thread and read the front buffer, so they reflect the last swapped frame.
 */
using Draverio.Common.Collection;
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Draverio.GL.Spirits._3D;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Canvas._3D
{
    public class GLHitTestLevel3D : HwndHost, INotifyPropertyChanged, IGLContext
    {
        public const string TransformUniformBlockName = "Matrices";
        public const string LightsUniformBlockName = "Lights";

        private const string ShaderSourcePrefix = "Draverio.GL._3D.Shaders.";
        private const int LightsCount = 10;

        /// <summary>
        /// Each light size is a per-entry byte size times ten entries, so ambient is 16 * 10 = 160
        /// bytes.
        /// </summary>
        private const int AmbientLightSize = 16 * 10;
        private const int DirLightSize = 48 * 10;
        private const int PointLightSize = 64 * 10;
        private const int SpotLightSize = 96 * 10;

        private const int AmbientLightOffset = AmbientLightSize * 0;
        private const int DirLightOffset = AmbientLightSize * 1;
        private const int PointLightOffset = AmbientLightSize * 4;
        private const int SpotLightOffset = AmbientLightSize * 8;

        private static readonly string[] _identifyShadeSource = new string[]
        {
            "Identify.vert", "Identify.frag"
        };

        /// <summary>
        /// isinitialized is set once the context exists and gates Render, Canvas3D_FollowCamera and
        /// ActiveContext; isdisposed stops rendering and paint handling after Dispose.
        /// </summary>
        private bool isinitialized, isdisposed;

        private ContextHandle context;

        private Shader idenshader;
        private List<Shader> shaders;
        /// <summary>
        /// Holds two buffer names: index 0 is the transform uniform buffer and index 1 the lights
        /// uniform buffer, read through TransformBlock and LightsBlock.
        /// </summary>
        private uint[] uniformblockobj;

        public GLHitTestLevel3D()
        {
            Focusable = true;
            // Stretch alignment makes the host fill its layout slot, so ActualWidth and
            // ActualHeight match the area the viewport and hit tests map against.
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            Focusable = true;

            isinitialized = false;
            isdisposed = false;
            shaders = new List<Shader>();
            
        }

        protected sealed override void Dispose(bool disposing)
        {
            // The base host is disposed on every call; the isdisposed flag only keeps the GL
            // teardown from running twice.
            base.Dispose(disposing);
            if (isdisposed) return;
            isdisposed = true;
            // The teardown runs on the dispatcher thread and makes the context current first, so
            // the deletes target this control's context.
            Dispatcher.Invoke(() =>
            {
                // Guard Current Context
                GL.MakeSureCurrentContext(context);

                // Dispose Context
                GL.DeleteContext(context);

                // Dispose Shader list
                shaders.Dispose();
                shaders.Clear();
                idenshader = null;
            });
        }

        public ContextHandle Context { get { return context; } }

        /// <summary>
        /// Maps the shader's "Matrices" block to binding point 0 and "Lights" to 1, the same points
        /// that _CreateResource attaches the two buffers to with BindBufferBase.
        /// </summary>
        public void ShaderBinding(Shader shader)
        {
            var transform = GLFunc.GetUniformBlockIndex(shader.ID, TransformUniformBlockName);
            var lights = GLFunc.GetUniformBlockIndex(shader.ID, LightsUniformBlockName);
            GLFunc.UniformBlockBinding(shader.ID, transform, 0);
            GLFunc.UniformBlockBinding(shader.ID, lights, 1);
        }

        #region DependencyProperty : Canvas3D
        /// <summary>
        /// DependencyProperty : Canvas3D
        /// </summary>
        public static readonly DependencyProperty Canvas3DProperty =
            DependencyProperty.Register(
                nameof(Canvas3D), typeof(GLCanvas3D), typeof(GLHitTestLevel3D),
                new PropertyMetadata(null, OnPropertyChanged_Canvas3D));

        public GLCanvas3D Canvas3D
        {
            get { return (GLCanvas3D)GetValue(Canvas3DProperty); }
            set { SetValue(Canvas3DProperty, value); }
        }
        
        private static void OnPropertyChanged_Canvas3D(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GLHitTestLevel3D)
                ((GLHitTestLevel3D)d).OnCanvas3DChanged(e);
        }

        /// <summary>
        /// The camera upload and render are skipped until Initialize has run, because both methods
        /// return early while isinitialized is false.
        /// </summary>
        protected void OnCanvas3DChanged(DependencyPropertyChangedEventArgs e)
        {
            Canvas3D_FollowViewport();
            Canvas3D_FollowCamera();
            Render();
        }

        #endregion

        public bool IsGLInitialized { get { return isinitialized; } }

        public Shader IdenShader { get { return idenshader; } }

        /// <summary>
        /// Valid only after _CreateResource has filled uniformblockobj.
        /// </summary>
        internal uint TransformBlock { get { return uniformblockobj[0]; } }

        internal uint LightsBlock { get { return uniformblockobj[1]; } }
        
        public void ActiveContext()
        {
            // Before Initialize there is no context to activate, so the call does nothing.
            if (!isinitialized) return;
            GL.MakeSureCurrentContext(context);
        }

        /// <summary>
        /// Runs from OnRenderSizeChanged, by which time BuildWindowCore has produced the Handle the
        /// context is created on; later calls return at the guard.
        /// </summary>
        protected void Initialize()
        {
            // Ensure Initialize once
            if (isinitialized) return;
            context = GL.CreateContextCurrent(Handle);
            // The flag is set right after context creation, before any GL state is configured, so
            // repeated size changes never create a second context.
            isinitialized = true;

            // OpenGL
            GLFunc.Init();
            GLFunc.Enable(NativeMethods.GL_BLEND);
            GLFunc.Enable(2849);
            GLFunc.Enable(NativeMethods.GL_DEPTH_TEST);
            GLFunc.Enable(36281/*GL_FRAMEBUFFER_SRGB*/);
            // Standard alpha blending: the source is weighted by its alpha and the destination by
            // one minus that alpha.
            GLFunc.BlendFunc(770/*GL_SRC_ALPHA*/, 771/*GL_ONE_MINUS_SRC_ALPHA*/);
            GLFunc.StencilMask(1);

            // Initialize
            if (Canvas3D?.Children != null)
                foreach (var item in Canvas3D.Children)
                    item.InitializeAfterHitTestLevelEnsured();

            // Render
            _CreateResource();
            // The camera matrices are uploaded only after _CreateResource has created the
            // transform buffer they are written into.
            Canvas3D_FollowCamera();
            Render();
        }

        private void _CreateResource()
        {
            // Shaders
            idenshader = _GenerateShader(_identifyShadeSource);
            shaders.Add(idenshader);

            // Uniform
            uniformblockobj = new uint[2];
            // Both buffers get storage sized by _GetUniformBlockSize and are attached to binding
            // points 0 and 1, then the uniform-buffer target is unbound.
            GLFunc.GenBuffers(2, uniformblockobj);
            // Transform
            GLFunc.BindBuffer(NativeMethods.GL_UNIFORM_BUFFER, TransformBlock);
            GLFunc.BufferData(NativeMethods.GL_UNIFORM_BUFFER
                , _GetUniformBlockSize(TransformUniformBlockName), null, NativeMethods.GL_DYNAMIC_DRAW);
            GLFunc.BindBufferBase(NativeMethods.GL_UNIFORM_BUFFER, 0, TransformBlock);
            GLFunc.BindBuffer(NativeMethods.GL_UNIFORM_BUFFER, 0);
            // Lights
            GLFunc.BindBuffer(NativeMethods.GL_UNIFORM_BUFFER, LightsBlock);
            GLFunc.BufferData(NativeMethods.GL_UNIFORM_BUFFER
                , _GetUniformBlockSize(LightsUniformBlockName), null, NativeMethods.GL_STATIC_DRAW);
            GLFunc.BindBufferBase(NativeMethods.GL_UNIFORM_BUFFER, 1, LightsBlock);
            GLFunc.BindBuffer(NativeMethods.GL_UNIFORM_BUFFER, 0);
        }
        
        /// <summary>
        /// Transform is three 4x4 float matrices, 3 * 64 = 192 bytes. Lights is 16 + 160 + 480 +
        /// 640 + 960 = 2256 bytes. Any other name yields 0.
        /// </summary>
        private int _GetUniformBlockSize(string uniformBlockName)
        {
            switch (uniformBlockName)
            {
                case TransformUniformBlockName:
                    return 16 * 12;
                case LightsUniformBlockName:
                    return (16 * 1)
                        + AmbientLightSize // ambientLight
                        + DirLightSize // dirLight
                        + PointLightSize // pointLight
                        + SpotLightSize // spotLight
                        ;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Each resource name's suffix picks the stage, and a name matching no suffix stays a
        /// vertex shader. The "#version 330 core" line in each source is replaced with the header
        /// from GL.CreateGLSLHeader.
        /// </summary>
        private Shader _GenerateShader(string[] shaders)
        {
            // Create Shader Head 
            var glslheader = GL.CreateGLSLHeader();

            // Code for Compile Shader
            var sources = new List<ShaderSource>();
            foreach (var item in shaders)
            {
                // The reader is disposed after each file, which releases the resource stream it
                // wraps.
                using (var stream = new System.IO.StreamReader(
                    Resources.OpenStream(ShaderSourcePrefix, item)))
                {
                    var source = stream.ReadToEnd();
                    var type = ShaderType.Vert;
                    if (item.EndsWith("vert")) type = ShaderType.Vert;
                    if (item.EndsWith("frag")) type = ShaderType.Frag;
                    if (item.EndsWith("geom")) type = ShaderType.Geom;
                    sources.Add(new ShaderSource(
                        type, source.Replace("#version 330 core", glslheader)));
                }
            }

            // Generate shader
            return Shader.GenShader(sources, this);
        }

        protected override System.Runtime.InteropServices.HandleRef BuildWindowCore(
            System.Runtime.InteropServices.HandleRef hwndParent)
        {
                // A zero-sized child window is created under the WPF parent; the layout system
                // sizes it, and its handle becomes the drawing surface for the context.
                var hwnd = Win32Helper.CreateWindowEx(0, "static", "", 0x40000000 | 0x10000000 | 0x04000000 | 0x02000000, 0, 0, 0, 0,
                    hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, 0);
                return new System.Runtime.InteropServices.HandleRef(this, hwnd);
        }

        protected override void DestroyWindowCore(System.Runtime.InteropServices.HandleRef hwnd)
        {
            Win32Helper.DestroyWindow(hwnd.Handle);
        }

        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // For this message an empty BeginPaint/EndPaint pair validates the window's update
            // region, since all GL drawing happens in Render.
            if (!isdisposed && msg == 0x0f)
            {
                var ps = new PAINTSTRUCT(32);
                Win32Helper.BeginPaint(Handle, ref ps);
                Win32Helper.EndPaint(Handle, ref ps);
            }
            return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }

        /// <summary>
        /// Converts the control size from device-independent units to device pixels, e.g. 400 x 300
        /// at a scale of 1.5 gives a 600 x 450 viewport. No context is made current here, so
        /// callers set it first, as OnRenderSizeChanged does.
        /// </summary>
        protected void Canvas3D_FollowViewport()
        {
            var canvas = Canvas3D;
            if (canvas == null) return;
            var width = (float)ActualWidth;
            var height = (float)ActualHeight;
            width *= (float)canvas.TransformToDevice.M11;
            height *= (float)canvas.TransformToDevice.M22;
            GLFunc.Viewport(0, 0, (int)width, (int)height);
        }

        public void Canvas3D_FollowCamera()
        {
            // Ensure Initialized
            if (!isinitialized) return;

            // Ensure Camera exists
            var camera = Canvas3D?.Camera;
            if (camera == null) return;

            // GL : Ensure Current Context
            GL.MakeSureCurrentContext(context);

            // GL : Uniform Block ViewProjection
            GLFunc.BindBuffer(NativeMethods.GL_UNIFORM_BUFFER, TransformBlock);
            // Each matrix is 16 floats, 64 bytes: the view goes at offset 0, projection at 64 and
            // MatrixF at 128, filling the 192-byte block.
            GLFunc.BufferSubData(NativeMethods.GL_UNIFORM_BUFFER, 16 * 0, 16 * 4, camera.MatrixV.GetData());
            GLFunc.BufferSubData(NativeMethods.GL_UNIFORM_BUFFER, 16 * 4, 16 * 4, camera.MatrixP.GetData());
            GLFunc.BufferSubData(NativeMethods.GL_UNIFORM_BUFFER, 16 * 8, 16 * 4, camera.MatrixF.GetData());
        }

        public void Render()
        {
            if (!isinitialized) return;
            if (isdisposed) return;

            var canvas = Canvas3D;
            if (canvas == null) return;
            if (canvas.Camera == null) return;

            GL.MakeSureCurrentContext(context);

            // Black clears to identifier 0, which both hit tests treat as empty background.
            var color = System.Windows.Media.Colors.Black.GetData();
            GLFunc.ClearColor(color[0], color[1], color[2], color[3]);
            GLFunc.ClearStencil(0);
            GLFunc.Clear(NativeMethods.GL_COLOR_BUFFER_BIT |
                NativeMethods.GL_DEPTH_BUFFER_BIT | NativeMethods.GL_STENCIL_BUFFER_BIT);

            var shader = IdenShader;
            shader.Use();
            shader.SetVec3("viewPos", 1,
                new float[] { canvas.Camera.Eye.X, canvas.Camera.Eye.Y, canvas.Camera.Eye.Z });
            // Every child draws its identifier colour through the shader made active here.
            foreach (var item in canvas.Children)
                item.DrawHitTestLevel();
            
            // OpenGL : Swap Buffer
            GLFunc.SwapBuffers(context.HDC);
        }
        
        /// <summary>
        /// Reads the viewport of whichever context is current and always returns true.
        /// </summary>
        public bool GetViewport(out int width, out int height)
        {
            var vp = new int[4];
            GLFunc.GetIntegerv(NativeMethods.GL_VIEWPORT, vp);
            width = vp[2];
            height = vp[3];
            return true;
        }

        /// <summary>
        /// Returns true with the identifier under a point given in control units, or false with 0
        /// when the pixel is background or Canvas3D is null.
        /// </summary>
        public bool TryHitTest(PointF pwpf, out uint idencode)
        {
            var result = 0u;

            // render thred
            var hit = Dispatcher.Invoke((() =>
            {
                if (Canvas3D == null) return false;
                ActiveContext();

                // result
                var vp = new int[4];
                var currentbuf = 0;
                var pixels = new byte[3];

                // get viewport
                GLFunc.GetIntegerv(NativeMethods.GL_VIEWPORT, vp);
                var vwidth = ActualWidth;
                var vheight = ActualHeight;
                var width = vp[2];
                var height = vp[3];

                // calc point (absolute) on image to read
                var px = (int)((pwpf.X / vwidth) * width);
                var py = (int)((1.0 - pwpf.Y / vheight) * height);
                px = Math.Max(px, 0);
                px = Math.Min(px, width - 1);
                py = Math.Max(py, 0);
                py = Math.Min(py, height - 1);

                // setting Render Buffer
                GLFunc.glPixelStorei(3333/*GL_PACK_ALIGNMENT*/, 1);
                GLFunc.glPixelStorei(3330/*GL_PACK_ROW_LENGTH*/, 0);
                GLFunc.glPixelStorei(3331/*GL_PACK_SKIP_ROWS*/, 0);
                GLFunc.glPixelStorei(3332/*GL_PACK_SKIP_PIXELS*/, 0);
                // The current read buffer is saved so it can be restored after reading from the
                // front buffer.
                GLFunc.GetIntegerv(NativeMethods.GL_READ_BUFFER, ref currentbuf);
                GLFunc.glReadBuffer(1028/*GL_FRONT*/);

                // get pixel color
                unsafe
                {
                    fixed (byte* pPixels = &pixels[0])
                    {
                        GLFunc.glReadPixels(px, py, 1, 1, 32992/*GL_BGR*/, NativeMethods.GL_UNSIGNED_BYTE,
                            (IntPtr)pPixels);
                    }
                }

                // restore storage and render buffer
                GLFunc.glReadBuffer((uint)currentbuf);

                // convert pixel to UID
                result = pixels[0];
                result <<= 8;
                result |= pixels[1];
                result <<= 8;
                result |= pixels[2];

                return result != 0;
            }));

            idencode = result;
            return hit;
        }

        /// <summary>
        /// Returns the sorted, distinct, non-zero identifiers under every true cell of map, where
        /// map is indexed [x, y] in viewport pixels with y counted from the top.
        /// </summary>
        public IList<uint> TryHitTest(bool[,] map)
        {
            return Dispatcher.Invoke(() =>
            {
                var result = new SortedSet<uint>();
                ActiveContext();

                var vp = new int[4];
                GLFunc.GetIntegerv(NativeMethods.GL_VIEWPORT, vp);
                var width = vp[2];
                var height = vp[3];

                // The whole viewport is read at once, three bytes per pixel with no row padding
                // because GL_PACK_ALIGNMENT is set to 1.
                var pixels = new byte[3 * width * height];
                var currentbuf = 0;

                // setting Render Buffer
                GLFunc.glPixelStorei(3333/*GL_PACK_ALIGNMENT*/, 1);
                GLFunc.glPixelStorei(3330/*GL_PACK_ROW_LENGTH*/, 0);
                GLFunc.glPixelStorei(3331/*GL_PACK_SKIP_ROWS*/, 0);
                GLFunc.glPixelStorei(3332/*GL_PACK_SKIP_PIXELS*/, 0);
                GLFunc.GetIntegerv(NativeMethods.GL_READ_BUFFER, ref currentbuf);
                GLFunc.glReadBuffer(1028/*GL_FRONT*/);

                // get image from render buffer
                unsafe
                {
                    fixed (byte* pPixels = &pixels[0])
                    {
                        GLFunc.glReadPixels(0, 0, width, height, 32992/*GL_BGR*/,
                            NativeMethods.GL_UNSIGNED_BYTE, (IntPtr)pPixels);
                    }
                }

                // restore storage and render buffer
                GLFunc.glReadBuffer((uint)currentbuf);

                // translate map
                for (int x = 0; x < map.GetLength(0); x++)
                {
                    // Map cells outside the viewport are ignored instead of indexing past the
                    // pixel buffer.
                    if (x >= width) break;
                    for (int y = 0; y < map.GetLength(1); y++)
                    {
                        if (y >= height) break;
                        if (!map[x, y]) continue;
                        // Flips y to a bottom-up row: with width 600 and height 450, cell (10, 0)
                        // reads row 449 at byte ((449 * 600) + 10) * 3.
                        var ecode = ((height - y - 1) * width + x) * 3;
                        var uid = (uint)0;

                        // Translate pixel to UID
                        uid = pixels[ecode];
                        uid <<= 8;
                        uid |= pixels[ecode + 1];
                        uid <<= 8;
                        uid |= pixels[ecode + 2];

                        // push to result
                        if (uid == 0) continue;
                        if (result.Contains(uid)) continue;
                        result.Add(uid);
                    }
                }

                // The SortedSet gives ascending order with no duplicates.
                return result.ToList();
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name when a handler is attached.
        /// </summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
        
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Every size change passes through Initialize, but after the first call it returns at
            // once, so only the context switch and viewport update repeat.
            Initialize();
            GL.MakeSureCurrentContext(context);
            Canvas3D_FollowViewport();
            InvalidateVisual();
        }
    }
}
