/*
 * Declares delegate types that match the C signatures of OpenGL entry points, from the query
 * functions through the program uniform setters, so a native function pointer can be wrapped and
 * called from C#, for example through Marshal.GetDelegateForFunctionPointer. The aliases above map
 * each OpenGL C type name onto a .NET primitive or IntPtr, so each signature reads like its C
 * prototype while the marshaler sees plain numbers. Outputs are typed as arrays or StringBuilder
 * objects that the caller allocates and the driver fills. Handles, sync objects and raw memory
 * travel as IntPtr. The delegates hold no state of their own.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Draverio.GL
{
  using void_t     = System.UInt32;
  using bitfield_t = System.UInt32;
  using enum_t     = System.UInt32;
  using boolean_t  = System.Byte;
  using int_t      = System.Int32;
  using uint_t     = System.UInt32;
  using short_t    = System.Int16;
  using ushort_t   = System.UInt16;
  using int64_t    = System.Int64;
  using uint64_t   = System.UInt64;
  using char_t     = System.SByte;
  using uchar_t    = System.Byte;
  using ssize_t    = System.IntPtr;
  using sizei_t    = System.Int32;
  using sizeiptr_t = System.IntPtr;
  using float_t    = System.Single;
  using double_t   = System.Double;
  using intptr_t   = System.IntPtr;
  using sync_t     = System.IntPtr;
  using vdpauSurface_t = System.IntPtr;
  using GLDEBUGPROC_t = System.IntPtr;
  using void_p     = System.IntPtr;
  using GLDUBUGPROCARB_t = System.IntPtr;
  using GLvdpauSurfaceNV = System.IntPtr;
  using GLDEBUGPROCKHR_t = System.IntPtr;

  /// <summary>
  /// bufSize counts ints, not bytes, so an int[4] goes with bufSize 4. Because int[] is blittable,
  /// the marshaler pins it for the call and the driver's writes land directly in the caller's
  /// array.
  /// </summary>
  public delegate void PFNGLGETINTERNALFORMATIVPROC(enum_t target, enum_t internalformat, enum_t pname, int_t bufSize, int_t[] _params);
  public delegate void PFNGLGETMULTISAMPLEFVPROC(enum_t pname, uint_t index, float_t[] val);
  public delegate void PFNGLGETNAMEDBUFFERPARAMETERI64VPROC(uint_t buffer, enum_t pname, int64_t[] _params);
  public delegate void PFNGLGETNAMEDBUFFERPARAMETERIVPROC(uint_t buffer, enum_t pname, int_t[] _params);
  /// <summary>
  /// The mapped pointer arrives in a one-element IntPtr array. It is native memory and is only
  /// meaningful while the buffer stays mapped.
  /// </summary>
  public delegate void PFNGLGETNAMEDBUFFERPOINTERVPROC(uint_t buffer, enum_t pname, void_p[] _params);
  /// <summary>
  /// Copies size bytes from offset in the buffer's store into the memory data points at. An IntPtr
  /// carries no length, so the caller must supply a block of at least size bytes.
  /// </summary>
  public delegate void PFNGLGETNAMEDBUFFERSUBDATAPROC(uint_t buffer, intptr_t offset, sizei_t size, void_p data);
  public delegate void PFNGLGETNAMEDFRAMEBUFFERATTACHMENTPARAMETERIVPROC(uint_t framebuffer, enum_t attachment, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETNAMEDFRAMEBUFFERPARAMETERIVPROC(uint_t framebuffer, enum_t pname, int_t[] param);
  public delegate void PFNGLGETNAMEDRENDERBUFFERPARAMETERIVPROC(uint_t renderbuffer, enum_t pname, int_t[] _params);
  /// <summary>
  /// A negative namelen means name is read up to its terminator, which the LPStr marshaler always
  /// appends, so -1 is the simple choice. The StringBuilder's capacity should be at least bufSize,
  /// because the marshaler sizes the native buffer from that capacity before copying back.
  /// stringlen[0] receives the count written.
  /// </summary>
  public delegate void PFNGLGETNAMEDSTRINGARBPROC(sizei_t namelen, [MarshalAs(UnmanagedType.LPStr)] string name, sizei_t bufSize, sizei_t[] stringlen, [MarshalAs(UnmanagedType.LPStr)] StringBuilder _string);
  public delegate void PFNGLGETNAMEDSTRINGIVARBPROC(sizei_t namelen, [MarshalAs(UnmanagedType.LPStr)] string name, enum_t pname, int_t[] _params);
  /// <summary>
  /// The getn readers take bufSize in bytes and report an error instead of writing past it. The
  /// destination is raw memory, so bufSize must describe the block the IntPtr points at.
  /// </summary>
  public delegate void PFNGLGETNCOLORTABLEARBPROC(enum_t target, enum_t format, enum_t type, sizei_t bufSize, void_p table);
  public delegate void PFNGLGETNCOMPRESSEDTEXIMAGEARBPROC(enum_t target, int_t lod, sizei_t bufSize, void_p img);
  public delegate void PFNGLGETNCOMPRESSEDTEXIMAGEPROC(enum_t target, int_t lod, sizei_t bufSize, void_p pixels);
  public delegate void PFNGLGETNCONVOLUTIONFILTERARBPROC(enum_t target, enum_t format, enum_t type, sizei_t bufSize, void_p image);
  /// <summary>
  /// reset is a GL boolean carried as a byte: 1 clears the counters after the read and 0 keeps
  /// them.
  /// </summary>
  public delegate void PFNGLGETNHISTOGRAMARBPROC(enum_t target, boolean_t reset, enum_t format, enum_t type, sizei_t bufSize, void_p values);
  /// <summary>
  /// bufSize is in bytes even though v is typed. A double[4] needs bufSize 32 (4 × 8), and passing
  /// 4 would be too small for a single value.
  /// </summary>
  public delegate void PFNGLGETNMAPDVARBPROC(enum_t target, enum_t query, sizei_t bufSize, double_t[] v);
  public delegate void PFNGLGETNMAPFVARBPROC(enum_t target, enum_t query, sizei_t bufSize, float_t[] v);
  public delegate void PFNGLGETNMAPIVARBPROC(enum_t target, enum_t query, sizei_t bufSize, int_t[] v);
  public delegate void PFNGLGETNMINMAXARBPROC(enum_t target, boolean_t reset, enum_t format, enum_t type, sizei_t bufSize, void_p values);
  public delegate void PFNGLGETNPIXELMAPFVARBPROC(enum_t map, sizei_t bufSize, float_t[] values);
  public delegate void PFNGLGETNPIXELMAPUIVARBPROC(enum_t map, sizei_t bufSize, uint_t[] values);
  public delegate void PFNGLGETNPIXELMAPUSVARBPROC(enum_t map, sizei_t bufSize, ushort_t[] values);
  /// <summary>
  /// The 32×32 stipple comes back as 32 rows of 4 bytes, 128 in all, so bufSize must be at least
  /// 128. char_t maps to SByte, so the bits read back as signed values.
  /// </summary>
  public delegate void PFNGLGETNPOLYGONSTIPPLEARBPROC(sizei_t bufSize, char_t[] pattern);
  /// <summary>
  /// The row and column buffers each have their own byte limit. span takes no size.
  /// </summary>
  public delegate void PFNGLGETNSEPARABLEFILTERARBPROC(enum_t target, enum_t format, enum_t type, sizei_t rowBufSize, void_p row, sizei_t columnBufSize, void_p column, void_p span);
  public delegate void PFNGLGETNTEXIMAGEARBPROC(enum_t target, int_t level, enum_t format, enum_t type, sizei_t bufSize, void_p img);
  public delegate void PFNGLGETNTEXIMAGEPROC(enum_t target, int_t level, enum_t format, enum_t type, sizei_t bufSize, void_p pixels);
  /// <summary>
  /// These are robust uniform reads with bufSize in bytes: a vec4 read into float[4] needs bufSize
  /// 16 (4 floats × 4 bytes). Each ARB variant has the same signature as its core form and differs
  /// only in which entry point is loaded.
  /// </summary>
  public delegate void PFNGLGETNUNIFORMDVARBPROC(uint_t program, int_t location, sizei_t bufSize, double_t[] _params);
  public delegate void PFNGLGETNUNIFORMDVPROC(uint_t program, int_t location, sizei_t bufSize, double_t[] _params);
  public delegate void PFNGLGETNUNIFORMFVARBPROC(uint_t program, int_t location, sizei_t bufSize, float_t[] _params);
  public delegate void PFNGLGETNUNIFORMFVPROC(uint_t program, int_t location, sizei_t bufSize, float_t[] _params);
  public delegate void PFNGLGETNUNIFORMIVARBPROC(uint_t program, int_t location, sizei_t bufSize, int_t[] _params);
  public delegate void PFNGLGETNUNIFORMIVPROC(uint_t program, int_t location, sizei_t bufSize, int_t[] _params);
  public delegate void PFNGLGETNUNIFORMUIVARBPROC(uint_t program, int_t location, sizei_t bufSize, uint_t[] _params);
  public delegate void PFNGLGETNUNIFORMUIVPROC(uint_t program, int_t location, sizei_t bufSize, uint_t[] _params);
  /// <summary>
  /// length[0] receives the label length without its terminator. A StringBuilder whose capacity is
  /// below bufSize gives the driver a smaller native buffer than it was told about.
  /// </summary>
  public delegate void PFNGLGETOBJECTLABELPROC(enum_t identifier, uint_t name, sizei_t bufSize, sizei_t[] length, [MarshalAs(UnmanagedType.LPStr)] StringBuilder label);
  public delegate void PFNGLGETOBJECTPTRLABELPROC(void_p ptr, sizei_t bufSize, sizei_t[] length, [MarshalAs(UnmanagedType.LPStr)] StringBuilder label);
  public delegate void PFNGLGETPOINTERVPROC(enum_t pname, void_p[] _params);
  /// <summary>
  /// binaryFormat[0] receives the driver's format token, which must be handed back with the same
  /// bytes to PFNGLPROGRAMBINARYPROC. length[0] reports how many of the bufSize bytes were used.
  /// </summary>
  public delegate void PFNGLGETPROGRAMBINARYPROC(uint_t program, sizei_t bufSize, sizei_t[] length, enum_t[] binaryFormat, void_p binary);
  /// <summary>
  /// The log arrives as raw bytes rather than a string. The caller decodes infoLog up to length[0],
  /// which excludes the terminator; zero means the log is empty.
  /// </summary>
  public delegate void PFNGLGETPROGRAMINFOLOGPROC(uint_t program, sizei_t bufSize, sizei_t[] length, uchar_t[] infoLog);
  public delegate void PFNGLGETPROGRAMINTERFACEIVPROC(uint_t program, enum_t programInterface, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETPROGRAMIVPROC(uint_t program, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETPROGRAMPIPELINEINFOLOGPROC(uint_t pipeline, sizei_t bufSize, sizei_t[] length, [MarshalAs(UnmanagedType.LPStr)] StringBuilder infoLog);
  public delegate void PFNGLGETPROGRAMPIPELINEIVPROC(uint_t pipeline, enum_t pname, int_t[] _params);
  /// <summary>
  /// When no active resource has this name, the result is GL_INVALID_INDEX, which as uint_t equals
  /// uint.MaxValue.
  /// </summary>
  public delegate uint_t PFNGLGETPROGRAMRESOURCEINDEXPROC(uint_t program, enum_t programInterface, [MarshalAs(UnmanagedType.LPStr)] string name);
  /// <summary>
  /// For each of the propCount tokens in props, the driver writes its values into _params, stopping
  /// at bufSize ints, and length[0] reports the total. Two single-valued properties therefore need
  /// props of length 2, _params of at least 2, and bufSize 2.
  /// </summary>
  public delegate void PFNGLGETPROGRAMRESOURCEIVPROC(uint_t program, enum_t programInterface, uint_t index, sizei_t propCount, enum_t[] props, sizei_t bufSize, sizei_t[] length, int_t[] _params);
  public delegate int_t PFNGLGETPROGRAMRESOURCELOCATIONINDEXPROC(uint_t program, enum_t programInterface, [MarshalAs(UnmanagedType.LPStr)] string name);
  /// <summary>
  /// A result of -1 means no active resource of that name has a location, so check it before use.
  /// </summary>
  public delegate int_t PFNGLGETPROGRAMRESOURCELOCATIONPROC(uint_t program, enum_t programInterface, [MarshalAs(UnmanagedType.LPStr)] string name);
  public delegate void PFNGLGETPROGRAMRESOURCENAMEPROC(uint_t program, enum_t programInterface, uint_t index, sizei_t bufSize, sizei_t[] length, [MarshalAs(UnmanagedType.LPStr)] StringBuilder name);
  public delegate void PFNGLGETPROGRAMSTAGEIVPROC(uint_t program, enum_t shadertype, enum_t pname, int_t[] values);
  /// <summary>
  /// The result is stored into buffer object buffer at byte offset rather than into client memory,
  /// so offset is a position in GPU storage. The four variants differ only in the width and sign of
  /// the stored value.
  /// </summary>
  public delegate void PFNGLGETQUERYBUFFEROBJECTI64VPROC(uint_t id, uint_t buffer, enum_t pname, intptr_t offset);
  public delegate void PFNGLGETQUERYBUFFEROBJECTIVPROC(uint_t id, uint_t buffer, enum_t pname, intptr_t offset);
  public delegate void PFNGLGETQUERYBUFFEROBJECTUI64VPROC(uint_t id, uint_t buffer, enum_t pname, intptr_t offset);
  public delegate void PFNGLGETQUERYBUFFEROBJECTUIVPROC(uint_t id, uint_t buffer, enum_t pname, intptr_t offset);
  public delegate void PFNGLGETQUERYINDEXEDIVPROC(enum_t target, uint_t index, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETQUERYIVPROC(enum_t target, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETQUERYOBJECTI64VPROC(uint_t id, enum_t pname, int64_t[] _params);
  public delegate void PFNGLGETQUERYOBJECTIVPROC(uint_t id, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETQUERYOBJECTUI64VPROC(uint_t id, enum_t pname, uint64_t[] _params);
  public delegate void PFNGLGETQUERYOBJECTUIVPROC(uint_t id, enum_t pname, uint_t[] _params);
  public delegate void PFNGLGETRENDERBUFFERPARAMETERIVPROC(enum_t target, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETSAMPLERPARAMETERFVPROC(uint_t sampler, enum_t pname, float_t[] _params);
  public delegate void PFNGLGETSAMPLERPARAMETERIIVPROC(uint_t sampler, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETSAMPLERPARAMETERIUIVPROC(uint_t sampler, enum_t pname, uint_t[] _params);
  public delegate void PFNGLGETSAMPLERPARAMETERIVPROC(uint_t sampler, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETSHADERINFOLOGPROC(uint_t shader, sizei_t bufSize, sizei_t[] length, uchar_t[] infoLog);
  public delegate void PFNGLGETSHADERIVPROC(uint_t shader, enum_t pname, int_t[] _params);
  /// <summary>
  /// range receives two ints, the log2 of the smallest and largest magnitudes, and precision
  /// receives one, so the arrays need lengths 2 and 1.
  /// </summary>
  public delegate void PFNGLGETSHADERPRECISIONFORMATPROC(enum_t shadertype, enum_t precisiontype, int_t[] range, int_t[] precision);
  /// <summary>
  /// At most bufSize - 1 characters are written, followed by a terminator.
  /// </summary>
  public delegate void PFNGLGETSHADERSOURCEPROC(uint_t shader, sizei_t bufSize, sizei_t[] length, [MarshalAs(UnmanagedType.LPStr)] StringBuilder source);
  public delegate void_p PFNGLGETSTRINGIPROC(enum_t name, uint_t index);
  /// <summary>
  /// The return type is IntPtr rather than string because a string return would make the marshaler
  /// free the driver's buffer after copying it. Read the result with Marshal.PtrToStringAnsi and
  /// never release it. A zero result signals an error.
  /// </summary>
  public delegate void_p PFNGLGETSTRINGPROC(enum_t name);
  public delegate uint_t PFNGLGETSUBROUTINEINDEXPROC(uint_t program, enum_t shadertype, [MarshalAs(UnmanagedType.LPStr)] string name);
  public delegate int_t PFNGLGETSUBROUTINEUNIFORMLOCATIONPROC(uint_t program, enum_t shadertype, [MarshalAs(UnmanagedType.LPStr)] string name);
  /// <summary>
  /// values receives up to bufSize ints for pname, and length[0] gives the count written. sync_t is
  /// an opaque IntPtr that is never dereferenced on the managed side.
  /// </summary>
  public delegate void PFNGLGETSYNCIVPROC(sync_t sync, enum_t pname, sizei_t bufSize, sizei_t[] length, int_t[] values);
  /// <summary>
  /// No size is passed, so pixels must hold the whole level in the given format and type under the
  /// current pack settings. The getn forms add bufSize for that reason.
  /// </summary>
  public delegate void PFNGLGETTEXIMAGEPROC(enum_t target, int_t level, enum_t format, enum_t type, void_p pixels);
  public delegate void PFNGLGETTEXLEVELPARAMETERFVPROC(enum_t target, int_t level, enum_t pname, float_t[] _params);
  public delegate void PFNGLGETTEXLEVELPARAMETERIVPROC(enum_t target, int_t level, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETTEXPARAMETERFVPROC(enum_t target, enum_t pname, float_t[] _params);
  public delegate void PFNGLGETTEXPARAMETERIIVPROC(enum_t target, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETTEXPARAMETERIUIVPROC(enum_t target, enum_t pname, uint_t[] _params);
  public delegate void PFNGLGETTEXPARAMETERIVPROC(enum_t target, enum_t pname, int_t[] _params);
  /// <summary>
  /// Returns a 64-bit bindless handle. It must be made resident with
  /// PFNGLMAKETEXTUREHANDLERESIDENTARBPROC before shaders may use it, and once a handle exists the
  /// texture's state can no longer change.
  /// </summary>
  public delegate uint64_t PFNGLGETTEXTUREHANDLEARBPROC(uint_t texture);
  public delegate void PFNGLGETTEXTUREIMAGEPROC(uint_t texture, int_t level, enum_t format, enum_t type, sizei_t bufSize, void_p pixels);
  public delegate void PFNGLGETTEXTURELEVELPARAMETERFVPROC(uint_t texture, int_t level, enum_t pname, float_t[] _params);
  public delegate void PFNGLGETTEXTURELEVELPARAMETERIVPROC(uint_t texture, int_t level, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETTEXTUREPARAMETERFVPROC(uint_t texture, enum_t pname, float_t[] _params);
  public delegate void PFNGLGETTEXTUREPARAMETERIIVPROC(uint_t texture, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETTEXTUREPARAMETERIUIVPROC(uint_t texture, enum_t pname, uint_t[] _params);
  public delegate void PFNGLGETTEXTUREPARAMETERIVPROC(uint_t texture, enum_t pname, int_t[] _params);
  public delegate uint64_t PFNGLGETTEXTURESAMPLERHANDLEARBPROC(uint_t texture, uint_t sampler);
  /// <summary>
  /// Reads a width×height×depth box starting at the three offsets. A 4×4×1 RGBA unsigned-byte
  /// region needs bufSize of at least 64 bytes (4 × 4 × 4).
  /// </summary>
  public delegate void PFNGLGETTEXTURESUBIMAGEPROC(uint_t texture, int_t level, int_t xoffset, int_t yoffset, int_t zoffset, sizei_t width, sizei_t height, sizei_t depth, enum_t format, enum_t type, sizei_t bufSize, void_p pixels);
  public delegate void PFNGLGETTRANSFORMFEEDBACKI64_VPROC(uint_t xfb, enum_t pname, uint_t index, int64_t[] param);
  public delegate void PFNGLGETTRANSFORMFEEDBACKIVPROC(uint_t xfb, enum_t pname, int_t[] param);
  public delegate void PFNGLGETTRANSFORMFEEDBACKI_VPROC(uint_t xfb, enum_t pname, uint_t index, int_t[] param);
  /// <summary>
  /// size[0] receives the varying's array size and type[0] its GL type token. The name goes into
  /// the StringBuilder, with its length in length[0].
  /// </summary>
  public delegate void PFNGLGETTRANSFORMFEEDBACKVARYINGPROC(uint_t program, uint_t index, sizei_t bufSize, sizei_t[] length, int_t[] size, enum_t[] type, [MarshalAs(UnmanagedType.LPStr)] StringBuilder name);
  public delegate uint_t PFNGLGETUNIFORMBLOCKINDEXPROC(uint_t program, [MarshalAs(UnmanagedType.LPStr)] string uniformBlockName);
  public delegate void PFNGLGETUNIFORMDVPROC(uint_t program, int_t location, double_t[] _params);
  public delegate void PFNGLGETUNIFORMFVPROC(uint_t program, int_t location, float_t[] _params);
  /// <summary>
  /// uniformIndices must have uniformCount slots. Each name yields one index, or GL_INVALID_INDEX
  /// when it is not an active uniform.
  /// </summary>
  public delegate void PFNGLGETUNIFORMINDICESPROC(uint_t program, sizei_t uniformCount, [MarshalAs(UnmanagedType.LPArray)] string[] uniformNames, uint_t[] uniformIndices);
  public delegate void PFNGLGETUNIFORMIVPROC(uint_t program, int_t location, int_t[] _params);
  /// <summary>
  /// A result of -1 means no active uniform has that name. The uniform setters silently ignore
  /// location -1 rather than raising an error.
  /// </summary>
  public delegate int_t PFNGLGETUNIFORMLOCATIONPROC(uint_t program, [MarshalAs(UnmanagedType.LPStr)] string name);
  public delegate void PFNGLGETUNIFORMSUBROUTINEUIVPROC(enum_t shadertype, int_t location, uint_t[] _params);
  public delegate void PFNGLGETUNIFORMUIVPROC(uint_t program, int_t location, uint_t[] _params);
  public delegate void PFNGLGETVERTEXARRAYINDEXED64IVPROC(uint_t vaobj, uint_t index, enum_t pname, int64_t[] param);
  public delegate void PFNGLGETVERTEXARRAYINDEXEDIVPROC(uint_t vaobj, uint_t index, enum_t pname, int_t[] param);
  public delegate void PFNGLGETVERTEXARRAYIVPROC(uint_t vaobj, enum_t pname, int_t[] param);
  public delegate void PFNGLGETVERTEXATTRIBDVPROC(uint_t index, enum_t pname, double_t[] _params);
  public delegate void PFNGLGETVERTEXATTRIBFVPROC(uint_t index, enum_t pname, float_t[] _params);
  public delegate void PFNGLGETVERTEXATTRIBIIVPROC(uint_t index, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETVERTEXATTRIBIUIVPROC(uint_t index, enum_t pname, uint_t[] _params);
  public delegate void PFNGLGETVERTEXATTRIBIVPROC(uint_t index, enum_t pname, int_t[] _params);
  public delegate void PFNGLGETVERTEXATTRIBLDVPROC(uint_t index, enum_t pname, double_t[] _params);
  public delegate void PFNGLGETVERTEXATTRIBLUI64VARBPROC(uint_t index, enum_t pname, uint64_t[] _params);
  /// <summary>
  /// pointer[0] receives the attribute's pointer value. When an array buffer was bound at setup,
  /// this is a byte offset into it, not a usable address.
  /// </summary>
  public delegate void PFNGLGETVERTEXATTRIBPOINTERVPROC(uint_t index, enum_t pname, void_p[] pointer);
  public delegate void PFNGLHINTPROC(enum_t target, enum_t mode);
  public delegate void PFNGLINVALIDATEBUFFERDATAPROC(uint_t buffer);
  public delegate void PFNGLINVALIDATEBUFFERSUBDATAPROC(uint_t buffer, intptr_t offset, sizei_t length);
  /// <summary>
  /// attachments must hold at least numAttachments tokens. The array is pinned and read directly,
  /// so a shorter array lets the driver read past its end.
  /// </summary>
  public delegate void PFNGLINVALIDATEFRAMEBUFFERPROC(enum_t target, sizei_t numAttachments, enum_t[] attachments);
  public delegate void PFNGLINVALIDATENAMEDFRAMEBUFFERDATAPROC(uint_t framebuffer, sizei_t numAttachments, enum_t[] attachments);
  /// <summary>
  /// The sub-data form limits invalidation to the x, y, width, height rectangle of each listed
  /// attachment.
  /// </summary>
  public delegate void PFNGLINVALIDATENAMEDFRAMEBUFFERSUBDATAPROC(uint_t framebuffer, sizei_t numAttachments, enum_t[] attachments, int_t x, int_t y, sizei_t width, sizei_t height);
  public delegate void PFNGLINVALIDATESUBFRAMEBUFFERPROC(enum_t target, sizei_t numAttachments, enum_t[] attachments, int_t x, int_t y, sizei_t width, sizei_t height);
  public delegate void PFNGLINVALIDATETEXIMAGEPROC(uint_t texture, int_t level);
  public delegate void PFNGLINVALIDATETEXSUBIMAGEPROC(uint_t texture, int_t level, int_t xoffset, int_t yoffset, int_t zoffset, sizei_t width, sizei_t height, sizei_t depth);
  /// <summary>
  /// GL booleans come back as a byte rather than bool: 1 means true and 0 means false, so test the
  /// result against zero.
  /// </summary>
  public delegate boolean_t PFNGLISBUFFERPROC(uint_t buffer);
  public delegate boolean_t PFNGLISENABLEDIPROC(enum_t target, uint_t index);
  public delegate boolean_t PFNGLISENABLEDPROC(enum_t cap);
  public delegate boolean_t PFNGLISFRAMEBUFFERPROC(uint_t framebuffer);
  /// <summary>
  /// Handles are 64-bit values returned by the handle getters, not object names, so they travel as
  /// uint64_t.
  /// </summary>
  public delegate boolean_t PFNGLISIMAGEHANDLERESIDENTARBPROC(uint64_t handle);
  public delegate boolean_t PFNGLISNAMEDSTRINGARBPROC(sizei_t namelen, [MarshalAs(UnmanagedType.LPStr)] string name);
  public delegate boolean_t PFNGLISPROGRAMPIPELINEPROC(uint_t pipeline);
  public delegate boolean_t PFNGLISPROGRAMPROC(uint_t program);
  public delegate boolean_t PFNGLISQUERYPROC(uint_t id);
  public delegate boolean_t PFNGLISRENDERBUFFERPROC(uint_t renderbuffer);
  public delegate boolean_t PFNGLISSAMPLERPROC(uint_t sampler);
  public delegate boolean_t PFNGLISSHADERPROC(uint_t shader);
  public delegate boolean_t PFNGLISSYNCPROC(sync_t sync);
  public delegate boolean_t PFNGLISTEXTUREHANDLERESIDENTARBPROC(uint64_t handle);
  public delegate boolean_t PFNGLISTEXTUREPROC(uint_t texture);
  public delegate boolean_t PFNGLISTRANSFORMFEEDBACKPROC(uint_t id);
  public delegate boolean_t PFNGLISVERTEXARRAYPROC(uint_t array);
  public delegate void PFNGLLINEWIDTHPROC(float_t width);
  public delegate void PFNGLLINKPROGRAMPROC(uint_t program);
  public delegate void PFNGLLOGICOPPROC(enum_t opcode);
  public delegate void PFNGLMAKEIMAGEHANDLENONRESIDENTARBPROC(uint64_t handle);
  /// <summary>
  /// access states whether shaders will read, write or do both through the image handle. Making a
  /// handle non-resident does not delete it, so it can be made resident again later.
  /// </summary>
  public delegate void PFNGLMAKEIMAGEHANDLERESIDENTARBPROC(uint64_t handle, enum_t access);
  public delegate void PFNGLMAKETEXTUREHANDLENONRESIDENTARBPROC(uint64_t handle);
  public delegate void PFNGLMAKETEXTUREHANDLERESIDENTARBPROC(uint64_t handle);
  /// <summary>
  /// The returned pointer addresses the mapped store and is valid only until the buffer is
  /// unmapped; zero means the mapping failed.
  /// </summary>
  public delegate void_p PFNGLMAPBUFFERPROC(enum_t target, enum_t access);
  /// <summary>
  /// offset and length are byte counts carried as IntPtr, so they follow pointer width. access is a
  /// bitfield of mapping flags combined with OR, not a single enum.
  /// </summary>
  public delegate void_p PFNGLMAPBUFFERRANGEPROC(enum_t target, intptr_t offset, sizeiptr_t length, bitfield_t access);
  public delegate void_p PFNGLMAPNAMEDBUFFERPROC(uint_t buffer, enum_t access);
  public delegate void_p PFNGLMAPNAMEDBUFFERRANGEPROC(uint_t buffer, intptr_t offset, sizeiptr_t length, bitfield_t access);
  /// <summary>
  /// barriers is a bitmask, so several barrier bits may be OR-ed into one call.
  /// </summary>
  public delegate void PFNGLMEMORYBARRIERBYREGIONPROC(bitfield_t barriers);
  public delegate void PFNGLMEMORYBARRIERPROC(bitfield_t barriers);
  public delegate void PFNGLMINSAMPLESHADINGARBPROC(float_t value);
  public delegate void PFNGLMINSAMPLESHADINGPROC(float_t value);
  /// <summary>
  /// indirect and drawcount are both byte offsets into bound buffers, not client pointers. The draw
  /// count is read from the parameter buffer at drawcount and clamped to maxdrawcount.
  /// </summary>
  public delegate void PFNGLMULTIDRAWARRAYSINDIRECTCOUNTARBPROC(enum_t mode, intptr_t indirect, intptr_t drawcount, sizei_t maxdrawcount, sizei_t stride);
  /// <summary>
  /// indirect is an offset into the bound indirect buffer. A stride of 0 means the commands are
  /// tightly packed.
  /// </summary>
  public delegate void PFNGLMULTIDRAWARRAYSINDIRECTPROC(enum_t mode, void_p indirect, sizei_t drawcount, sizei_t stride);
  /// <summary>
  /// first and count must each have at least primcount entries; draw i uses first[i] and count[i].
  /// </summary>
  public delegate void PFNGLMULTIDRAWARRAYSPROC(enum_t mode, int_t[] first, sizei_t[] count, sizei_t primcount);
  /// <summary>
  /// count, indices and basevertex each need primcount entries. indices holds per-draw offsets or
  /// pointers, and basevertex[i] is added to every index fetched by draw i.
  /// </summary>
  public delegate void PFNGLMULTIDRAWELEMENTSBASEVERTEXPROC(enum_t mode, sizei_t[] count, enum_t type, void_p[] indices, sizei_t primcount, int_t[] basevertex);
  public delegate void PFNGLMULTIDRAWELEMENTSINDIRECTCOUNTARBPROC(enum_t mode, enum_t type, intptr_t indirect, intptr_t drawcount, sizei_t maxdrawcount, sizei_t stride);
  public delegate void PFNGLMULTIDRAWELEMENTSINDIRECTPROC(enum_t mode, enum_t type, void_p indirect, sizei_t drawcount, sizei_t stride);
  public delegate void PFNGLMULTIDRAWELEMENTSPROC(enum_t mode, sizei_t[] count, enum_t type, void_p[] indices, sizei_t primcount);
  /// <summary>
  /// coords packs all components into one 32-bit value, and type selects the packed layout. The V
  /// forms take the same packed value through a one-element array.
  /// </summary>
  public delegate void PFNGLMULTITEXCOORDP1UIPROC(enum_t texture, enum_t type, uint_t coords);
  public delegate void PFNGLMULTITEXCOORDP1UIVPROC(enum_t texture, enum_t type, uint_t[] coords);
  public delegate void PFNGLMULTITEXCOORDP2UIPROC(enum_t texture, enum_t type, uint_t coords);
  public delegate void PFNGLMULTITEXCOORDP2UIVPROC(enum_t texture, enum_t type, uint_t[] coords);
  public delegate void PFNGLMULTITEXCOORDP3UIPROC(enum_t texture, enum_t type, uint_t coords);
  public delegate void PFNGLMULTITEXCOORDP3UIVPROC(enum_t texture, enum_t type, uint_t[] coords);
  public delegate void PFNGLMULTITEXCOORDP4UIPROC(enum_t texture, enum_t type, uint_t coords);
  public delegate void PFNGLMULTITEXCOORDP4UIVPROC(enum_t texture, enum_t type, uint_t[] coords);
  /// <summary>
  /// Allocates size bytes of mutable storage. When data is nonzero, that many bytes are copied from
  /// it; IntPtr.Zero leaves the contents undefined.
  /// </summary>
  public delegate void PFNGLNAMEDBUFFERDATAPROC(uint_t buffer, sizeiptr_t size, void_p data, enum_t usage);
  public delegate void PFNGLNAMEDBUFFERPAGECOMMITMENTARBPROC(uint_t buffer, intptr_t offset, sizeiptr_t size, boolean_t commit);
  public delegate void PFNGLNAMEDBUFFERPAGECOMMITMENTEXTPROC(uint_t buffer, intptr_t offset, sizeiptr_t size, boolean_t commit);
  /// <summary>
  /// This storage is immutable: a second storage call on the same buffer fails. flags fixes which
  /// mapping and update operations are allowed later.
  /// </summary>
  public delegate void PFNGLNAMEDBUFFERSTORAGEPROC(uint_t buffer, sizeiptr_t size, void_p data, bitfield_t flags);
  public delegate void PFNGLNAMEDBUFFERSUBDATAPROC(uint_t buffer, intptr_t offset, sizeiptr_t size, void_p data);
  public delegate void PFNGLNAMEDFRAMEBUFFERDRAWBUFFERPROC(uint_t framebuffer, enum_t buf);
  /// <summary>
  /// bufs lists n draw-buffer tokens, one per fragment output, in order.
  /// </summary>
  public delegate void PFNGLNAMEDFRAMEBUFFERDRAWBUFFERSPROC(uint_t framebuffer, sizei_t n, enum_t[] bufs);
  public delegate void PFNGLNAMEDFRAMEBUFFERPARAMETERIPROC(uint_t framebuffer, enum_t pname, int_t param);
  public delegate void PFNGLNAMEDFRAMEBUFFERREADBUFFERPROC(uint_t framebuffer, enum_t src);
  public delegate void PFNGLNAMEDFRAMEBUFFERRENDERBUFFERPROC(uint_t framebuffer, enum_t attachment, enum_t renderbuffertarget, uint_t renderbuffer);
  public delegate void PFNGLNAMEDFRAMEBUFFERTEXTURELAYERPROC(uint_t framebuffer, enum_t attachment, uint_t texture, int_t level, int_t layer);
  public delegate void PFNGLNAMEDFRAMEBUFFERTEXTUREPROC(uint_t framebuffer, enum_t attachment, uint_t texture, int_t level);
  public delegate void PFNGLNAMEDRENDERBUFFERSTORAGEMULTISAMPLEPROC(uint_t renderbuffer, sizei_t samples, enum_t internalformat, sizei_t width, sizei_t height);
  public delegate void PFNGLNAMEDRENDERBUFFERSTORAGEPROC(uint_t renderbuffer, enum_t internalformat, sizei_t width, sizei_t height);
  /// <summary>
  /// type selects the kind of string stored under name. namelen and stringlen may each be negative
  /// to mark null-terminated input, so -1 suits ordinary C# strings for both.
  /// </summary>
  public delegate void PFNGLNAMEDSTRINGARBPROC(enum_t type, sizei_t namelen, [MarshalAs(UnmanagedType.LPStr)] string name, sizei_t stringlen, [MarshalAs(UnmanagedType.LPStr)] string _string);
  public delegate void PFNGLNORMALP3UIPROC(enum_t type, uint_t coords);
  public delegate void PFNGLNORMALP3UIVPROC(enum_t type, uint_t[] coords);
  /// <summary>
  /// A length of -1 treats label as null-terminated, which matches the terminator the LPStr
  /// marshaler appends.
  /// </summary>
  public delegate void PFNGLOBJECTLABELPROC(enum_t identifier, uint_t name, sizei_t length, [MarshalAs(UnmanagedType.LPStr)] string label);
  public delegate void PFNGLOBJECTPTRLABELPROC(void_p ptr, sizei_t length, [MarshalAs(UnmanagedType.LPStr)] string label);
  /// <summary>
  /// values must hold as many floats as pname requires: four for the default outer tessellation
  /// levels and two for the inner ones.
  /// </summary>
  public delegate void PFNGLPATCHPARAMETERFVPROC(enum_t pname, float_t[] values);
  public delegate void PFNGLPATCHPARAMETERIPROC(enum_t pname, int_t value);
  public delegate void PFNGLPAUSETRANSFORMFEEDBACKPROC();
  public delegate void PFNGLPIXELSTOREFPROC(enum_t pname, float_t param);
  /// <summary>
  /// Sets pack and unpack state, such as row alignment, that later pixel transfers here use to
  /// compute row strides. With alignment 4, a 3-pixel RGB unsigned-byte row of 9 bytes is padded to
  /// 12.
  /// </summary>
  public delegate void PFNGLPIXELSTOREIPROC(enum_t pname, int_t param);
  public delegate void PFNGLPOINTPARAMETERFPROC(enum_t pname, float_t param);
  public delegate void PFNGLPOINTPARAMETERFVPROC(enum_t pname, float_t[] _params);
  public delegate void PFNGLPOINTPARAMETERIPROC(enum_t pname, int_t param);
  public delegate void PFNGLPOINTPARAMETERIVPROC(enum_t pname, int_t[] _params);
  public delegate void PFNGLPOINTSIZEPROC(float_t size);
  public delegate void PFNGLPOLYGONMODEPROC(enum_t face, enum_t mode);
  public delegate void PFNGLPOLYGONOFFSETPROC(float_t factor, float_t units);
  /// <summary>
  /// Pops the group pushed by the matching push call. Popping when no group is on the stack raises
  /// a stack-underflow error.
  /// </summary>
  public delegate void PFNGLPOPDEBUGGROUPPROC();
  public delegate void PFNGLPRIMITIVERESTARTINDEXPROC(uint_t index);
  /// <summary>
  /// binaryFormat and the length bytes at binary must come from PFNGLGETPROGRAMBINARYPROC. A driver
  /// may reject them, leaving the program unlinked so it must be built from source again.
  /// </summary>
  public delegate void PFNGLPROGRAMBINARYPROC(uint_t program, enum_t binaryFormat, void_p binary, sizei_t length);
  public delegate void PFNGLPROGRAMPARAMETERIPROC(uint_t program, enum_t pname, int_t value);
  /// <summary>
  /// The ProgramUniform setters write to program directly, without making it current first. The
  /// suffix gives the component count and the scalar type.
  /// </summary>
  public delegate void PFNGLPROGRAMUNIFORM1DPROC(uint_t program, int_t location, double_t v0);
  /// <summary>
  /// count counts uniform elements, not scalars: two vec3 elements need count 2 and a value array
  /// of 6.
  /// </summary>
  public delegate void PFNGLPROGRAMUNIFORM1DVPROC(uint_t program, int_t location, sizei_t count, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM1FPROC(uint_t program, int_t location, float_t v0);
  public delegate void PFNGLPROGRAMUNIFORM1FVPROC(uint_t program, int_t location, sizei_t count, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM1IPROC(uint_t program, int_t location, int_t v0);
  public delegate void PFNGLPROGRAMUNIFORM1IVPROC(uint_t program, int_t location, sizei_t count, int_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM1UIPROC(uint_t program, int_t location, uint_t v0);
  public delegate void PFNGLPROGRAMUNIFORM1UIVPROC(uint_t program, int_t location, sizei_t count, uint_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM2DPROC(uint_t program, int_t location, double_t v0, double_t v1);
  public delegate void PFNGLPROGRAMUNIFORM2DVPROC(uint_t program, int_t location, sizei_t count, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM2FPROC(uint_t program, int_t location, float_t v0, float_t v1);
  public delegate void PFNGLPROGRAMUNIFORM2FVPROC(uint_t program, int_t location, sizei_t count, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM2IPROC(uint_t program, int_t location, int_t v0, int_t v1);
  public delegate void PFNGLPROGRAMUNIFORM2IVPROC(uint_t program, int_t location, sizei_t count, int_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM2UIPROC(uint_t program, int_t location, uint_t v0, uint_t v1);
  public delegate void PFNGLPROGRAMUNIFORM2UIVPROC(uint_t program, int_t location, sizei_t count, uint_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM3DPROC(uint_t program, int_t location, double_t v0, double_t v1, double_t v2);
  public delegate void PFNGLPROGRAMUNIFORM3DVPROC(uint_t program, int_t location, sizei_t count, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM3FPROC(uint_t program, int_t location, float_t v0, float_t v1, float_t v2);
  public delegate void PFNGLPROGRAMUNIFORM3FVPROC(uint_t program, int_t location, sizei_t count, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM3IPROC(uint_t program, int_t location, int_t v0, int_t v1, int_t v2);
  public delegate void PFNGLPROGRAMUNIFORM3IVPROC(uint_t program, int_t location, sizei_t count, int_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM3UIPROC(uint_t program, int_t location, uint_t v0, uint_t v1, uint_t v2);
  public delegate void PFNGLPROGRAMUNIFORM3UIVPROC(uint_t program, int_t location, sizei_t count, uint_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM4DPROC(uint_t program, int_t location, double_t v0, double_t v1, double_t v2, double_t v3);
  public delegate void PFNGLPROGRAMUNIFORM4DVPROC(uint_t program, int_t location, sizei_t count, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM4FPROC(uint_t program, int_t location, float_t v0, float_t v1, float_t v2, float_t v3);
  /// <summary>
  /// The same element rule holds here: count 3 of a vec4 reads 12 floats from value.
  /// </summary>
  public delegate void PFNGLPROGRAMUNIFORM4FVPROC(uint_t program, int_t location, sizei_t count, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM4IPROC(uint_t program, int_t location, int_t v0, int_t v1, int_t v2, int_t v3);
  public delegate void PFNGLPROGRAMUNIFORM4IVPROC(uint_t program, int_t location, sizei_t count, int_t[] value);
  public delegate void PFNGLPROGRAMUNIFORM4UIPROC(uint_t program, int_t location, uint_t v0, uint_t v1, uint_t v2, uint_t v3);
  public delegate void PFNGLPROGRAMUNIFORM4UIVPROC(uint_t program, int_t location, sizei_t count, uint_t[] value);
  /// <summary>
  /// value is a bindless handle, which must be resident by the time a draw reads it.
  /// </summary>
  public delegate void PFNGLPROGRAMUNIFORMHANDLEUI64ARBPROC(uint_t program, int_t location, uint64_t value);
  public delegate void PFNGLPROGRAMUNIFORMHANDLEUI64VARBPROC(uint_t program, int_t location, sizei_t count, uint64_t[] values);
  /// <summary>
  /// transpose is a GL boolean byte, and 0 reads value in column-major order. count counts whole
  /// matrices, so two 2×2 matrices need count 2 and 8 doubles.
  /// </summary>
  public delegate void PFNGLPROGRAMUNIFORMMATRIX2DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX2FVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX2X3DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);
  /// <summary>
  /// The name gives columns × rows: a 2x3 matrix holds 6 values, so count 3 reads 18 floats.
  /// </summary>
  public delegate void PFNGLPROGRAMUNIFORMMATRIX2X3FVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX2X4DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX2X4FVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX3DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX3FVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX3X2DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX3X2FVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX3X4DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX3X4FVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, float_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX4DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);
  public delegate void PFNGLPROGRAMUNIFORMMATRIX4FVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, float_t[] value);
  /// <summary>
  /// A 4x2 matrix holds 8 doubles, the same count as 2x4 but with the column and row counts
  /// swapped.
  /// </summary>
  public delegate void PFNGLPROGRAMUNIFORMMATRIX4X2DVPROC(uint_t program, int_t location, sizei_t count, boolean_t transpose, double_t[] value);

}
