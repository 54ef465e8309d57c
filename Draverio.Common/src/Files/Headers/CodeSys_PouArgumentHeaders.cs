/*
 * Holds a POU argument header: after FileHeaderBase's fields and the inherited bValue0 byte, it
 * appends lpEx and the string slot spText.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_PouArgument section header.
    /// </summary>
    public class FileHeader_CodeSys_PouArgument : FileHeader_CodeSys_PouObject
    {
        public int lpEx;
        public int spText = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_PouArgument;
        public override IFileHeader Create() { return new FileHeader_CodeSys_PouArgument(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spText; other ids pass to FileHeaderBase, because the POU object header does
        /// not override SetStrPtr.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spText = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpEx);
            fields.Int(ref spText);
        }
    }
}
