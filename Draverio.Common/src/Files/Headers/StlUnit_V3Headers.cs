using System.Runtime.InteropServices;

namespace Draverio.Common.Files
{
    /// <summary>
    /// The StlUnit_V3 section header of files from version 3.0.0 on.
    /// A unit without a ladder form is given Marshal.SizeOf of this class (StlUnit.GetHeaderSize),
    /// so its layout is sequential, with one argument slot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class StlUnitHeader_V3 : FileHeaderBase
    {
        public ushort wUnitType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public int[] lpArgs;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.StlUnit_V3;
        public override IFileHeader Create() { return new StlUnitHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            if (id >= 0 && id < lpArgs.Length) lpArgs[id] = sp;
            else base.SetStrPtr(id, sp);
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.UShort(ref wUnitType);
            fields.Ints(ref lpArgs);
        }
    }

    /// <summary>
    /// The StlUnit_V3 section header of files from version 3.22.0 on.
    /// </summary>
    public class StlUnitHeader_V3_22_0 : StlUnitHeader_V3
    {
        public int spAICommentHead = -1;
        public int spAICommentTail = -1;

        public override IFileHeader Create() { return new StlUnitHeader_V3_22_0(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 22, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 10000: spAICommentHead = sp; break;
                case 10001: spAICommentTail = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spAICommentHead);
            fields.Int(ref spAICommentTail);
        }
    }
}
