/*
 * Declares managed delegate types that match native OpenGL entry points, from
 * ProgramUniformMatrix4x2fv to WaitSync. It also declares Win32 SetWindowPos flags, a Win32
 * pixel-format descriptor layout and four small engine enums. The delegates map C types one to
 * one: GLenum, GLuint and GLbitfield become UInt32, GLint and GLsizei become Int32, GLboolean
 * becomes Byte, raw pointers become IntPtr and typed input arrays become managed arrays. Nothing
 * here holds state or runs logic. A delegate of one of these types does useful work only once it
 * is bound to a function pointer taken from the driver while a GL context is current.
 */
using Draverio.Common;
using Draverio.Common.IO;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

namespace Draverio.GL
{
    /// <summary>
    /// The program-uniform forms name the target program explicitly, so the value lands in that
    /// program without making it current through UseProgram. Each 4x2 matrix takes 8 consecutive
    /// floats, so count 2 reads 16 elements from value. transpose is a GL boolean passed as 0 or 1.
    /// </summary>
    public delegate void PFNGLPROGRAMUNIFORMMATRIX4X2FVPROC(UInt32 program, Int32 location, Int32 count, Byte transpose, Single[] value);

    /// <summary>
    /// Double-precision 4x3 upload: each matrix is 12 doubles, so value must hold at least 12 ×
    /// count elements.
    /// </summary>
    public delegate void PFNGLPROGRAMUNIFORMMATRIX4X3DVPROC(UInt32 program, Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLPROGRAMUNIFORMMATRIX4X3FVPROC(UInt32 program, Int32 location, Int32 count, Byte transpose, Single[] value);

    /// <summary>
    /// mode chooses whether the first or the last vertex of a primitive supplies the values of
    /// flat-shaded outputs.
    /// </summary>
    public delegate void PFNGLPROVOKINGVERTEXPROC(UInt32 mode);

    /// <summary>
    /// message marshals as a null-terminated ANSI string. A negative length tells GL to read up to
    /// the terminator, which spares the caller from counting bytes after ANSI conversion.
    /// </summary>
    public delegate void PFNGLPUSHDEBUGGROUPPROC(UInt32 source, UInt32 id, Int32 length, [MarshalAs(UnmanagedType.LPStr)] String message);

    public delegate void PFNGLQUERYCOUNTERPROC(UInt32 id, UInt32 target);

    public delegate void PFNGLREADBUFFERPROC(UInt32 mode);

    /// <summary>
    /// The n-variants add bufSize, the byte capacity behind data. GL raises an error rather than
    /// writing past that capacity, while plain ReadPixels relies on the caller's buffer being large
    /// enough.
    /// </summary>
    public delegate void PFNGLREADNPIXELSARBPROC(Int32 x, Int32 y, Int32 width, Int32 height, UInt32 format, UInt32 type, Int32 bufSize, IntPtr data);

    public delegate void PFNGLREADNPIXELSPROC(Int32 x, Int32 y, Int32 width, Int32 height, UInt32 format, UInt32 type, Int32 bufSize, IntPtr data);

    /// <summary>
    /// pixels must point to at least width × height × bytes-per-pixel bytes, with rows padded to
    /// the pack alignment. For example, 640 × 480 with RGBA and UNSIGNED_BYTE needs 640 × 480 × 4 =
    /// 1,228,800 bytes. When a pixel pack buffer is bound, pixels is read as a byte offset into
    /// that buffer.
    /// </summary>
    public delegate void PFNGLREADPIXELSPROC(Int32 x, Int32 y, Int32 width, Int32 height, UInt32 format, UInt32 type, IntPtr pixels);

    public delegate void PFNGLRELEASESHADERCOMPILERPROC();

    /// <summary>
    /// samples 0 allocates a single-sample renderbuffer, as RenderbufferStorage does. A nonzero
    /// request may be raised to a count the driver supports.
    /// </summary>
    public delegate void PFNGLRENDERBUFFERSTORAGEMULTISAMPLEPROC(UInt32 target, Int32 samples, UInt32 internalformat, Int32 width, Int32 height);

    public delegate void PFNGLRENDERBUFFERSTORAGEPROC(UInt32 target, UInt32 internalformat, Int32 width, Int32 height);

    public delegate void PFNGLRESUMETRANSFORMFEEDBACKPROC();

    public delegate void PFNGLROTATEDARBPROC(Double angle, Double x, Double y, Double z);

    public delegate void PFNGLROTATEFARBPROC(Single angle, Single x, Single y, Single z);

    /// <summary>
    /// value is a coverage fraction clamped to [0, 1]. invert is a GL boolean, and a nonzero value
    /// flips the generated coverage mask.
    /// </summary>
    public delegate void PFNGLSAMPLECOVERAGEPROC(Single value, Byte invert);

    public delegate void PFNGLSAMPLEMASKIPROC(UInt32 index, UInt32 mask);

    public delegate void PFNGLSAMPLERPARAMETERFPROC(UInt32 sampler, UInt32 pname, Single param);

    public delegate void PFNGLSAMPLERPARAMETERFVPROC(UInt32 sampler, UInt32 pname, Single[] param);

    /// <summary>
    /// IIV and IUIV hand integer parameter values, chiefly border colors, to GL as signed or
    /// unsigned integers without converting them to floating point.
    /// </summary>
    public delegate void PFNGLSAMPLERPARAMETERIIVPROC(UInt32 sampler, UInt32 pname, Int32[] param);

    public delegate void PFNGLSAMPLERPARAMETERIPROC(UInt32 sampler, UInt32 pname, Int32 param);

    public delegate void PFNGLSAMPLERPARAMETERIUIVPROC(UInt32 sampler, UInt32 pname, UInt32[] param);

    public delegate void PFNGLSAMPLERPARAMETERIVPROC(UInt32 sampler, UInt32 pname, Int32[] param);

    public delegate void PFNGLSCALEDARBPROC(Double x, Double y, Double z);

    public delegate void PFNGLSCALEFARBPROC(Single x, Single y, Single z);

    /// <summary>
    /// v holds four integers per scissor box in left, bottom, width, height order, starting at
    /// viewport index first. So count 2 reads v[0..7] and sets boxes first and first + 1.
    /// </summary>
    public delegate void PFNGLSCISSORARRAYVPROC(UInt32 first, Int32 count, Int32[] v);

    /// <summary>
    /// Sets the box of one viewport index only. The V form that follows reads the same four values
    /// from v[0..3].
    /// </summary>
    public delegate void PFNGLSCISSORINDEXEDPROC(UInt32 index, Int32 left, Int32 bottom, Int32 width, Int32 height);

    public delegate void PFNGLSCISSORINDEXEDVPROC(UInt32 index, Int32[] v);

    /// <summary>
    /// Plain Scissor sets the same box for every viewport index at once.
    /// </summary>
    public delegate void PFNGLSCISSORPROC(Int32 x, Int32 y, Int32 width, Int32 height);

    /// <summary>
    /// The P-suffixed forms take one UInt32 that packs several components, and type names the
    /// packing layout. The UIV forms read that packed word from the first array element.
    /// </summary>
    public delegate void PFNGLSECONDARYCOLORP3UIPROC(UInt32 type, UInt32 color);

    public delegate void PFNGLSECONDARYCOLORP3UIVPROC(UInt32 type, UInt32[] color);

    /// <summary>
    /// shaders lists count shader names, and all of them receive the one binary blob at binary,
    /// which is length bytes long. binaryformat must be a format the driver reports as supported.
    /// </summary>
    public delegate void PFNGLSHADERBINARYPROC(Int32 count, UInt32[] shaders, UInt32 binaryformat, IntPtr binary, Int32 length);

    /// <summary>
    /// Each string marshals as a separate null-terminated char pointer inside a native array.
    /// Passing null for length makes GL treat every string as terminated. A non-null length array
    /// needs count entries, and a negative entry also means terminated.
    /// </summary>
    public delegate void PFNGLSHADERSOURCEPROC(UInt32 shader, Int32 count, [ MarshalAs(UnmanagedType.LPArray) ] String[] program, Int32[] length);

    public delegate void PFNGLSHADERSTORAGEBLOCKBINDINGPROC(UInt32 program, UInt32 storageBlockIndex, UInt32 storageBlockBinding);

    /// <summary>
    /// Named _ref because ref is a C# keyword. It is the reference value compared against the
    /// stencil buffer under mask. With an EQUAL func, _ref 1 and mask 0xFF, only fragments whose
    /// stencil byte is 1 pass.
    /// </summary>
    public delegate void PFNGLSTENCILFUNCPROC(UInt32 func, Int32 _ref, UInt32 mask);

    /// <summary>
    /// face selects front, back or both. The non-separate forms set both faces with one call.
    /// </summary>
    public delegate void PFNGLSTENCILFUNCSEPARATEPROC(UInt32 face, UInt32 func, Int32 _ref, UInt32 mask);

    public delegate void PFNGLSTENCILMASKPROC(UInt32 mask);

    public delegate void PFNGLSTENCILMASKSEPARATEPROC(UInt32 face, UInt32 mask);

    /// <summary>
    /// The three operations apply, in order, when the stencil test fails, when stencil passes but
    /// depth fails, and when both pass. The separate form names them sfail, dpfail and dppass.
    /// </summary>
    public delegate void PFNGLSTENCILOPPROC(UInt32 fail, UInt32 zfail, UInt32 zpass);

    public delegate void PFNGLSTENCILOPSEPARATEPROC(UInt32 face, UInt32 sfail, UInt32 dpfail, UInt32 dppass);

    public delegate void PFNGLTEXBUFFERPROC(UInt32 target, UInt32 internalformat, UInt32 buffer);

    /// <summary>
    /// offset and size pick the byte range of buffer exposed as texels. offset must be a multiple
    /// of the driver's texture-buffer offset alignment.
    /// </summary>
    public delegate void PFNGLTEXBUFFERRANGEPROC(UInt32 target, UInt32 internalformat, UInt32 buffer, Int32 offset, Int32 size);

    public delegate void PFNGLTEXCOORDP1UIPROC(UInt32 type, UInt32 coords);

    public delegate void PFNGLTEXCOORDP1UIVPROC(UInt32 type, UInt32[] coords);

    public delegate void PFNGLTEXCOORDP2UIPROC(UInt32 type, UInt32 coords);

    public delegate void PFNGLTEXCOORDP2UIVPROC(UInt32 type, UInt32[] coords);

    public delegate void PFNGLTEXCOORDP3UIPROC(UInt32 type, UInt32 coords);

    public delegate void PFNGLTEXCOORDP3UIVPROC(UInt32 type, UInt32[] coords);

    public delegate void PFNGLTEXCOORDP4UIPROC(UInt32 type, UInt32 coords);

    public delegate void PFNGLTEXCOORDP4UIVPROC(UInt32 type, UInt32[] coords);

    /// <summary>
    /// border must be 0 in core profiles. internalformat is Int32 here, following the C signature,
    /// while the storage calls below take it as UInt32.
    /// </summary>
    public delegate void PFNGLTEXIMAGE1DPROC(UInt32 target, Int32 level, Int32 internalformat, Int32 width, Int32 border, UInt32 format, UInt32 type, IntPtr pixels);

    /// <summary>
    /// fixedsamplelocations is a GL boolean. Nonzero requests the same sample positions and count
    /// for every texel of the image.
    /// </summary>
    public delegate void PFNGLTEXIMAGE2DMULTISAMPLEPROC(UInt32 target, Int32 samples, Int32 internalformat, Int32 width, Int32 height, Byte fixedsamplelocations);

    /// <summary>
    /// IntPtr.Zero for pixels allocates the level without uploading any data. Otherwise pixels must
    /// hold width × height texels in format and type, for example 256 × 256 RGBA UNSIGNED_BYTE is
    /// 262,144 bytes. Calling again on the same level may change its size, which the storage calls
    /// forbid.
    /// </summary>
    public delegate void PFNGLTEXIMAGE2DPROC(UInt32 target, Int32 level, Int32 internalformat, Int32 width, Int32 height, Int32 border, UInt32 format, UInt32 type, IntPtr pixels);

    public delegate void PFNGLTEXIMAGE3DMULTISAMPLEPROC(UInt32 target, Int32 samples, Int32 internalformat, Int32 width, Int32 height, Int32 depth, Byte fixedsamplelocations);

    public delegate void PFNGLTEXIMAGE3DPROC(UInt32 target, Int32 level, Int32 internalformat, Int32 width, Int32 height, Int32 depth, Int32 border, UInt32 format, UInt32 type, IntPtr pixels);

    /// <summary>
    /// commit is a GL boolean: nonzero backs the given region of a sparse texture with memory, and
    /// zero releases it. Offsets and sizes must be multiples of the page size for the texture's
    /// format.
    /// </summary>
    public delegate void PFNGLTEXPAGECOMMITMENTARBPROC(UInt32 target, Int32 level, Int32 xoffset, Int32 yoffset, Int32 zoffset, Int32 width, Int32 height, Int32 depth, Byte commit);

    public delegate void PFNGLTEXPARAMETERFPROC(UInt32 target, UInt32 pname, Single param);

    public delegate void PFNGLTEXPARAMETERFVPROC(UInt32 target, UInt32 pname, Single[] _params);

    public delegate void PFNGLTEXPARAMETERIIVPROC(UInt32 target, UInt32 pname, Int32[] _params);

    public delegate void PFNGLTEXPARAMETERIPROC(UInt32 target, UInt32 pname, Int32 param);

    public delegate void PFNGLTEXPARAMETERIUIVPROC(UInt32 target, UInt32 pname, UInt32[] _params);

    public delegate void PFNGLTEXPARAMETERIVPROC(UInt32 target, UInt32 pname, Int32[] _params);

    /// <summary>
    /// Storage calls allocate immutable storage for levels mip levels in one step. Afterwards only
    /// the contents may change, through the sub-image calls.
    /// </summary>
    public delegate void PFNGLTEXSTORAGE1DPROC(UInt32 target, Int32 levels, UInt32 internalformat, Int32 width);

    /// <summary>
    /// Multisample storage has no mip chain, so samples takes the place of levels.
    /// </summary>
    public delegate void PFNGLTEXSTORAGE2DMULTISAMPLEPROC(UInt32 target, Int32 samples, UInt32 internalformat, Int32 width, Int32 height, Byte fixedsamplelocations);

    /// <summary>
    /// A full mip chain needs floor(log2(largest dimension)) + 1 levels. A 256 × 128 texture takes
    /// 9 levels (256 down to 1), and requesting more is an error.
    /// </summary>
    public delegate void PFNGLTEXSTORAGE2DPROC(UInt32 target, Int32 levels, UInt32 internalformat, Int32 width, Int32 height);

    public delegate void PFNGLTEXSTORAGE3DMULTISAMPLEPROC(UInt32 target, Int32 samples, UInt32 internalformat, Int32 width, Int32 height, Int32 depth, Byte fixedsamplelocations);

    public delegate void PFNGLTEXSTORAGE3DPROC(UInt32 target, Int32 levels, UInt32 internalformat, Int32 width, Int32 height, Int32 depth);

    public delegate void PFNGLTEXSUBIMAGE1DPROC(UInt32 target, Int32 level, Int32 xoffset, Int32 width, UInt32 format, UInt32 type, IntPtr pixels);

    /// <summary>
    /// Sub-image calls overwrite a region of an existing level and never resize it. The region
    /// starting at xoffset, yoffset with the given width and height must fit inside that level.
    /// </summary>
    public delegate void PFNGLTEXSUBIMAGE2DPROC(UInt32 target, Int32 level, Int32 xoffset, Int32 yoffset, Int32 width, Int32 height, UInt32 format, UInt32 type, IntPtr pixels);

    public delegate void PFNGLTEXSUBIMAGE3DPROC(UInt32 target, Int32 level, Int32 xoffset, Int32 yoffset, Int32 zoffset, Int32 width, Int32 height, Int32 depth, UInt32 format, UInt32 type, IntPtr pixels);

    /// <summary>
    /// Makes texels written by earlier draws visible to texture fetches in later draws.
    /// </summary>
    public delegate void PFNGLTEXTUREBARRIERPROC();

    /// <summary>
    /// The Texture-prefixed forms take a texture name and act on it directly, with no binding to a
    /// target first. Apart from that, their parameters mirror the Tex-prefixed forms above.
    /// </summary>
    public delegate void PFNGLTEXTUREBUFFERPROC(UInt32 texture, UInt32 internalformat, UInt32 buffer);

    public delegate void PFNGLTEXTUREBUFFERRANGEPROC(UInt32 texture, UInt32 internalformat, UInt32 buffer, Int32 offset, Int32 size);

    public delegate void PFNGLTEXTUREPARAMETERFPROC(UInt32 texture, UInt32 pname, Single param);

    public delegate void PFNGLTEXTUREPARAMETERFVPROC(UInt32 texture, UInt32 pname, Single[] param);

    public delegate void PFNGLTEXTUREPARAMETERIIVPROC(UInt32 texture, UInt32 pname, Int32[] _params);

    public delegate void PFNGLTEXTUREPARAMETERIPROC(UInt32 texture, UInt32 pname, Int32 param);

    public delegate void PFNGLTEXTUREPARAMETERIUIVPROC(UInt32 texture, UInt32 pname, UInt32[] _params);

    public delegate void PFNGLTEXTUREPARAMETERIVPROC(UInt32 texture, UInt32 pname, Int32[] param);

    /// <summary>
    /// The EXT storage forms take both a texture name and a target. The core Texture forms get the
    /// target from the texture object itself.
    /// </summary>
    public delegate void PFNGLTEXTURESTORAGE1DEXTPROC(UInt32 texture, UInt32 target, Int32 levels, UInt32 internalformat, Int32 width);

    public delegate void PFNGLTEXTURESTORAGE1DPROC(UInt32 texture, Int32 levels, UInt32 internalformat, Int32 width);

    public delegate void PFNGLTEXTURESTORAGE2DEXTPROC(UInt32 texture, UInt32 target, Int32 levels, UInt32 internalformat, Int32 width, Int32 height);

    public delegate void PFNGLTEXTURESTORAGE2DMULTISAMPLEPROC(UInt32 texture, Int32 samples, UInt32 internalformat, Int32 width, Int32 height, Byte fixedsamplelocations);

    public delegate void PFNGLTEXTURESTORAGE2DPROC(UInt32 texture, Int32 levels, UInt32 internalformat, Int32 width, Int32 height);

    public delegate void PFNGLTEXTURESTORAGE3DEXTPROC(UInt32 texture, UInt32 target, Int32 levels, UInt32 internalformat, Int32 width, Int32 height, Int32 depth);

    public delegate void PFNGLTEXTURESTORAGE3DMULTISAMPLEPROC(UInt32 texture, Int32 samples, UInt32 internalformat, Int32 width, Int32 height, Int32 depth, Byte fixedsamplelocations);

    public delegate void PFNGLTEXTURESTORAGE3DPROC(UInt32 texture, Int32 levels, UInt32 internalformat, Int32 width, Int32 height, Int32 depth);

    public delegate void PFNGLTEXTURESUBIMAGE1DPROC(UInt32 texture, Int32 level, Int32 xoffset, Int32 width, UInt32 format, UInt32 type, IntPtr pixels);

    public delegate void PFNGLTEXTURESUBIMAGE2DPROC(UInt32 texture, Int32 level, Int32 xoffset, Int32 yoffset, Int32 width, Int32 height, UInt32 format, UInt32 type, IntPtr pixels);

    public delegate void PFNGLTEXTURESUBIMAGE3DPROC(UInt32 texture, Int32 level, Int32 xoffset, Int32 yoffset, Int32 zoffset, Int32 width, Int32 height, Int32 depth, UInt32 format, UInt32 type, IntPtr pixels);

    /// <summary>
    /// Makes texture a view onto origtexture's storage, covering numlevels mip levels from minlevel
    /// and numlayers layers from minlayer. texture must be an unused name, and origtexture must
    /// have immutable storage.
    /// </summary>
    public delegate void PFNGLTEXTUREVIEWPROC(UInt32 texture, UInt32 target, UInt32 origtexture, UInt32 internalformat, UInt32 minlevel, UInt32 numlevels, UInt32 minlayer, UInt32 numlayers);

    /// <summary>
    /// xfb names a transform feedback object, and index picks which of its binding points receives
    /// buffer. The range form limits the binding to size bytes starting at offset.
    /// </summary>
    public delegate void PFNGLTRANSFORMFEEDBACKBUFFERBASEPROC(UInt32 xfb, UInt32 index, UInt32 buffer);

    public delegate void PFNGLTRANSFORMFEEDBACKBUFFERRANGEPROC(UInt32 xfb, UInt32 index, UInt32 buffer, Int32 offset, Int32 size);

    /// <summary>
    /// varyings marshal as an array of ANSI char pointers, and count must equal its length. The
    /// names take effect only at the next LinkProgram of program, and bufferMode chooses
    /// interleaved or separate capture.
    /// </summary>
    public delegate void PFNGLTRANSFORMFEEDBACKVARYINGSPROC(UInt32 program, Int32 count, [ MarshalAs(UnmanagedType.LPArray) ] String[] varyings, UInt32 bufferMode);

    public delegate void PFNGLTRANSLATEDARBPROC(Double x, Double y, Double z);

    public delegate void PFNGLTRANSLATEFARBPROC(Single x, Single y, Single z);

    /// <summary>
    /// The Uniform calls write to the program most recently made current with UseProgram. The
    /// ProgramUniform forms instead take the program as an argument.
    /// </summary>
    public delegate void PFNGLUNIFORM1DPROC(Int32 location, Double x);

    public delegate void PFNGLUNIFORM1DVPROC(Int32 location, Int32 count, Double[] value);

    public delegate void PFNGLUNIFORM1FPROC(Int32 location, Single v0);

    /// <summary>
    /// V forms read count elements of the uniform's type. Uniform1fv with count 3 reads 3 floats,
    /// which fills a float[3] uniform array.
    /// </summary>
    public delegate void PFNGLUNIFORM1FVPROC(Int32 location, Int32 count, Single[] value);

    public delegate void PFNGLUNIFORM1IPROC(Int32 location, Int32 v0);

    public delegate void PFNGLUNIFORM1IVPROC(Int32 location, Int32 count, Int32[] value);

    public delegate void PFNGLUNIFORM1UIPROC(Int32 location, UInt32 v0);

    public delegate void PFNGLUNIFORM1UIVPROC(Int32 location, Int32 count, UInt32[] value);

    public delegate void PFNGLUNIFORM2DPROC(Int32 location, Double x, Double y);

    public delegate void PFNGLUNIFORM2DVPROC(Int32 location, Int32 count, Double[] value);

    public delegate void PFNGLUNIFORM2FPROC(Int32 location, Single v0, Single v1);

    public delegate void PFNGLUNIFORM2FVPROC(Int32 location, Int32 count, Single[] value);

    public delegate void PFNGLUNIFORM2IPROC(Int32 location, Int32 v0, Int32 v1);

    public delegate void PFNGLUNIFORM2IVPROC(Int32 location, Int32 count, Int32[] value);

    public delegate void PFNGLUNIFORM2UIPROC(Int32 location, UInt32 v0, UInt32 v1);

    public delegate void PFNGLUNIFORM2UIVPROC(Int32 location, Int32 count, UInt32[] value);

    public delegate void PFNGLUNIFORM3DPROC(Int32 location, Double x, Double y, Double z);

    public delegate void PFNGLUNIFORM3DVPROC(Int32 location, Int32 count, Double[] value);

    public delegate void PFNGLUNIFORM3FPROC(Int32 location, Single v0, Single v1, Single v2);

    /// <summary>
    /// A vec3 uses three elements per count, so count 2 reads value[0..5] into two consecutive vec3
    /// array entries. value must hold at least 3 × count elements.
    /// </summary>
    public delegate void PFNGLUNIFORM3FVPROC(Int32 location, Int32 count, Single[] value);

    public delegate void PFNGLUNIFORM3IPROC(Int32 location, Int32 v0, Int32 v1, Int32 v2);

    public delegate void PFNGLUNIFORM3IVPROC(Int32 location, Int32 count, Int32[] value);

    public delegate void PFNGLUNIFORM3UIPROC(Int32 location, UInt32 v0, UInt32 v1, UInt32 v2);

    public delegate void PFNGLUNIFORM3UIVPROC(Int32 location, Int32 count, UInt32[] value);

    public delegate void PFNGLUNIFORM4DPROC(Int32 location, Double x, Double y, Double z, Double w);

    public delegate void PFNGLUNIFORM4DVPROC(Int32 location, Int32 count, Double[] value);

    public delegate void PFNGLUNIFORM4FPROC(Int32 location, Single v0, Single v1, Single v2, Single v3);

    public delegate void PFNGLUNIFORM4FVPROC(Int32 location, Int32 count, Single[] value);

    public delegate void PFNGLUNIFORM4IPROC(Int32 location, Int32 v0, Int32 v1, Int32 v2, Int32 v3);

    public delegate void PFNGLUNIFORM4IVPROC(Int32 location, Int32 count, Int32[] value);

    public delegate void PFNGLUNIFORM4UIPROC(Int32 location, UInt32 v0, UInt32 v1, UInt32 v2, UInt32 v3);

    public delegate void PFNGLUNIFORM4UIVPROC(Int32 location, Int32 count, UInt32[] value);

    public delegate void PFNGLUNIFORMBLOCKBINDINGPROC(UInt32 program, UInt32 uniformBlockIndex, UInt32 uniformBlockBinding);

    /// <summary>
    /// The bindless forms take 64-bit texture or image handles as UInt64 and assign them to sampler
    /// or image uniforms.
    /// </summary>
    public delegate void PFNGLUNIFORMHANDLEUI64ARBPROC(Int32 location, UInt64 value);

    public delegate void PFNGLUNIFORMHANDLEUI64VARBPROC(Int32 location, Int32 count, UInt64[] value);

    /// <summary>
    /// Square matrix forms read n × n elements per count, so 2dv takes 4 doubles per matrix. A
    /// nonzero transpose means value is laid out row-major.
    /// </summary>
    public delegate void PFNGLUNIFORMMATRIX2DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLUNIFORMMATRIX2FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX2X3DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLUNIFORMMATRIX2X3FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX2X4DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLUNIFORMMATRIX2X4FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX3DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLUNIFORMMATRIX3FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX3X2DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLUNIFORMMATRIX3X2FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX3X4DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLUNIFORMMATRIX3X4FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX4DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    /// <summary>
    /// A 4 × 4 matrix takes 16 floats, so one matrix needs count 1 and a 16-element array. With
    /// transpose 0 the array is column-major, and the translation sits in elements 12, 13 and 14.
    /// </summary>
    public delegate void PFNGLUNIFORMMATRIX4FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX4X2DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    public delegate void PFNGLUNIFORMMATRIX4X2FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    public delegate void PFNGLUNIFORMMATRIX4X3DVPROC(Int32 location, Int32 count, Byte transpose, Double[] value);

    /// <summary>
    /// A 4x3 matrix has 4 columns of 3 rows, so each count reads 12 floats.
    /// </summary>
    public delegate void PFNGLUNIFORMMATRIX4X3FVPROC(Int32 location, Int32 count, Byte transpose, Single[] value);

    /// <summary>
    /// count must equal the number of active subroutine uniform locations for shadertype in the
    /// current program. indices gives one subroutine index per location.
    /// </summary>
    public delegate void PFNGLUNIFORMSUBROUTINESUIVPROC(UInt32 shadertype, Int32 count, UInt32[] indices);

    /// <summary>
    /// The Byte result is a GL boolean. It is nonzero on success and zero when the data store was
    /// corrupted while mapped, in which case the contents must be uploaded again.
    /// </summary>
    public delegate Byte PFNGLUNMAPBUFFERPROC(UInt32 target);

    public delegate Byte PFNGLUNMAPNAMEDBUFFERPROC(UInt32 buffer);

    public delegate void PFNGLUSEPROGRAMPROC(UInt32 program);

    /// <summary>
    /// stages is a bitfield of shader-stage bits. Each set bit makes pipeline take that stage's
    /// code from program.
    /// </summary>
    public delegate void PFNGLUSEPROGRAMSTAGESPROC(UInt32 pipeline, UInt32 stages, UInt32 program);

    public delegate void PFNGLVALIDATEPROGRAMPIPELINEPROC(UInt32 pipeline);

    public delegate void PFNGLVALIDATEPROGRAMPROC(UInt32 program);

    public delegate void PFNGLVERTEX2DARBPROC(Double x, Double y);

    public delegate void PFNGLVERTEX2FARBPROC(Single x, Single y);

    public delegate void PFNGLVERTEX3DARBPROC(Double x, Double y, Double z);

    public delegate void PFNGLVERTEX3FARBPROC(Single x, Single y, Single z);

    public delegate void PFNGLVERTEXARRAYATTRIBBINDINGPROC(UInt32 vaobj, UInt32 attribindex, UInt32 bindingindex);

    /// <summary>
    /// Splits attribute layout from buffer binding. attribindex gets size components of type,
    /// starting relativeoffset bytes into each vertex. AttribBinding then ties it to a binding
    /// index whose buffer and stride come from VertexArrayVertexBuffer.
    /// </summary>
    public delegate void PFNGLVERTEXARRAYATTRIBFORMATPROC(UInt32 vaobj, UInt32 attribindex, Int32 size, UInt32 type, Byte normalized, UInt32 relativeoffset);

    public delegate void PFNGLVERTEXARRAYATTRIBIFORMATPROC(UInt32 vaobj, UInt32 attribindex, Int32 size, UInt32 type, UInt32 relativeoffset);

    public delegate void PFNGLVERTEXARRAYATTRIBLFORMATPROC(UInt32 vaobj, UInt32 attribindex, Int32 size, UInt32 type, UInt32 relativeoffset);

    public delegate void PFNGLVERTEXARRAYBINDINGDIVISORPROC(UInt32 vaobj, UInt32 bindingindex, UInt32 divisor);

    public delegate void PFNGLVERTEXARRAYELEMENTBUFFERPROC(UInt32 vaobj, UInt32 buffer);

    /// <summary>
    /// offset is the byte position of the first vertex in buffer, and stride is the byte distance
    /// between vertices. Three floats of position plus two of texture coordinate give a stride of
    /// 20.
    /// </summary>
    public delegate void PFNGLVERTEXARRAYVERTEXBUFFERPROC(UInt32 vaobj, UInt32 bindingindex, UInt32 buffer, Int32 offset, Int32 stride);

    /// <summary>
    /// Sets count consecutive bindings starting at first. buffers, offsets and strides each need
    /// count entries, and offsets are IntPtr to match native pointer width.
    /// </summary>
    public delegate void PFNGLVERTEXARRAYVERTEXBUFFERSPROC(UInt32 vaobj, UInt32 first, Int32 count, UInt32[] buffers, IntPtr[] offsets, Int32[] strides);

    /// <summary>
    /// The immediate attribute forms set a constant used for index while no array is enabled for
    /// it. Components not supplied default to 0 for y and z and 1 for w.
    /// </summary>
    public delegate void PFNGLVERTEXATTRIB1DPROC(UInt32 index, Double x);

    public delegate void PFNGLVERTEXATTRIB1DVPROC(UInt32 index, Double[] v);

    public delegate void PFNGLVERTEXATTRIB1FPROC(UInt32 index, Single x);

    public delegate void PFNGLVERTEXATTRIB1FVPROC(UInt32 index, Single[] v);

    public delegate void PFNGLVERTEXATTRIB1SPROC(UInt32 index, Int16 x);

    public delegate void PFNGLVERTEXATTRIB1SVPROC(UInt32 index, Int16[] v);

    public delegate void PFNGLVERTEXATTRIB2DPROC(UInt32 index, Double x, Double y);

    public delegate void PFNGLVERTEXATTRIB2DVPROC(UInt32 index, Double[] v);

    public delegate void PFNGLVERTEXATTRIB2FPROC(UInt32 index, Single x, Single y);

    public delegate void PFNGLVERTEXATTRIB2FVPROC(UInt32 index, Single[] v);

    public delegate void PFNGLVERTEXATTRIB2SPROC(UInt32 index, Int16 x, Int16 y);

    public delegate void PFNGLVERTEXATTRIB2SVPROC(UInt32 index, Int16[] v);

    public delegate void PFNGLVERTEXATTRIB3DPROC(UInt32 index, Double x, Double y, Double z);

    public delegate void PFNGLVERTEXATTRIB3DVPROC(UInt32 index, Double[] v);

    public delegate void PFNGLVERTEXATTRIB3FPROC(UInt32 index, Single x, Single y, Single z);

    public delegate void PFNGLVERTEXATTRIB3FVPROC(UInt32 index, Single[] v);

    public delegate void PFNGLVERTEXATTRIB3SPROC(UInt32 index, Int16 x, Int16 y, Int16 z);

    public delegate void PFNGLVERTEXATTRIB3SVPROC(UInt32 index, Int16[] v);

    public delegate void PFNGLVERTEXATTRIB4BVPROC(UInt32 index, Byte[] v);

    public delegate void PFNGLVERTEXATTRIB4DPROC(UInt32 index, Double x, Double y, Double z, Double w);

    public delegate void PFNGLVERTEXATTRIB4DVPROC(UInt32 index, Double[] v);

    public delegate void PFNGLVERTEXATTRIB4FPROC(UInt32 index, Single x, Single y, Single z, Single w);

    public delegate void PFNGLVERTEXATTRIB4FVPROC(UInt32 index, Single[] v);

    public delegate void PFNGLVERTEXATTRIB4IVPROC(UInt32 index, Int32[] v);

    /// <summary>
    /// N forms normalize integer input to floating point in the shader: a signed byte of 127
    /// becomes 1.0, and an unsigned byte of 255 also becomes 1.0.
    /// </summary>
    public delegate void PFNGLVERTEXATTRIB4NBVPROC(UInt32 index, Byte[] v);

    public delegate void PFNGLVERTEXATTRIB4NIVPROC(UInt32 index, Int32[] v);

    public delegate void PFNGLVERTEXATTRIB4NSVPROC(UInt32 index, Int16[] v);

    public delegate void PFNGLVERTEXATTRIB4NUBPROC(UInt32 index, SByte x, SByte y, SByte z, SByte w);

    public delegate void PFNGLVERTEXATTRIB4NUBVPROC(UInt32 index, SByte[] v);

    public delegate void PFNGLVERTEXATTRIB4NUIVPROC(UInt32 index, UInt32[] v);

    public delegate void PFNGLVERTEXATTRIB4NUSVPROC(UInt32 index, UInt16[] v);

    public delegate void PFNGLVERTEXATTRIB4SPROC(UInt32 index, Int16 x, Int16 y, Int16 z, Int16 w);

    public delegate void PFNGLVERTEXATTRIB4SVPROC(UInt32 index, Int16[] v);

    public delegate void PFNGLVERTEXATTRIB4UBVPROC(UInt32 index, SByte[] v);

    public delegate void PFNGLVERTEXATTRIB4UIVPROC(UInt32 index, UInt32[] v);

    public delegate void PFNGLVERTEXATTRIB4USVPROC(UInt32 index, UInt16[] v);

    public delegate void PFNGLVERTEXATTRIBBINDINGPROC(UInt32 attribindex, UInt32 bindingindex);

    public delegate void PFNGLVERTEXATTRIBDIVISORPROC(UInt32 index, UInt32 divisor);

    public delegate void PFNGLVERTEXATTRIBFORMATPROC(UInt32 attribindex, Int32 size, UInt32 type, Byte normalized, UInt32 relativeoffset);

    public delegate void PFNGLVERTEXATTRIBI1IPROC(UInt32 index, Int32 x);

    public delegate void PFNGLVERTEXATTRIBI1IVPROC(UInt32 index, Int32[] v);

    public delegate void PFNGLVERTEXATTRIBI1UIPROC(UInt32 index, UInt32 x);

    public delegate void PFNGLVERTEXATTRIBI1UIVPROC(UInt32 index, UInt32[] v);

    public delegate void PFNGLVERTEXATTRIBI2IPROC(UInt32 index, Int32 x, Int32 y);

    public delegate void PFNGLVERTEXATTRIBI2IVPROC(UInt32 index, Int32[] v);

    public delegate void PFNGLVERTEXATTRIBI2UIPROC(UInt32 index, UInt32 x, UInt32 y);

    public delegate void PFNGLVERTEXATTRIBI2UIVPROC(UInt32 index, UInt32[] v);

    public delegate void PFNGLVERTEXATTRIBI3IPROC(UInt32 index, Int32 x, Int32 y, Int32 z);

    public delegate void PFNGLVERTEXATTRIBI3IVPROC(UInt32 index, Int32[] v);

    public delegate void PFNGLVERTEXATTRIBI3UIPROC(UInt32 index, UInt32 x, UInt32 y, UInt32 z);

    public delegate void PFNGLVERTEXATTRIBI3UIVPROC(UInt32 index, UInt32[] v);

    public delegate void PFNGLVERTEXATTRIBI4BVPROC(UInt32 index, Byte[] v);

    public delegate void PFNGLVERTEXATTRIBI4IPROC(UInt32 index, Int32 x, Int32 y, Int32 z, Int32 w);

    public delegate void PFNGLVERTEXATTRIBI4IVPROC(UInt32 index, Int32[] v);

    public delegate void PFNGLVERTEXATTRIBI4SVPROC(UInt32 index, Int16[] v);

    public delegate void PFNGLVERTEXATTRIBI4UBVPROC(UInt32 index, SByte[] v);

    public delegate void PFNGLVERTEXATTRIBI4UIPROC(UInt32 index, UInt32 x, UInt32 y, UInt32 z, UInt32 w);

    public delegate void PFNGLVERTEXATTRIBI4UIVPROC(UInt32 index, UInt32[] v);

    public delegate void PFNGLVERTEXATTRIBI4USVPROC(UInt32 index, UInt16[] v);

    public delegate void PFNGLVERTEXATTRIBIFORMATPROC(UInt32 attribindex, Int32 size, UInt32 type, UInt32 relativeoffset);

    /// <summary>
    /// Like VertexAttribPointer but with no normalized flag, because the values stay integers.
    /// pointer is a byte offset into the bound array buffer.
    /// </summary>
    public delegate void PFNGLVERTEXATTRIBIPOINTERPROC(UInt32 index, Int32 size, UInt32 type, Int32 stride, IntPtr pointer);

    /// <summary>
    /// L forms feed double-precision shader inputs at full 64-bit precision instead of converting
    /// them to float.
    /// </summary>
    public delegate void PFNGLVERTEXATTRIBL1DPROC(UInt32 index, Double x);

    public delegate void PFNGLVERTEXATTRIBL1DVPROC(UInt32 index, Double[] v);

    /// <summary>
    /// Passes one 64-bit unsigned value, such as a bindless handle, to a 64-bit attribute.
    /// </summary>
    public delegate void PFNGLVERTEXATTRIBL1UI64ARBPROC(UInt32 index, UInt64 x);

    public delegate void PFNGLVERTEXATTRIBL1UI64VARBPROC(UInt32 index, UInt64[] v);

    public delegate void PFNGLVERTEXATTRIBL2DPROC(UInt32 index, Double x, Double y);

    public delegate void PFNGLVERTEXATTRIBL2DVPROC(UInt32 index, Double[] v);

    public delegate void PFNGLVERTEXATTRIBL3DPROC(UInt32 index, Double x, Double y, Double z);

    public delegate void PFNGLVERTEXATTRIBL3DVPROC(UInt32 index, Double[] v);

    public delegate void PFNGLVERTEXATTRIBL4DPROC(UInt32 index, Double x, Double y, Double z, Double w);

    public delegate void PFNGLVERTEXATTRIBL4DVPROC(UInt32 index, Double[] v);

    public delegate void PFNGLVERTEXATTRIBLFORMATPROC(UInt32 attribindex, Int32 size, UInt32 type, UInt32 relativeoffset);

    public delegate void PFNGLVERTEXATTRIBLPOINTERPROC(UInt32 index, Int32 size, UInt32 type, Int32 stride, IntPtr pointer);

    /// <summary>
    /// P forms unpack one packed UInt32 as type describes, for example a 2-10-10-10 layout that
    /// carries four components. normalized is a GL boolean that chooses scaling to [0, 1] or [-1,
    /// 1].
    /// </summary>
    public delegate void PFNGLVERTEXATTRIBP1UIPROC(UInt32 index, UInt32 type, Byte normalized, UInt32 value);

    public delegate void PFNGLVERTEXATTRIBP1UIVPROC(UInt32 index, UInt32 type, Byte normalized, UInt32[] value);

    public delegate void PFNGLVERTEXATTRIBP2UIPROC(UInt32 index, UInt32 type, Byte normalized, UInt32 value);

    public delegate void PFNGLVERTEXATTRIBP2UIVPROC(UInt32 index, UInt32 type, Byte normalized, UInt32[] value);

    public delegate void PFNGLVERTEXATTRIBP3UIPROC(UInt32 index, UInt32 type, Byte normalized, UInt32 value);

    public delegate void PFNGLVERTEXATTRIBP3UIVPROC(UInt32 index, UInt32 type, Byte normalized, UInt32[] value);

    public delegate void PFNGLVERTEXATTRIBP4UIPROC(UInt32 index, UInt32 type, Byte normalized, UInt32 value);

    public delegate void PFNGLVERTEXATTRIBP4UIVPROC(UInt32 index, UInt32 type, Byte normalized, UInt32[] value);

    /// <summary>
    /// With an array buffer bound, pointer is a byte offset into it, not an address. An IntPtr of
    /// 12 starts reading 12 bytes into each buffer. normalized affects only integer types.
    /// </summary>
    public delegate void PFNGLVERTEXATTRIBPOINTERPROC(UInt32 index, Int32 size, UInt32 type, Byte normalized, Int32 stride, IntPtr pointer);

    /// <summary>
    /// divisor 0 advances the binding once per vertex. A divisor of N advances it once every N
    /// instances.
    /// </summary>
    public delegate void PFNGLVERTEXBINDINGDIVISORPROC(UInt32 bindingindex, UInt32 divisor);

    public delegate void PFNGLVERTEXP2UIPROC(UInt32 type, UInt32 value);

    public delegate void PFNGLVERTEXP2UIVPROC(UInt32 type, UInt32[] value);

    public delegate void PFNGLVERTEXP3UIPROC(UInt32 type, UInt32 value);

    public delegate void PFNGLVERTEXP3UIVPROC(UInt32 type, UInt32[] value);

    public delegate void PFNGLVERTEXP4UIPROC(UInt32 type, UInt32 value);

    public delegate void PFNGLVERTEXP4UIVPROC(UInt32 type, UInt32[] value);

    /// <summary>
    /// v holds x, y, width and height floats for each viewport. So count 3 reads 12 floats and sets
    /// viewport indices first through first + 2.
    /// </summary>
    public delegate void PFNGLVIEWPORTARRAYVPROC(UInt32 first, Int32 count, Single[] v);

    public delegate void PFNGLVIEWPORTINDEXEDFPROC(UInt32 index, Single x, Single y, Single w, Single h);

    public delegate void PFNGLVIEWPORTINDEXEDFVPROC(UInt32 index, Single[] v);

    /// <summary>
    /// Sets the same rectangle for every viewport index at once.
    /// </summary>
    public delegate void PFNGLVIEWPORTPROC(Int32 x, Int32 y, Int32 width, Int32 height);

    /// <summary>
    /// sync is the opaque handle of a fence object, held as IntPtr. The server waits on it without
    /// blocking the calling thread. flags must be 0, and timeout must be the ignored-timeout
    /// constant.
    /// </summary>
    public delegate void PFNGLWAITSYNCPROC(IntPtr sync, UInt32 flags, UInt64 timeout);

    /// <summary>
    /// Bit flags for the Win32 SetWindowPos call, declared uint to match its UINT argument. Combine
    /// them with bitwise or: IgnoreMove | IgnoreResize is 0x0003 and leaves only z-order and
    /// visibility changes to take effect.
    /// </summary>
    [Flags]
    public enum SetWindowPosFlags : uint
    {
        SynchronousWindowPosition = 0x4000,
        DeferErase = 0x2000,
        DrawFrame = 0x0020,
        /// <summary>
        /// Shares bit 0x0020 with DrawFrame, so the two names are interchangeable, and ToString may
        /// report either one.
        /// </summary>
        FrameChanged = 0x0020,
        HideWindow = 0x0080,
        DoNotActivate = 0x0010,
        DoNotCopyBits = 0x0100,
        IgnoreMove = 0x0002,
        DoNotChangeOwnerZOrder = 0x0200,
        DoNotRedraw = 0x0008,
        /// <summary>
        /// Shares 0x0200 with DoNotChangeOwnerZOrder, so testing for one name also matches the
        /// other.
        /// </summary>
        DoNotReposition = 0x0200,
        DoNotSendChangingEvent = 0x0400,
        IgnoreResize = 0x0001,
        IgnoreZOrder = 0x0004,
        ShowWindow = 0x0040
    }


    /// <summary>
    /// Mirrors the Win32 PIXELFORMATDESCRIPTOR layout. Sequential layout keeps the field order
    /// below as the native byte order, and Size = 40 fixes the marshalled size, so inserting,
    /// removing or reordering fields breaks the match.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct PixelFormatDescriptor
    {
        /// <summary>
        /// Win32 reads this field as the descriptor's size in bytes, and the declared layout size
        /// is 40. Version follows it.
        /// </summary>
        internal Int16 Size;
        internal Int16 Version;
        internal PixelFormatDescriptorFlags Flags;
        /// <summary>
        /// One byte wide, through the byte-backed PixelType enum, so the color bit count comes
        /// directly after it.
        /// </summary>
        internal PixelType PixelType;
        internal Byte ColorBits;
        internal Byte RedBits;
        internal Byte RedShift;
        internal Byte GreenBits;
        internal Byte GreenShift;
        internal Byte BlueBits;
        internal Byte BlueShift;
        internal Byte AlphaBits;
        internal Byte AlphaShift;
        internal Byte AccumBits;
        internal Byte AccumRedBits;
        internal Byte AccumGreenBits;
        internal Byte AccumBlueBits;
        internal Byte AccumAlphaBits;
        internal Byte DepthBits;
        internal Byte StencilBits;
        internal Byte AuxBuffers;
        internal Byte LayerType;
        /// <summary>
        /// Padding byte that keeps the three masks after it at their native offsets.
        /// </summary>
        private Byte Reserved;
        /// <summary>
        /// The layer, visible and damage masks are 32-bit each and fill the end of the 40-byte
        /// layout.
        /// </summary>
        internal Int32 LayerMask;
        internal Int32 VisibleMask;
        internal Int32 DamageMask;
    }

    /// <summary>
    /// Backed by byte to fill the descriptor's one-byte pixel type slot. RGBA 0 and INDEXED 1 match
    /// the Win32 RGBA and color-index pixel types.
    /// </summary>
    internal enum PixelType : byte
    {
        RGBA = 0,

        INDEXED = 1
    }

    /// <summary>
    /// Values follow declaration order: Vert 0, Geom 1, Frag 2. They are not GL shader-type
    /// constants, so they cannot be cast straight into a UInt32 shader-type argument.
    /// </summary>
    public enum ShaderType
    {
        Vert,

        Geom,

        Frag
    }

    /// <summary>
    /// Implicit values run from 0 to 7 in declaration order. Inserting a member shifts every later
    /// value and changes any number already stored or compared.
    /// </summary>
    public enum PrimitiveType
    {
        Point,

        Arrow,

        Line,

        Arc,

        Spline,

        Bezier,

        SimpleGeometry,

        ComplexGeometry
    }

    /// <summary>
    /// Normal is 0, which makes it the value of any unset field of this type. Global is 1.
    /// </summary>
    public enum ResourceMode
    {
        Normal,

        Global
    }

    /// <summary>
    /// Sync is 0, so an uninitialized RenderMode reads as Sync. Async is 1.
    /// </summary>
    public enum RenderMode
    {
        Sync,

        Async
    }

}
