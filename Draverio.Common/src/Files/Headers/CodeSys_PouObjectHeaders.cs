/*
 * Provides the common POU object header: one byte, bValue0, after FileHeaderBase's fields. The
 * argument, assign, rectangle, sequence and single headers derive from it, and their Exchange
 * methods, where they have one, call this one first.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_PouObject section header.
    /// </summary>
    public class FileHeader_CodeSys_PouObject : FileHeaderBase
    {
        public byte bValue0;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_PouObject;
        public override IFileHeader Create() { return new FileHeader_CodeSys_PouObject(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bValue0);
        }
    }
}
