/*
 * A native-callable static method stands in for the OpenGL entry point: the test wraps its
 * function pointer in the delegate type, calls it with two offsets, and the callback stores the
 * second offset in a static field for the test to check.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Draverio.GL;
using Xunit;

namespace Draverio.Tests.GL
{
    public class GLDelegatesTests
    {
        /// <summary>
        /// This is static because the UnmanagedCallersOnly callback cannot capture test state, and
        /// it is read after the call returns.
        /// </summary>
        private static long secondOffset;

        // Reads the offsets as the driver does: GLintptr, one pointer wide each.
        [UnmanagedCallersOnly]
        private static void VertexArrayVertexBuffers(uint vaobj, uint first, int count, IntPtr buffers, IntPtr offsets, IntPtr strides)
            => secondOffset = Marshal.ReadIntPtr(offsets, IntPtr.Size).ToInt64();

        [Fact]
        public void VertexArrayVertexBuffersPassesPointerWideOffsets()
        {
            IntPtr entry = typeof(GLDelegatesTests).GetMethod(nameof(VertexArrayVertexBuffers), BindingFlags.NonPublic | BindingFlags.Static).MethodHandle.GetFunctionPointer();
            var call = Marshal.GetDelegateForFunctionPointer<PFNGLVERTEXARRAYVERTEXBUFFERSPROC>(entry);
            // With offsets 16 and 32, the callback reads IntPtr.Size bytes at byte IntPtr.Size, so
            // it finds 32 only where each offset spans one pointer.
            call(1, 0, 2, new uint[] { 1, 2 }, new IntPtr[] { 16, 32 }, new[] { 12, 12 });
            Assert.Equal(32, secondOffset);
        }
    }
}
