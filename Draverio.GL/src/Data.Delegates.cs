/*
 * Declares managed delegate types whose signatures mirror OpenGL entry points and the
 * debug-message callback. A native function pointer can be wrapped and called from C# through
 * them, and a managed method can be handed to the driver as a callback. GL enums, object names and
 * bitfields map to uint, GLsizei and most offsets to int, GLboolean to byte, and opaque or
 * pointer-sized values such as sync objects to IntPtr. Input strings are marshalled as
 * null-terminated ANSI pointers, and text the driver writes back arrives in StringBuilder buffers.
 * No UnmanagedFunctionPointer attribute appears, so each type uses the platform's default
 * unmanaged calling convention.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Draverio.GL
{
	// デリゲート
	public delegate void GLDEBUGPROC(uint source, uint type, uint id, uint severity, int length, [MarshalAs(UnmanagedType.LPStr)]string message, IntPtr userParam);
	/// <summary>
	/// Same shape as GLDEBUGPROC: the driver calls it with the message's source, type, id and
	/// severity enums, the message length, the text converted from a null-terminated ANSI string,
	/// and the userParam given at registration, passed back as given.
	/// </summary>
	public delegate void GLDEBUGPROCARB(uint source, uint type, uint id, uint severity, int length, [MarshalAs(UnmanagedType.LPStr)]string message, IntPtr userParam);
	public unsafe delegate void PFNGLACTIVESHADERPROGRAMPROC(uint pipeline, uint program);
	public unsafe delegate void PFNGLACTIVETEXTUREPROC(uint texture);
	public unsafe delegate void PFNGLATTACHSHADERPROC(uint program, uint shader);
	public unsafe delegate void PFNGLBEGINARBPROC(uint code);
	public unsafe delegate void PFNGLBEGINCONDITIONALRENDERPROC(uint id, uint mode);
	public unsafe delegate void PFNGLBEGINQUERYINDEXEDPROC(uint target, uint index, uint id);
	public unsafe delegate void PFNGLBEGINQUERYPROC(uint target, uint id);
	public unsafe delegate void PFNGLBEGINTRANSFORMFEEDBACKPROC(uint primitiveMode);
	/// <summary>
	/// The binding takes effect only when the program is next linked, so it must be called before
	/// linking to matter.
	/// </summary>
	public delegate void PFNGLBINDATTRIBLOCATIONPROC(uint program, uint index, [MarshalAs(UnmanagedType.LPStr)]string name);
	public unsafe delegate void PFNGLBINDBUFFERBASEPROC(uint target, uint index, uint buffer);
	public unsafe delegate void PFNGLBINDBUFFERPROC(uint target, uint buffer);
	/// <summary>
	/// offset and size are pointer-sized to match GLintptr and GLsizeiptr, and offset must be a
	/// multiple of the target's required alignment.
	/// </summary>
	public unsafe delegate void PFNGLBINDBUFFERRANGEPROC(uint target, uint index, uint buffer, IntPtr offset, IntPtr size);
	/// <summary>
	/// buffers must hold at least count names; first 2 with count 3 binds indices 2, 3 and 4.
	/// </summary>
	public unsafe delegate void PFNGLBINDBUFFERSBASEPROC(uint target, uint first, int count, [MarshalAs(UnmanagedType.LPArray)]uint[] buffers);
	/// <summary>
	/// The three arrays are parallel and each needs count entries; entry i binds buffers[i] at
	/// index first + i over offsets[i] to offsets[i] + sizes[i].
	/// </summary>
	public unsafe delegate void PFNGLBINDBUFFERSRANGEPROC(uint target, uint first, int count, uint[] buffers, IntPtr[] offsets, IntPtr[] sizes);
	public delegate void PFNGLBINDFRAGDATALOCATIONINDEXEDPROC(uint program, uint colorNumber, uint index, [MarshalAs(UnmanagedType.LPStr)]string name);
	public delegate void PFNGLBINDFRAGDATALOCATIONPROC(uint program, uint color, [MarshalAs(UnmanagedType.LPStr)]string name);
	public unsafe delegate void PFNGLBINDFRAMEBUFFERPROC(uint target, uint framebuffer);
	/// <summary>
	/// layered is a GLboolean: 0 binds just the given layer, and any nonzero value binds all layers
	/// and ignores layer.
	/// </summary>
	public unsafe delegate void PFNGLBINDIMAGETEXTUREPROC(uint unit, uint texture, int level, byte layered, int layer, uint access, uint format);
	public unsafe delegate void PFNGLBINDIMAGETEXTURESPROC(uint first, int count, [MarshalAs(UnmanagedType.LPArray)]uint[] textures);
	public unsafe delegate void PFNGLBINDPROGRAMPIPELINEPROC(uint pipeline);
	public unsafe delegate void PFNGLBINDRENDERBUFFERPROC(uint target, uint renderbuffer);
	public unsafe delegate void PFNGLBINDSAMPLERPROC(uint unit, uint sampler);
	public unsafe delegate void PFNGLBINDSAMPLERSPROC(uint first, int count, [MarshalAs(UnmanagedType.LPArray)]uint[] samplers);
	public unsafe delegate void PFNGLBINDTEXTUREPROC(uint target, uint texture);
	public unsafe delegate void PFNGLBINDTEXTURESPROC(uint first, int count, [MarshalAs(UnmanagedType.LPArray)]uint[] textures);
	public unsafe delegate void PFNGLBINDTEXTUREUNITPROC(uint unit, uint texture);
	public unsafe delegate void PFNGLBINDTRANSFORMFEEDBACKPROC(uint target, uint id);
	public unsafe delegate void PFNGLBINDVERTEXARRAYPROC(uint array);
	/// <summary>
	/// offset is the byte position of the first element and stride the byte step between elements,
	/// e.g. interleaved three-float position and three-float normal give stride 24.
	/// </summary>
	public unsafe delegate void PFNGLBINDVERTEXBUFFERPROC(uint bindingindex, uint buffer, int offset, int stride);
	/// <summary>
	/// Parallel arrays as in the range variant: one pointer-sized offset and one int stride per
	/// buffer, count entries each.
	/// </summary>
	public unsafe delegate void PFNGLBINDVERTEXBUFFERSPROC(uint first, int count, [MarshalAs(UnmanagedType.LPArray)]uint[] buffers, [MarshalAs(UnmanagedType.LPArray)]IntPtr[] offsets, [MarshalAs(UnmanagedType.LPArray)]int[] strides);
	public unsafe delegate void PFNGLBLENDCOLORPROC(float red, float green, float blue, float alpha);
	public unsafe delegate void PFNGLBLENDEQUATIONIARBPROC(uint buf, uint mode);
	public unsafe delegate void PFNGLBLENDEQUATIONIPROC(uint buf, uint mode);
	public unsafe delegate void PFNGLBLENDEQUATIONPROC(uint mode);
	public unsafe delegate void PFNGLBLENDEQUATIONSEPARATEIARBPROC(uint buf, uint modeRGB, uint modeAlpha);
	public unsafe delegate void PFNGLBLENDEQUATIONSEPARATEIPROC(uint buf, uint modeRGB, uint modeAlpha);
	public unsafe delegate void PFNGLBLENDEQUATIONSEPARATEPROC(uint modeRGB, uint modeAlpha);
	public unsafe delegate void PFNGLBLENDFUNCIARBPROC(uint buf, uint src, uint dst);
	public unsafe delegate void PFNGLBLENDFUNCIPROC(uint buf, uint src, uint dst);
	public unsafe delegate void PFNGLBLENDFUNCPROC(uint sfactor, uint dfactor);
	public unsafe delegate void PFNGLBLENDFUNCSEPARATEIARBPROC(uint buf, uint srcRGB, uint dstRGB, uint srcAlpha, uint dstAlpha);
	public unsafe delegate void PFNGLBLENDFUNCSEPARATEIPROC(uint buf, uint srcRGB, uint dstRGB, uint srcAlpha, uint dstAlpha);
	public unsafe delegate void PFNGLBLENDFUNCSEPARATEPROC(uint sfactorRGB, uint dfactorRGB, uint sfactorAlpha, uint dfactorAlpha);
	/// <summary>
	/// With data as IntPtr.Zero the store is allocated with size bytes but not filled; otherwise
	/// size bytes are copied from data.
	/// </summary>
	public unsafe delegate void PFNGLBUFFERDATAPROC(uint target, int size, IntPtr data, uint usage);
	public unsafe delegate void PFNGLBUFFERPAGECOMMITMENTARBPROC(uint target, int offset, int size, byte commit);
	/// <summary>
	/// Unlike BufferData the store cannot be resized later, and flags decide which mapping and
	/// update operations are allowed.
	/// </summary>
	public unsafe delegate void PFNGLBUFFERSTORAGEPROC(uint target, int size, IntPtr data, uint flags);
	public unsafe delegate void PFNGLBUFFERSUBDATAPROC(uint target, int offset, int size, IntPtr data);
	/// <summary>
	/// Only the complete status means the framebuffer can be rendered to; any other returned value
	/// names why it cannot.
	/// </summary>
	public unsafe delegate uint PFNGLCHECKFRAMEBUFFERSTATUSPROC(uint target);
	public unsafe delegate uint PFNGLCHECKNAMEDFRAMEBUFFERSTATUSPROC(uint framebuffer, uint target);
	public unsafe delegate void PFNGLCLAMPCOLORPROC(uint target, uint clamp);
	public unsafe delegate void PFNGLCLEARBUFFERDATAPROC(uint target, uint internalformat, uint format, uint type, IntPtr data);
	/// <summary>
	/// Clears depth and stencil in one call; buffer must be the depth-stencil enum and drawbuffer
	/// 0.
	/// </summary>
	public unsafe delegate void PFNGLCLEARBUFFERFIPROC(uint buffer, int drawbuffer, float depth, int stencil);
	/// <summary>
	/// How many values are read depends on buffer: four floats for a color draw buffer, one for
	/// depth.
	/// </summary>
	public unsafe delegate void PFNGLCLEARBUFFERFVPROC(uint buffer, int drawbuffer, [MarshalAs(UnmanagedType.LPArray)]float[] value);
	public unsafe delegate void PFNGLCLEARBUFFERIVPROC(uint buffer, int drawbuffer, [MarshalAs(UnmanagedType.LPArray)]int[] value);
	public unsafe delegate void PFNGLCLEARBUFFERSUBDATAPROC(uint target, uint internalformat, int offset, int size, uint format, uint type, IntPtr data);
	public unsafe delegate void PFNGLCLEARBUFFERUIVPROC(uint buffer, int drawbuffer, [MarshalAs(UnmanagedType.LPArray)]uint[] value);
	public unsafe delegate void PFNGLCLEARCOLORPROC(float red, float green, float blue, float alpha);
	public unsafe delegate void PFNGLCLEARDEPTHFPROC(float d);
	/// <summary>
	/// Double-precision form of the depth clear value; like the float form, the value is clamped to
	/// 0..1.
	/// </summary>
	public unsafe delegate void PFNGLCLEARDEPTHPROC(double depth);
	public unsafe delegate void PFNGLCLEARNAMEDBUFFERDATAPROC(uint buffer, uint internalformat, uint format, uint type, IntPtr data);
	public unsafe delegate void PFNGLCLEARNAMEDBUFFERSUBDATAPROC(uint buffer, uint internalformat, int offset, int size, uint format, uint type, IntPtr data);
	public unsafe delegate void PFNGLCLEARNAMEDFRAMEBUFFERFIPROC(uint framebuffer, uint buffer, int drawbuffer, float depth, int stencil);
	public unsafe delegate void PFNGLCLEARNAMEDFRAMEBUFFERFVPROC(uint framebuffer, uint buffer, int drawbuffer, [MarshalAs(UnmanagedType.LPArray)]float[] value);
	public unsafe delegate void PFNGLCLEARNAMEDFRAMEBUFFERIVPROC(uint framebuffer, uint buffer, int drawbuffer, [MarshalAs(UnmanagedType.LPArray)]int[] value);
	public unsafe delegate void PFNGLCLEARNAMEDFRAMEBUFFERUIVPROC(uint framebuffer, uint buffer, int drawbuffer, [MarshalAs(UnmanagedType.LPArray)]uint[] value);
	/// <summary>
	/// mask is a bitwise OR of buffer bits, so combining the color and depth bits clears both in
	/// one call.
	/// </summary>
	public unsafe delegate void PFNGLCLEARPROC(uint mask);
	public unsafe delegate void PFNGLCLEARSTENCILPROC(int s);
	public unsafe delegate void PFNGLCLEARTEXIMAGEPROC(uint texture, int level, uint format, uint type, IntPtr data);
	/// <summary>
	/// sync comes from PFNGLFENCESYNCPROC and timeout is in nanoseconds, so 1,000,000 waits up to
	/// one millisecond; the result says whether the fence was already signaled, became signaled,
	/// timed out or failed.
	/// </summary>
	public unsafe delegate uint PFNGLCLIENTWAITSYNCPROC(IntPtr sync, uint flags, ulong timeout);
	public unsafe delegate void PFNGLCLIPCONTROLPROC(uint origin, uint depth);
	public unsafe delegate void PFNGLCOLORMASKIPROC(uint index, byte r, byte g, byte b, byte a);
	/// <summary>
	/// Each channel is a GLboolean byte: (1, 1, 1, 0) allows writes to red, green and blue and
	/// blocks alpha.
	/// </summary>
	public unsafe delegate void PFNGLCOLORMASKPROC(byte red, byte green, byte blue, byte alpha);
	public unsafe delegate void PFNGLCOLORP3UIPROC(uint type, uint color);
	public unsafe delegate void PFNGLCOLORP3UIVPROC(uint type, [MarshalAs(UnmanagedType.LPArray)]uint[] color);
	public unsafe delegate void PFNGLCOLORP4UIPROC(uint type, uint color);
	public unsafe delegate void PFNGLCOLORP4UIVPROC(uint type, [MarshalAs(UnmanagedType.LPArray)]uint[] color);
	public delegate void PFNGLCOMPILESHADERINCLUDEARBPROC(uint shader, int count, [MarshalAs(UnmanagedType.LPStr)]ref string path, [MarshalAs(UnmanagedType.LPArray)]int[] length);
	public unsafe delegate void PFNGLCOMPILESHADERPROC(uint shader);
	public unsafe delegate void PFNGLCOMPRESSEDTEXIMAGE1DPROC(uint target, int level, uint internalformat, int width, int border, int imageSize, IntPtr data);
	public unsafe delegate void PFNGLCOMPRESSEDTEXIMAGE2DPROC(uint target, int level, uint internalformat, int width, int height, int border, int imageSize, IntPtr data);
	public unsafe delegate void PFNGLCOMPRESSEDTEXIMAGE3DPROC(uint target, int level, uint internalformat, int width, int height, int depth, int border, int imageSize, IntPtr data);
	public unsafe delegate void PFNGLCOMPRESSEDTEXSUBIMAGE1DPROC(uint target, int level, int xoffset, int width, uint format, int imageSize, IntPtr data);
	public unsafe delegate void PFNGLCOMPRESSEDTEXSUBIMAGE2DPROC(uint target, int level, int xoffset, int yoffset, int width, int height, uint format, int imageSize, IntPtr data);
	public unsafe delegate void PFNGLCOMPRESSEDTEXTURESUBIMAGE1DPROC(uint texture, int level, int xoffset, int width, uint format, int imageSize, IntPtr data);
	public unsafe delegate void PFNGLCOMPRESSEDTEXTURESUBIMAGE2DPROC(uint texture, int level, int xoffset, int yoffset, int width, int height, uint format, int imageSize, IntPtr data);
	public unsafe delegate void PFNGLCOPYBUFFERSUBDATAPROC(uint readTarget, uint writeTarget, int readOffset, int writeOffset, int size);
	public unsafe delegate void PFNGLCOPYNAMEDBUFFERSUBDATAPROC(uint readBuffer, uint writeBuffer, int readOffset, int writeOffset, int size);
	public unsafe delegate void PFNGLCOPYTEXIMAGE1DPROC(uint target, int level, uint internalformat, int x, int y, int width, int border);
	public unsafe delegate void PFNGLCOPYTEXSUBIMAGE1DPROC(uint target, int level, int xoffset, int x, int y, int width);
	public unsafe delegate void PFNGLCOPYTEXTURESUBIMAGE1DPROC(uint texture, int level, int xoffset, int x, int y, int width);
	/// <summary>
	/// Create variants reserve names and also create the objects, so the names work with
	/// direct-state calls at once; buffers needs room for n names.
	/// </summary>
	public unsafe delegate void PFNGLCREATEBUFFERSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] buffers);
	public unsafe delegate void PFNGLCREATEFRAMEBUFFERSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] framebuffers);
	public unsafe delegate void PFNGLCREATEPROGRAMPIPELINESPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] pipelines);
	public unsafe delegate uint PFNGLCREATEPROGRAMPROC();
	public unsafe delegate void PFNGLCREATEQUERIESPROC(uint target, int n, [MarshalAs(UnmanagedType.LPArray)]uint[] ids);
	public unsafe delegate void PFNGLCREATERENDERBUFFERSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] renderbuffers);
	public unsafe delegate void PFNGLCREATESAMPLERSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] samplers);
	public unsafe delegate uint PFNGLCREATESHADERPROC(uint type);
	/// <summary>
	/// strings is marshalled as an array of ANSI pointers and count should equal its length; the
	/// result is a linked separable program, or 0 on failure.
	/// </summary>
	public delegate uint PFNGLCREATESHADERPROGRAMVPROC(uint type, int count, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)]string[] strings);
	public unsafe delegate IntPtr PFNGLCREATESYNCFROMCLEVENTARBPROC(IntPtr context, IntPtr _event, uint flags);
	public unsafe delegate void PFNGLCREATETEXTURESPROC(uint target, int n, [MarshalAs(UnmanagedType.LPArray)]uint[] textures);
	public unsafe delegate void PFNGLCREATETRANSFORMFEEDBACKSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] ids);
	public unsafe delegate void PFNGLCREATEVERTEXARRAYSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] arrays);
	public unsafe delegate void PFNGLCULLFACEPROC(uint mode);
	/// <summary>
	/// The callback is a raw pointer, so a GLDEBUGPROCARB must be converted with
	/// Marshal.GetFunctionPointerForDelegate, and that delegate kept referenced while the driver
	/// may call it, or garbage collection can free it underneath the driver.
	/// </summary>
	public delegate void PFNGLDEBUGMESSAGECALLBACKARBPROC(IntPtr callback, IntPtr userParam);
	/// <summary>
	/// The runtime converts the GLDEBUGPROC to a function pointer, but the pointer does not keep
	/// the delegate alive, so the caller must hold a reference while messages can arrive.
	/// </summary>
	public unsafe delegate void PFNGLDEBUGMESSAGECALLBACKPROC(GLDEBUGPROC callback, IntPtr userParam);
	public delegate void PFNGLDEBUGMESSAGECONTROLARBPROC(uint source, uint type, uint severity, int count, [MarshalAs(UnmanagedType.LPArray)]uint[] ids, byte enabled);
	/// <summary>
	/// With count 0 and null ids, enabled applies to every message matching source, type and
	/// severity; when ids are given, only those messages change.
	/// </summary>
	public unsafe delegate void PFNGLDEBUGMESSAGECONTROLPROC(uint source, uint type, uint severity, int count, [MarshalAs(UnmanagedType.LPArray)]uint[] ids, byte enabled);
	public delegate void PFNGLDEBUGMESSAGEINSERTARBPROC(uint source, uint type, uint id, uint severity, int length, [MarshalAs(UnmanagedType.LPStr)]string buf);
	/// <summary>
	/// A negative length tells the driver buf is null-terminated; otherwise exactly length
	/// characters are read.
	/// </summary>
	public delegate void PFNGLDEBUGMESSAGEINSERTPROC(uint source, uint type, uint id, uint severity, int length, [MarshalAs(UnmanagedType.LPStr)]string buf);
	/// <summary>
	/// n entries are read; zero and names that are not buffers are ignored.
	/// </summary>
	public unsafe delegate void PFNGLDELETEBUFFERSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] buffers);
	public unsafe delegate void PFNGLDELETEFRAMEBUFFERSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] framebuffers);
	/// <summary>
	/// A namelen of -1 treats name as null-terminated.
	/// </summary>
	public delegate void PFNGLDELETENAMEDSTRINGARBPROC(int namelen, [MarshalAs(UnmanagedType.LPStr)]string name);
	public unsafe delegate void PFNGLDELETEPROGRAMPIPELINESPROC(int n, uint[] pipelines);
	public unsafe delegate void PFNGLDELETEPROGRAMPROC(uint program);
	public unsafe delegate void PFNGLDELETEQUERIESPROC(int n, uint[] ids);
	public unsafe delegate void PFNGLDELETERENDERBUFFERSPROC(int n, uint[] renderbuffers);
	public unsafe delegate void PFNGLDELETESAMPLERSPROC(int count, uint[] samplers);
	public unsafe delegate void PFNGLDELETESHADERPROC(uint shader);
	/// <summary>
	/// A sync still being waited on is only flagged, and removed once no wait uses it.
	/// </summary>
	public unsafe delegate void PFNGLDELETESYNCPROC(IntPtr sync);
	public unsafe delegate void PFNGLDELETETEXTURESPROC(int n, uint[] textures);
	public unsafe delegate void PFNGLDELETETRANSFORMFEEDBACKSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] ids);
	public unsafe delegate void PFNGLDELETEVERTEXARRAYSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] arrays);
	public unsafe delegate void PFNGLDEPTHFUNCPROC(uint func);
	/// <summary>
	/// flag is a GLboolean byte: 0 stops depth writes, nonzero allows them.
	/// </summary>
	public unsafe delegate void PFNGLDEPTHMASKPROC(byte flag);
	/// <summary>
	/// v holds count near/far pairs, so count 2 needs four doubles and sets viewports first and
	/// first + 1.
	/// </summary>
	public unsafe delegate void PFNGLDEPTHRANGEARRAYVPROC(uint first, int count, [MarshalAs(UnmanagedType.LPArray)]double[] v);
	public unsafe delegate void PFNGLDEPTHRANGEFPROC(float n, float f);
	public unsafe delegate void PFNGLDEPTHRANGEINDEXEDPROC(uint index, double n, double f);
	public unsafe delegate void PFNGLDEPTHRANGEPROC(double near, double far);
	public unsafe delegate void PFNGLDETACHSHADERPROC(uint program, uint shader);
	public unsafe delegate void PFNGLDISABLEIPROC(uint target, uint index);
	public unsafe delegate void PFNGLDISABLEPROC(uint cap);
	public unsafe delegate void PFNGLDISABLEVERTEXARRAYATTRIBPROC(uint vaobj, uint index);
	public unsafe delegate void PFNGLDISABLEVERTEXATTRIBARRAYPROC(uint index);
	public unsafe delegate void PFNGLDISPATCHCOMPUTEGROUPSIZEARBPROC(uint num_groups_x, uint num_groups_y, uint num_groups_z, uint group_size_x, uint group_size_y, uint group_size_z);
	/// <summary>
	/// indirect is a byte offset into the buffer bound to the dispatch-indirect target, where three
	/// uint group counts are read.
	/// </summary>
	public unsafe delegate void PFNGLDISPATCHCOMPUTEINDIRECTPROC(int indirect);
	public unsafe delegate void PFNGLDISPATCHCOMPUTEPROC(uint num_groups_x, uint num_groups_y, uint num_groups_z);
	/// <summary>
	/// indirect is a byte offset into the buffer bound to the draw-indirect target, where count,
	/// instance count, first vertex and base instance are read.
	/// </summary>
	public unsafe delegate void PFNGLDRAWARRAYSINDIRECTPROC(uint mode, IntPtr indirect);
	public unsafe delegate void PFNGLDRAWARRAYSINSTANCEDBASEINSTANCEPROC(uint mode, int first, int count, int primcount, uint baseinstance);
	public unsafe delegate void PFNGLDRAWARRAYSINSTANCEDPROC(uint mode, int first, int count, int primcount);
	/// <summary>
	/// Draws count vertices from first, e.g. first 3 and count 6 use vertices 3 through 8.
	/// </summary>
	public unsafe delegate void PFNGLDRAWARRAYSPROC(uint mode, int first, int count);
	public unsafe delegate void PFNGLDRAWBUFFERPROC(uint mode);
	public unsafe delegate void PFNGLDRAWBUFFERSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] bufs);
	/// <summary>
	/// basevertex is added to every fetched index, so index 2 with basevertex 100 reads vertex 102.
	/// </summary>
	public unsafe delegate void PFNGLDRAWELEMENTSBASEVERTEXPROC(uint mode, int count, uint type, IntPtr indices, int basevertex);
	public unsafe delegate void PFNGLDRAWELEMENTSINDIRECTPROC(uint mode, uint type, IntPtr indirect);
	public unsafe delegate void PFNGLDRAWELEMENTSINSTANCEDBASEINSTANCEPROC(uint mode, int count, uint type, IntPtr indices, int primcount, uint baseinstance);
	public unsafe delegate void PFNGLDRAWELEMENTSINSTANCEDBASEVERTEXBASEINSTANCEPROC(uint mode, int count, uint type, IntPtr indices, int primcount, int basevertex, uint baseinstance);
	public unsafe delegate void PFNGLDRAWELEMENTSINSTANCEDBASEVERTEXPROC(uint mode, int count, uint type, IntPtr indices, int primcount, int basevertex);
	public unsafe delegate void PFNGLDRAWELEMENTSINSTANCEDPROC(uint mode, int count, uint type, IntPtr indices, int primcount);
	/// <summary>
	/// With an element buffer bound, indices is a byte offset: starting at the fourth
	/// unsigned-short index gives offset 6, and type must match the stored index size.
	/// </summary>
	public unsafe delegate void PFNGLDRAWELEMENTSPROC(uint mode, int count, uint type, IntPtr indices);
	/// <summary>
	/// start and end promise the smallest and largest index used, so the driver can limit vertex
	/// work; indices outside them give undefined results.
	/// </summary>
	public unsafe delegate void PFNGLDRAWRANGEELEMENTSBASEVERTEXPROC(uint mode, uint start, uint end, int count, uint type, IntPtr indices, int basevertex);
	public unsafe delegate void PFNGLDRAWRANGEELEMENTSPROC(uint mode, uint start, uint end, int count, uint type, IntPtr indices);
	public unsafe delegate void PFNGLDRAWTRANSFORMFEEDBACKINSTANCEDPROC(uint mode, uint id, int primcount);
	public unsafe delegate void PFNGLDRAWTRANSFORMFEEDBACKPROC(uint mode, uint id);
	public unsafe delegate void PFNGLDRAWTRANSFORMFEEDBACKSTREAMINSTANCEDPROC(uint mode, uint id, uint stream, int primcount);
	public unsafe delegate void PFNGLDRAWTRANSFORMFEEDBACKSTREAMPROC(uint mode, uint id, uint stream);
	public unsafe delegate void PFNGLENABLEIPROC(uint target, uint index);
	public unsafe delegate void PFNGLENABLEPROC(uint cap);
	public unsafe delegate void PFNGLENABLEVERTEXARRAYATTRIBPROC(uint vaobj, uint index);
	public unsafe delegate void PFNGLENABLEVERTEXATTRIBARRAYPROC(uint index);
	public unsafe delegate void PFNGLENDARBPROC();
	public unsafe delegate void PFNGLENDCONDITIONALRENDERPROC();
	public unsafe delegate void PFNGLENDQUERYINDEXEDPROC(uint target, uint index);
	public unsafe delegate void PFNGLENDQUERYPROC(uint target);
	public unsafe delegate void PFNGLENDTRANSFORMFEEDBACKPROC();
	/// <summary>
	/// Returns an opaque sync handle for PFNGLCLIENTWAITSYNCPROC, which must later be released
	/// through PFNGLDELETESYNCPROC.
	/// </summary>
	public unsafe delegate IntPtr PFNGLFENCESYNCPROC(uint condition, uint flags);
	/// <summary>
	/// Blocks until every earlier command has finished, while the flush delegate only makes sure
	/// they are submitted.
	/// </summary>
	public unsafe delegate void PFNGLFINISHPROC();
	/// <summary>
	/// offset is relative to the start of the mapped range, not the buffer, and this applies only
	/// to mappings made with explicit flushing.
	/// </summary>
	public unsafe delegate void PFNGLFLUSHMAPPEDBUFFERRANGEPROC(uint target, int offset, int length);
	public unsafe delegate void PFNGLFLUSHMAPPEDNAMEDBUFFERRANGEPROC(uint buffer, int offset, int length);
	public unsafe delegate void PFNGLFLUSHPROC();
	public unsafe delegate void PFNGLFRAMEBUFFERPARAMETERIPROC(uint target, uint pname, int param);
	public unsafe delegate void PFNGLFRAMEBUFFERRENDERBUFFERPROC(uint target, uint attachment, uint renderbuffertarget, uint renderbuffer);
	public unsafe delegate void PFNGLFRAMEBUFFERTEXTURE1DPROC(uint target, uint attachment, uint textarget, uint texture, int level);
	public unsafe delegate void PFNGLFRAMEBUFFERTEXTURE2DPROC(uint target, uint attachment, uint textarget, uint texture, int level);
	public unsafe delegate void PFNGLFRAMEBUFFERTEXTURE3DPROC(uint target, uint attachment, uint textarget, uint texture, int level, int zoffset);
	public unsafe delegate void PFNGLFRAMEBUFFERTEXTURELAYERPROC(uint target, uint attachment, uint texture, int level, int layer);
	public unsafe delegate void PFNGLFRAMEBUFFERTEXTUREPROC(uint target, uint attachment, uint texture, int level);
	public unsafe delegate void PFNGLFRONTFACEPROC(uint mode);
	/// <summary>
	/// Gen variants only reserve names; each object is created at its first bind, unlike the Create
	/// variants. buffers receives n names.
	/// </summary>
	public unsafe delegate void PFNGLGENBUFFERSPROC(int n, uint[] buffers);
	public unsafe delegate void PFNGLGENERATEMIPMAPPROC(uint target);
	public unsafe delegate void PFNGLGENERATETEXTUREMIPMAPPROC(uint texture);
	public unsafe delegate void PFNGLGENFRAMEBUFFERSPROC(int n, uint[] framebuffers);
	public unsafe delegate void PFNGLGENPROGRAMPIPELINESPROC(int n, uint[] pipelines);
	public unsafe delegate void PFNGLGENQUERIESPROC(int n, uint[] ids);
	public unsafe delegate void PFNGLGENRENDERBUFFERSPROC(int n, uint[] renderbuffers);
	public unsafe delegate void PFNGLGENSAMPLERSPROC(int count, uint[] samplers);
	public unsafe delegate void PFNGLGENTEXTURESPROC(int n, uint[] textures);
	public unsafe delegate void PFNGLGENTRANSFORMFEEDBACKSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] ids);
	public unsafe delegate void PFNGLGENVERTEXARRAYSPROC(int n, [MarshalAs(UnmanagedType.LPArray)]uint[] arrays);
	/// <summary>
	/// The underscore in _params, like _event, is needed because params and event are C# keywords.
	/// </summary>
	public unsafe delegate void PFNGLGETACTIVEATOMICCOUNTERBUFFERIVPROC(uint program, uint bufferIndex, uint pname, [MarshalAs(UnmanagedType.LPArray)]int[] _params);
	/// <summary>
	/// Each output array gets one value for the attribute at index. length receives the characters
	/// written without the terminator, size its array size, and type its GL type. name must have
	/// capacity for bufSize; with bufSize 256 an attribute called position gives length[0] = 8.
	/// </summary>
	public unsafe delegate void PFNGLGETACTIVEATTRIBPROC(uint program, uint index, int bufSize, [MarshalAs(UnmanagedType.LPArray)]int[] length, [MarshalAs(UnmanagedType.LPArray)]int[] size, [MarshalAs(UnmanagedType.LPArray)]uint[] type, [MarshalAs(UnmanagedType.LPStr)]StringBuilder name);
	public unsafe delegate void PFNGLGETACTIVESUBROUTINENAMEPROC(uint program, uint shadertype, uint index, int bufsize, [MarshalAs(UnmanagedType.LPArray)]int[] length, [MarshalAs(UnmanagedType.LPStr)]StringBuilder name);
	public unsafe delegate void PFNGLGETACTIVESUBROUTINEUNIFORMIVPROC(uint program, uint shadertype, uint index, uint pname, [MarshalAs(UnmanagedType.LPArray)]int[] values);
	public unsafe delegate void PFNGLGETACTIVESUBROUTINEUNIFORMNAMEPROC(uint program, uint shadertype, uint index, int bufsize, [MarshalAs(UnmanagedType.LPArray)]int[] length, [MarshalAs(UnmanagedType.LPStr)]StringBuilder name);
	public unsafe delegate void PFNGLGETACTIVEUNIFORMBLOCKIVPROC(uint program, uint uniformBlockIndex, uint pname, [MarshalAs(UnmanagedType.LPArray)]int[] _params);
	public unsafe delegate void PFNGLGETACTIVEUNIFORMBLOCKNAMEPROC(uint program, uint uniformBlockIndex, int bufSize, [MarshalAs(UnmanagedType.LPArray)]int[] length, [MarshalAs(UnmanagedType.LPStr)]StringBuilder uniformBlockName);
	public unsafe delegate void PFNGLGETACTIVEUNIFORMNAMEPROC(uint program, uint uniformIndex, int bufSize, [MarshalAs(UnmanagedType.LPArray)] int[] length, [MarshalAs(UnmanagedType.LPStr)]StringBuilder uniformName);
	public unsafe delegate void PFNGLGETACTIVEUNIFORMPROC(uint program, uint index, int bufSize, [MarshalAs(UnmanagedType.LPArray)]int[] length, [MarshalAs(UnmanagedType.LPArray)]int[] size, [MarshalAs(UnmanagedType.LPArray)]uint[] type, [MarshalAs(UnmanagedType.LPStr)]StringBuilder name);
	public unsafe delegate void PFNGLGETACTIVEUNIFORMSIVPROC(uint program, int uniformCount, [MarshalAs(UnmanagedType.LPArray)]uint[] uniformIndices, uint pname, [MarshalAs(UnmanagedType.LPArray)]int[] _params);
	public unsafe delegate void PFNGLGETATTACHEDSHADERSPROC(uint program, int maxCount, [MarshalAs(UnmanagedType.LPArray)]int[] count, [MarshalAs(UnmanagedType.LPArray)]uint[] obj);
	/// <summary>
	/// Returns -1 when name is not an active attribute of the linked program.
	/// </summary>
	public unsafe delegate int PFNGLGETATTRIBLOCATIONPROC(uint program, [MarshalAs(UnmanagedType.LPStr)]string name);
	public unsafe delegate void PFNGLGETBOOLEANI_VPROC(uint target, uint index, [MarshalAs(UnmanagedType.LPArray)]byte[] data);
	/// <summary>
	/// Values come back one byte each, 0 for false and 1 for true, and the array must hold as many
	/// as pname yields.
	/// </summary>
	public unsafe delegate void PFNGLGETBOOLEANVPROC(uint pname, [MarshalAs(UnmanagedType.LPArray)]byte[] _params);
	public unsafe delegate void PFNGLGETBUFFERPARAMETERI64VPROC(uint target, uint pname, [MarshalAs(UnmanagedType.LPArray)]long[] _params);
	public unsafe delegate void PFNGLGETBUFFERPARAMETERIVPROC(uint target, uint pname, [MarshalAs(UnmanagedType.LPArray)]int[] _params);
	/// <summary>
	/// Receives the current mapping address of the buffer bound to target, or zero when it is not
	/// mapped.
	/// </summary>
	public unsafe delegate void PFNGLGETBUFFERPOINTERVPROC(uint target, uint pname, [MarshalAs(UnmanagedType.LPArray)]IntPtr[] _params);
	public unsafe delegate void PFNGLGETBUFFERSUBDATAPROC(uint target, int offset, int size, IntPtr data);
	public unsafe delegate void PFNGLGETCOMPRESSEDTEXIMAGEPROC(uint target, int level, IntPtr img);
	public unsafe delegate void PFNGLGETCOMPRESSEDTEXTUREIMAGEPROC(uint texture, int level, int bufSize, IntPtr pixels);
	/// <summary>
	/// Fetches up to count messages: each per-message array needs count entries, messageLog gets
	/// their text within bufsize characters, and the return value is how many were fetched.
	/// </summary>
	public unsafe delegate uint PFNGLGETDEBUGMESSAGELOGARBPROC(uint count, int bufsize, [MarshalAs(UnmanagedType.LPArray)]uint[] sources, [MarshalAs(UnmanagedType.LPArray)]uint[] types, [MarshalAs(UnmanagedType.LPArray)]uint[] ids, [MarshalAs(UnmanagedType.LPArray)]uint[] severities, [MarshalAs(UnmanagedType.LPArray)]int[] lengths, [MarshalAs(UnmanagedType.LPStr)]StringBuilder messageLog);
	public unsafe delegate void PFNGLGETDOUBLEI_VPROC(uint target, uint index, [MarshalAs(UnmanagedType.LPArray)]double[] data);
	public unsafe delegate void PFNGLGETDOUBLEVPROC(uint pname, [MarshalAs(UnmanagedType.LPArray)]double[] _params);
	/// <summary>
	/// Each call returns and clears one recorded error; 0 means none remain, so callers loop until
	/// they get 0.
	/// </summary>
	public unsafe delegate uint PFNGLGETERRORPROC();
	public unsafe delegate void PFNGLGETFLOATI_VPROC(uint target, uint index, [MarshalAs(UnmanagedType.LPArray)]float[] data);
	/// <summary>
	/// _params is a raw pointer, so the caller supplies pinned or unmanaged memory big enough for
	/// pname, e.g. four floats for the color clear value.
	/// </summary>
	public unsafe delegate void PFNGLGETFLOATVPROC(uint pname, IntPtr _params);
	public unsafe delegate int PFNGLGETFRAGDATAINDEXPROC(uint program, [MarshalAs(UnmanagedType.LPStr)]string name);
	public unsafe delegate int PFNGLGETFRAGDATALOCATIONPROC(uint program, [MarshalAs(UnmanagedType.LPStr)]string name);
	public unsafe delegate void PFNGLGETFRAMEBUFFERATTACHMENTPARAMETERIVPROC(uint target, uint attachment, uint pname, [MarshalAs(UnmanagedType.LPArray)]int[] _params);
	public unsafe delegate void PFNGLGETFRAMEBUFFERPARAMETERIVPROC(uint target, uint pname, [MarshalAs(UnmanagedType.LPArray)]int[] _params);
	public unsafe delegate uint PFNGLGETGRAPHICSRESETSTATUSARBPROC();
	public unsafe delegate uint PFNGLGETGRAPHICSRESETSTATUSPROC();
	/// <summary>
	/// layered is a GLboolean byte; the result is a 64-bit bindless image handle.
	/// </summary>
	public unsafe delegate ulong PFNGLGETIMAGEHANDLEARBPROC(uint texture, int level, byte layered, int layer, uint format);
	public unsafe delegate void PFNGLGETINTEGER64I_VPROC(uint target, uint index, [MarshalAs(UnmanagedType.LPArray)]long[] data);
	public unsafe delegate void PFNGLGETINTEGER64VPROC(uint pname, [MarshalAs(UnmanagedType.LPArray)]long[] _params);
	public unsafe delegate void PFNGLGETINTEGERI_VPROC(uint target, uint index, [MarshalAs(UnmanagedType.LPArray)]int[] data);
	/// <summary>
	/// As with the float query, the memory must fit pname, e.g. four ints for the viewport.
	/// </summary>
	public unsafe delegate void PFNGLGETINTEGERVPROC(uint pname, IntPtr _params);
	/// <summary>
	/// bufSize limits how many long values are written into _params.
	/// </summary>
	public unsafe delegate void PFNGLGETINTERNALFORMATI64VPROC(uint target, uint internalformat, uint pname, int bufSize, [MarshalAs(UnmanagedType.LPArray)]long[] _params);

}
