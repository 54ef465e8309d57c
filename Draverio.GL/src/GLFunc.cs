/*
 * GLFunc holds the GL enum values as uint constants, a few GL 1.1 functions imported straight from
 * opengl32, and static delegate fields for the other GL entry points. The small subclasses add no
 * members, so a call such as Define.GL_FRAGMENT_SHADER or OpenGL.Init reaches the same statics.
 * Init fills every delegate field by reflection and must run before any wrapper or delegate is
 * used; each wrapper forwards to a private delegate field, so calling it before Init, or for a
 * function the driver lacks, throws NullReferenceException. The delegates keep no per-canvas
 * state: every call goes to whichever context is current, which GL.MakeSureCurrentContext selects.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Draverio.GL
{
    /// <summary>
    /// Define, GL, GLPoints, NativeMethods, GL_API, OpenGL, GLDefine and Gcore.Core carry GLFunc's
    /// GL enum values under the names their callers use.
    /// </summary>
    public class Define : GLFunc { }

    public class GL_API : GLFunc { }

    public class OpenGL : GLFunc { }

    public class GLDefine : GLFunc { }

    /// <summary>
    /// Internal, so this name is visible only inside this assembly, unlike the other alias classes.
    /// </summary>
    internal class NativeMethods : GLFunc { }

    /// <summary>
    /// The GL enum values the drawing code names, and the GL entry points. Init loads every static
    /// field named after a GL function, from wglGetProcAddress for the functions past GL 1.1 and
    /// from opengl32's own exports for the rest, so it must run while a context is current. The
    /// wrappers pin managed arrays for the calls that take a data pointer.
    /// </summary>
    public class GLFunc
    {
        /// <summary>
        /// Protected so that the alias classes can derive from GLFunc while GLFunc itself is never
        /// created with new; every member is static.
        /// </summary>
        protected GLFunc() { }

        /// <summary>
        /// The constants are uint to match the uint parameters of the wrappers and delegates, so
        /// callers pass them with no cast.
        /// </summary>
        public const uint GL_TRUE = 1;
        public const uint GL_POINTS = 0x0000;
        public const uint GL_LINES = 0x0001;
        public const uint GL_LINE_LOOP = 0x0002;
        public const uint GL_LINE_STRIP = 0x0003;
        public const uint GL_TRIANGLES = 0x0004;
        public const uint GL_TRIANGLE_STRIP = 0x0005;
        public const uint GL_TRIANGLE_FAN = 0x0006;
        public const uint GL_DEPTH_BUFFER_BIT = 0x00000100;
        public const uint GL_STENCIL_BUFFER_BIT = 0x00000400;
        public const uint GL_COLOR_BUFFER_BIT = 0x00004000;
        public const uint GL_SRC_ALPHA = 0x0302;
        public const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
        public const uint GL_FRONT = 0x0404;
        public const uint GL_CULL_FACE = 0x0B44;
        public const uint GL_LINE_SMOOTH = 0x0B20;
        public const uint GL_LINE_WIDTH = 0x0B21;
        public const uint GL_DEPTH_TEST = 0x0B71;
        public const uint GL_STENCIL_TEST = 0x0B90;
        public const uint GL_VIEWPORT = 0x0BA2;
        public const uint GL_BLEND = 0x0BE2;
        public const uint GL_READ_BUFFER = 0x0C02;
        public const uint GL_TEXTURE_1D = 0x0DE0;
        public const uint GL_TEXTURE_2D = 0x0DE1;
        public const uint GL_UNSIGNED_BYTE = 0x1401;
        public const uint GL_INT = 0x1404;
        public const uint GL_UNSIGNED_INT = 0x1405;
        public const uint GL_FLOAT = 0x1406;
        public const uint GL_COPY = 0x1503;
        public const uint GL_XOR = 0x1506;
        public const uint GL_RED = 0x1903;
        public const uint GL_RGBA = 0x1908;
        public const uint GL_NEAREST = 0x2600;
        public const uint GL_LINEAR = 0x2601;
        public const uint GL_TEXTURE_MAG_FILTER = 0x2800;
        public const uint GL_TEXTURE_MIN_FILTER = 0x2801;
        public const uint GL_TEXTURE_WRAP_S = 0x2802;
        public const uint GL_TEXTURE_WRAP_T = 0x2803;
        public const uint GL_REPEAT = 0x2901;
        public const uint GL_TEXTURE0 = 0x84C0;
        public const uint GL_ARRAY_BUFFER = 0x8892;
        public const uint GL_ELEMENT_ARRAY_BUFFER = 0x8893;
        public const uint GL_STATIC_DRAW = 0x88E4;
        public const uint GL_DYNAMIC_DRAW = 0x88E8;
        public const uint GL_FRAGMENT_SHADER = 0x8B30;
        public const uint GL_VERTEX_SHADER = 0x8B31;
        public const uint GL_COMPILE_STATUS = 0x8B81;
        public const uint GL_LINK_STATUS = 0x8B82;
        public const uint GL_INFO_LOG_LENGTH = 0x8B84;
        public const uint GL_FRAMEBUFFER_SRGB = 0x8DB9;
        public const uint GL_GEOMETRY_SHADER = 0x8DD9;
        public const uint GL_UNIFORM_BUFFER = 0x8A11;


        /// <summary>
        /// GL function names are plain ASCII, so the name is marshalled as an ANSI string, as
        /// GetProcAddress expects.
        /// </summary>
        [DllImport("opengl32.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr wglGetProcAddress(string name);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadLibrary(string name);
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr module, string name);
        /// <summary>
        /// Imported under another name so that the public wrapper at the end of the class can be
        /// called SwapBuffers.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SwapBuffers")]
        private static extern bool _SwapBuffers(IntPtr hdc);

        /// <summary>
        /// These are methods, not fields, so the reflection loop in Init never sees them; opengl32
        /// exports them directly.
        /// </summary>
        [DllImport("opengl32.dll")]
        public static extern void glBegin(uint mode);
        [DllImport("opengl32.dll")]
        public static extern void glEnd();
        [DllImport("opengl32.dll")]
        public static extern void glVertex2f(float x, float y);
        [DllImport("opengl32.dll")]
        public static extern void glVertex3f(float x, float y, float z);

        /// <summary>
        /// Public fields that callers invoke directly; each is null until Init has run.
        /// </summary>
        public static PFNGLLOGICOPPROC glLogicOp;
        public static PFNGLPIXELSTOREIPROC glPixelStorei;
        public static PFNGLREADBUFFERPROC glReadBuffer;
        public static PFNGLREADPIXELSPROC glReadPixels;

        /// <summary>
        /// Private fields, reached only through the wrapper methods further down.
        /// </summary>
        private static PFNGLENABLEPROC glEnable;
        private static PFNGLDISABLEPROC glDisable;
        private static PFNGLBLENDFUNCPROC glBlendFunc;
        private static PFNGLSTENCILMASKPROC glStencilMask;
        private static PFNGLCLEARPROC glClear;
        private static PFNGLCLEARCOLORPROC glClearColor;
        private static PFNGLCLEARSTENCILPROC glClearStencil;
        private static PFNGLVIEWPORTPROC glViewport;
        private static PFNGLPOINTSIZEPROC glPointSize;
        private static PFNGLGETINTEGERVPROC glGetIntegerv;
        private static PFNGLGENTEXTURESPROC glGenTextures;
        private static PFNGLDELETETEXTURESPROC glDeleteTextures;
        private static PFNGLBINDTEXTUREPROC glBindTexture;
        private static PFNGLACTIVETEXTUREPROC glActiveTexture;
        private static PFNGLTEXPARAMETERIPROC glTexParameteri;
        private static PFNGLTEXIMAGE1DPROC glTexImage1D;
        private static PFNGLTEXIMAGE2DPROC glTexImage2D;
        private static PFNGLDRAWARRAYSPROC glDrawArrays;
        private static PFNGLDRAWELEMENTSPROC glDrawElements;
        private static PFNGLGENBUFFERSPROC glGenBuffers;
        private static PFNGLDELETEBUFFERSPROC glDeleteBuffers;
        private static PFNGLBINDBUFFERPROC glBindBuffer;
        private static PFNGLBINDBUFFERBASEPROC glBindBufferBase;
        private static PFNGLBUFFERDATAPROC glBufferData;
        private static PFNGLBUFFERSUBDATAPROC glBufferSubData;
        private static PFNGLGENVERTEXARRAYSPROC glGenVertexArrays;
        private static PFNGLDELETEVERTEXARRAYSPROC glDeleteVertexArrays;
        private static PFNGLBINDVERTEXARRAYPROC glBindVertexArray;
        private static PFNGLENABLEVERTEXATTRIBARRAYPROC glEnableVertexAttribArray;
        private static PFNGLVERTEXATTRIBPOINTERPROC glVertexAttribPointer;
        private static PFNGLGETUNIFORMBLOCKINDEXPROC glGetUniformBlockIndex;
        private static PFNGLUNIFORMBLOCKBINDINGPROC glUniformBlockBinding;
        /// <summary>
        /// Internal, so Shader calls these directly with its own arrays and strings, without a
        /// wrapper.
        /// </summary>
        internal static PFNGLCREATESHADERPROC glCreateShader;
        internal static PFNGLSHADERSOURCEPROC glShaderSource;
        internal static PFNGLCOMPILESHADERPROC glCompileShader;
        internal static PFNGLGETSHADERIVPROC glGetShaderiv;
        internal static PFNGLGETSHADERINFOLOGPROC glGetShaderInfoLog;
        internal static PFNGLDELETESHADERPROC glDeleteShader;
        internal static PFNGLCREATEPROGRAMPROC glCreateProgram;
        internal static PFNGLATTACHSHADERPROC glAttachShader;
        internal static PFNGLLINKPROGRAMPROC glLinkProgram;
        internal static PFNGLGETPROGRAMIVPROC glGetProgramiv;
        internal static PFNGLGETPROGRAMINFOLOGPROC glGetProgramInfoLog;
        internal static PFNGLDELETEPROGRAMPROC glDeleteProgram;
        internal static PFNGLUSEPROGRAMPROC glUseProgram;
        internal static PFNGLGETUNIFORMLOCATIONPROC glGetUniformLocation;
        internal static PFNGLUNIFORM1IPROC glUniform1i;
        internal static PFNGLUNIFORM1FPROC glUniform1f;
        internal static PFNGLUNIFORM2FVPROC glUniform2fv;
        internal static PFNGLUNIFORM3FVPROC glUniform3fv;
        internal static PFNGLUNIFORM4FVPROC glUniform4fv;
        internal static PFNGLUNIFORMMATRIX3FVPROC glUniformMatrix3fv;
        internal static PFNGLUNIFORMMATRIX4FVPROC glUniformMatrix4fv;

        /// <summary>
        /// Module handle of opengl32, loaded on the first Init and kept for later calls to it.
        /// </summary>
        private static IntPtr opengl32;

        /// <summary>
        /// Loads the entry points of the current context. A function the driver lacks stays null.
        /// </summary>
        public static void Init()
        {
            if (opengl32 == IntPtr.Zero) opengl32 = LoadLibrary("opengl32.dll");
            // Static fields of every access level are listed, so the public, private and internal
            // delegate fields are all loaded alike.
            foreach (FieldInfo field in typeof(GLFunc).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // The check is case-sensitive: glEnable passes, while GL_BLEND and the opengl32
                // handle are skipped by name, and a field named gl that is not a delegate is
                // skipped by type.
                if (!field.Name.StartsWith("gl") || !typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                // The field name is used as the exported function name, so a field must be spelt
                // exactly like its GL function.
                IntPtr proc = wglGetProcAddress(field.Name);
                // wglGetProcAddress answers 0, 1, 2, 3 or -1 for the GL 1.1 functions, which
                // opengl32 exports itself.
                long p = proc.ToInt64();
                // If opengl32 has no such export either, GetProcAddress answers zero and the field
                // is set to null below.
                if (p >= -1 && p <= 3) proc = GetProcAddress(opengl32, field.Name);
                // The delegate is built with the field's own type, so the field's delegate type
                // must match the native signature.
                field.SetValue(null, proc == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer(proc, field.FieldType));
            }
        }

        /// <summary>
        /// Pins the array so that the garbage collector cannot move it while GL reads or writes
        /// through the pointer; the handle is freed even when the call throws. A null array goes to
        /// GL as a zero pointer.
        /// </summary>
        private static void Pinned(Array data, Action<IntPtr> call)
        {
            if (data == null) { call(IntPtr.Zero); return; }
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try { call(handle.AddrOfPinnedObject()); }
            finally { handle.Free(); }
        }

        /// <summary>
        /// Each wrapper only forwards to its private delegate; it adds no check and no error query.
        /// </summary>
        public static void Enable(uint cap) => glEnable(cap);
        public static void Disable(uint cap) => glDisable(cap);
        public static void BlendFunc(uint sfactor, uint dfactor) => glBlendFunc(sfactor, dfactor);
        public static void StencilMask(uint mask) => glStencilMask(mask);
        public static void Clear(uint mask) => glClear(mask);
        public static void ClearColor(float red, float green, float blue, float alpha) => glClearColor(red, green, blue, alpha);
        public static void ClearStencil(int s) => glClearStencil(s);
        public static void Viewport(int x, int y, int width, int height) => glViewport(x, y, width, height);
        public static void PointSize(float size) => glPointSize(size);
        /// <summary>
        /// GL writes into the pinned array, so the caller must size it for the query, for example
        /// four ints for GL_VIEWPORT.
        /// </summary>
        public static void GetIntegerv(uint pname, int[] values) => Pinned(values, p => glGetIntegerv(pname, p));
        public static void GetIntegerv(uint pname, ref int value)
        {
            // Four ints leave room for queries that return up to four values, such as GL_VIEWPORT;
            // only the first value is handed back.
            int[] values = new int[4];
            GetIntegerv(pname, values);
            value = values[0];
        }
        public static void GenTextures(int n, uint[] textures) => glGenTextures(n, textures);
        public static void DeleteTextures(int n, uint[] textures) => glDeleteTextures(n, textures);
        public static void BindTexture(uint target, uint texture) => glBindTexture(target, texture);
        public static void ActiveTexture(uint texture) => glActiveTexture(texture);
        /// <summary>
        /// The enum value is cast to int for the delegate; GL enum values are far below
        /// int.MaxValue, so the cast keeps the value.
        /// </summary>
        public static void TexParameteri(uint target, uint pname, uint param) => glTexParameteri(target, pname, (int)param);
        /// <summary>
        /// A null pixels array becomes a zero pointer, so GL only allocates the texture storage;
        /// SetPen in Shader uses this wrapper to upload a dash pattern of width pen.Data.Length.
        /// </summary>
        public static void TexImage1D(uint target, int level, int internalformat, int width, int border, uint format, uint type, byte[] pixels)
            => Pinned(pixels, p => glTexImage1D(target, level, internalformat, width, border, format, type, p));
        public static void TexImage2D(uint target, int level, int internalformat, int width, int height, int border, uint format, uint type, byte[] pixels)
            => Pinned(pixels, p => glTexImage2D(target, level, internalformat, width, height, border, format, type, p));
        public static void DrawArrays(uint mode, int first, int count) => glDrawArrays(mode, first, count);
        public static void DrawElements(uint mode, int count, uint type, int offset) => glDrawElements(mode, count, type, offset);
        public static void DrawElements(uint mode, int count, uint type, IntPtr offset) => glDrawElements(mode, count, type, offset);
        public static void GenBuffers(int n, uint[] buffers) => glGenBuffers(n, buffers);
        public static void DeleteBuffers(int n, uint[] buffers) => glDeleteBuffers(n, buffers);
        public static void BindBuffer(uint target, uint buffer) => glBindBuffer(target, buffer);
        public static void BindBufferBase(uint target, uint index, uint buffer) => glBindBufferBase(target, index, buffer);
        /// <summary>
        /// size is in bytes; a null data only allocates the storage.
        /// </summary>
        public static void BufferData(uint target, int size, Array data, uint usage) => Pinned(data, p => glBufferData(target, size, p, usage));
        /// <summary>
        /// offset and size are in bytes. For example, rewriting vertex 3 of a two-dimensional float
        /// set means offset 3 * 2 * 4 = 24 and size 2 * 4 = 8.
        /// </summary>
        public static void BufferSubData(uint target, int offset, int size, Array data) => Pinned(data, p => glBufferSubData(target, offset, size, p));
        public static void GenVertexArrays(int n, uint[] arrays) => glGenVertexArrays(n, arrays);
        public static void DeleteVertexArrays(int n, uint[] arrays) => glDeleteVertexArrays(n, arrays);
        public static void BindVertexArray(uint array) => glBindVertexArray(array);
        public static void EnableVertexAttribArray(uint index) => glEnableVertexAttribArray(index);
        /// <summary>
        /// offset is a byte offset into the bound array buffer.
        /// </summary>
        public static void VertexAttribPointer(uint index, int size, uint type, byte normalized, int stride, int offset) => glVertexAttribPointer(index, size, type, normalized, stride, offset);
        /// <summary>
        /// GL takes the normalized flag as a byte, so true becomes 1 and false becomes 0.
        /// </summary>
        public static void VertexAttribPointer(uint index, int size, uint type, bool normalized, int stride, IntPtr offset) => glVertexAttribPointer(index, size, type, (byte)(normalized ? 1 : 0), stride, offset);
        /// <summary>
        /// Looks up the named uniform block in a linked program; its index then goes to
        /// UniformBlockBinding.
        /// </summary>
        public static uint GetUniformBlockIndex(uint program, string name) => glGetUniformBlockIndex(program, name);
        /// <summary>
        /// Ties the program's uniform block to a binding point; a buffer bound with
        /// BindBufferBase(GL_UNIFORM_BUFFER, binding, buffer) then feeds that block.
        /// </summary>
        public static void UniformBlockBinding(uint program, uint index, uint binding) => glUniformBlockBinding(program, index, binding);
        /// <summary>
        /// Takes the device context, such as ContextHandle.HDC, and shows the back buffer of the
        /// double-buffered pixel format that GL.CreateContextCurrent chose.
        /// </summary>
        public static bool SwapBuffers(IntPtr hdc) => _SwapBuffers(hdc);
    }
}

namespace Draverio.Gcore
{
    /// <summary>
    /// Lives in another namespace, so code in Draverio.Gcore can reach the same GL statics as Core.
    /// </summary>
    public class Core : Draverio.GL.GLFunc { }
}
