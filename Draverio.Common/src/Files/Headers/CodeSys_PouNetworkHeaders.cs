/*
 * Holds a POU network header: an object count followed by an lp int, exchanged after
 * FileHeaderBase's fields. It does not derive from the POU object header, so it has no bValue0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_PouNetwork section header.
    /// </summary>
    public class FileHeader_CodeSys_PouNetwork : FileHeaderBase
    {
        public int dwObjsCount;
        public int lpObjs;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_PouNetwork;
        public override IFileHeader Create() { return new FileHeader_CodeSys_PouNetwork(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwObjsCount);
            fields.Int(ref lpObjs);
        }
    }
}
