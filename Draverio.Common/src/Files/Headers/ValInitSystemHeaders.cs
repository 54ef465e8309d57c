/*
 * Holds two ValInitSystem headers. The first holds a child count and lpChildren.
 * ValInitSystemHeader_V3_0_2 derives from it and adds dwPlcLoadCount and lpPlcLoads for files from
 * 3.0.2 on. Both report the same HeaderType, because the subclass inherits it.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValInitSystem section header.
    /// </summary>
    public class ValInitSystemHeader : FileHeaderBase
    {
        public int dwChildrenCount;
        public int lpChildren;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValInitSystem;
        public override IFileHeader Create() { return new ValInitSystemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwChildrenCount);
            fields.Int(ref lpChildren);
        }
    }

    /// <summary>
    /// The ValInitSystem section header of files from version 3.0.2 on.
    /// </summary>
    public class ValInitSystemHeader_V3_0_2 : ValInitSystemHeader
    {
        public int dwPlcLoadCount;
        public int lpPlcLoads;

        /// <summary>
        /// Create is overridden so that it yields the 3.0.2 type rather than the base class.
        /// </summary>
        public override IFileHeader Create() { return new ValInitSystemHeader_V3_0_2(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 2); }

        /// <summary>
        /// The base call runs first, so the layout is the base fields, dwChildrenCount, lpChildren,
        /// dwPlcLoadCount, lpPlcLoads.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwPlcLoadCount);
            fields.Int(ref lpPlcLoads);
        }
    }
}
