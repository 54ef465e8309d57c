/*
 * Holds a CFC route header: a target count and an lp int, after FileHeaderBase's fields and bEnum.
 * It has no string slots, so SetStrPtr is not overridden and stays with FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_CfcRoute section header.
    /// </summary>
    public class FileHeader_CodeSys_CfcRoute : FileHeader_CodeSys_CfcObject
    {
        public int dwTargetsCount;
        public int lpTargets;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_CfcRoute;
        public override IFileHeader Create() { return new FileHeader_CodeSys_CfcRoute(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwTargetsCount);
            fields.Int(ref lpTargets);
        }
    }
}
