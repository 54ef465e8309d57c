/*
 * Holds the top CFC section header: a drawing width and height, counts of routes and objects, then
 * an lp int for each list, all exchanged after FileHeaderBase's fields. The two counts come before
 * both lp values instead of being paired with them, and Exchange passes them in exactly this
 * order.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_Cfc section header.
    /// </summary>
    public class FileHeader_CodeSys_Cfc : FileHeaderBase
    {
        public int dwWidth;
        public int dwHeight;
        public int dwRoutesCount;
        public int dwObjectsCount;
        public int lpRoutes;
        public int lpObjects;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_Cfc;
        public override IFileHeader Create() { return new FileHeader_CodeSys_Cfc(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwWidth);
            fields.Int(ref dwHeight);
            fields.Int(ref dwRoutesCount);
            fields.Int(ref dwObjectsCount);
            fields.Int(ref lpRoutes);
            fields.Int(ref lpObjects);
        }
    }
}
