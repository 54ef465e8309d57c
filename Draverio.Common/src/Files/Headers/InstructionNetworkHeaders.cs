/*
 * Declares the InstructionNetwork section header, which carries no fields beyond FileHeaderBase
 * and applies from file version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The InstructionNetwork section header.
    /// </summary>
    public class InstructionNetworkHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.InstructionNetwork;
        public override IFileHeader Create() { return new InstructionNetworkHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
