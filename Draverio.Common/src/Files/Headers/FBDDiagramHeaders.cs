/*
 * Declares the FBDDiagram header type with no fields of its own, so only FileHeaderBase content
 * plus the factory and version overrides apply.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FBDDiagram section header.
    /// </summary>
    public class FBDDiagramHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FBDDiagram;
        public override IFileHeader Create() { return new FBDDiagramHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
