/*
 * Describes the ProjectParams section header as a chain of classes, one per file version, each
 * inheriting the one before. Every Exchange override calls base.Exchange first and then passes its
 * own new field by reference to the FileHeaderFields object, so a later version's record is the
 * earlier record with fields appended. Create returns a fresh instance of the same class, and
 * MinorSupportedVersion returns the first file version the class covers. HeaderType is set only in
 * the root class, so every version reports ProjectParams.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ProjectParams section header.
    /// </summary>
    public class ProjectParamsHeader : FileHeaderBase
    {
        public int lpCom232;
        public int lpCom485;
        public int lpUsb;
        public int lpPassword;
        public int lpOther;
        public int lpHolding;
        public int lpAnalog;
        public int lpExpansion;
        public int lpFilter;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ProjectParams;
        public override IFileHeader Create() { return new ProjectParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// No names are passed to FileHeaderFields, so the fields are told apart only by the order
        /// of these calls. Moving or inserting one here shifts every field exchanged after it,
        /// including those the subclasses add.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpCom232);
            fields.Int(ref lpCom485);
            fields.Int(ref lpUsb);
            fields.Int(ref lpPassword);
            fields.Int(ref lpOther);
            fields.Int(ref lpHolding);
            fields.Int(ref lpAnalog);
            fields.Int(ref lpExpansion);
            fields.Int(ref lpFilter);
        }
    }

    /// <summary>
    /// The ProjectParams section header of files from version 2.3.6 on.
    /// </summary>
    public class ProjectParamsHeader_Version_2_3_6 : ProjectParamsHeader
    {
        public int lpNet;

        public override IFileHeader Create() { return new ProjectParamsHeader_Version_2_3_6(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 6); }

        /// <summary>
        /// The base call must stay first: a 2.3.6 header exchanges the nine root ints and then
        /// lpNet as the tenth.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpNet);
        }
    }

    /// <summary>
    /// The ProjectParams section header of files from version 2.3.7 on.
    /// </summary>
    public class ProjectParamsHeader_Version_2_3_7 : ProjectParamsHeader_Version_2_3_6
    {
        public int lpCom2;

        public override IFileHeader Create() { return new ProjectParamsHeader_Version_2_3_7(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 7); }

        /// <summary>
        /// Traced through the chain, a 2.3.7 header exchanges the nine root ints, then lpNet, then
        /// lpCom2, eleven ints in all.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpCom2);
        }
    }

    /// <summary>
    /// The ProjectParams section header of files from version 2.3.11 on.
    /// </summary>
    public class ProjectParamsHeader_Version_2_3_11 : ProjectParamsHeader_Version_2_3_7
    {
        public int lpaioanalog;

        public override IFileHeader Create() { return new ProjectParamsHeader_Version_2_3_11(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 11); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpaioanalog);
        }
    }

    /// <summary>
    /// The ProjectParams section header of files from version 2.3.15 on.
    /// </summary>
    public class ProjectParamsHeader_Version_2_3_15 : ProjectParamsHeader_Version_2_3_11
    {
        public int lpCom2RT;

        public override IFileHeader Create() { return new ProjectParamsHeader_Version_2_3_15(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 15); }

        /// <summary>
        /// From 2.3.15 on the record reaches thirteen ints, with lpCom2RT last after lpaioanalog.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpCom2RT);
        }
    }

    /// <summary>
    /// The ProjectParams section header of files from version 3.0.10 on.
    /// </summary>
    public class ProjectParamsHeader_V3_0_10 : ProjectParamsHeader_Version_2_3_15
    {
        public int lpCANComm;

        public override IFileHeader Create() { return new ProjectParamsHeader_V3_0_10(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 10); }

        /// <summary>
        /// lpCANComm becomes the fourteenth int.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpCANComm);
        }
    }

    /// <summary>
    /// The ProjectParams section header of files from version 3.0.62 on.
    /// </summary>
    public class ProjectParamsHeader_V3_0_62 : ProjectParamsHeader_V3_0_10
    {
        /// <summary>
        /// This class overrides only Create and MinorSupportedVersion and inherits Exchange, so a
        /// 3.0.62 header exchanges exactly the same fourteen ints as a 3.0.10 header.
        /// </summary>
        public override IFileHeader Create() { return new ProjectParamsHeader_V3_0_62(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 62); }
    }
}
