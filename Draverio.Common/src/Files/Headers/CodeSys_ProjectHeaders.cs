/*
 * Holds the project header: four counts, for POUs, structs, visuals and globals, followed by one
 * lp int for each in the same order, all exchanged after FileHeaderBase's fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_Project section header.
    /// </summary>
    public class FileHeader_CodeSys_Project : FileHeaderBase
    {
        public int dwPousCount;
        public int dwStructsCount;
        public int dwVisualsCount;
        public int dwGlobalsCount;
        public int lpPous;
        public int lpStructs;
        public int lpVisuals;
        public int lpGlobals;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_Project;
        public override IFileHeader Create() { return new FileHeader_CodeSys_Project(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwPousCount);
            fields.Int(ref dwStructsCount);
            fields.Int(ref dwVisualsCount);
            fields.Int(ref dwGlobalsCount);
            // The lp values start after all four counts, so the count and the lp of one list are
            // four ints apart.
            fields.Int(ref lpPous);
            fields.Int(ref lpStructs);
            fields.Int(ref lpVisuals);
            fields.Int(ref lpGlobals);
        }
    }
}
