namespace Draverio.Common.Files
{
    /// <summary>
    /// The Project section header.
    /// </summary>
    public class ProjectHeader : FileHeaderBase
    {
        public int spName = -1;
        public int dwPasswordFlag;
        public int spPassword = -1;
        public int dwModbusCount;
        public int lpModbus;
        /// <summary>
        /// The device, its programs, values, monitor tables, parameters, planes and pulse blocks:
        /// a count and the first of the headers laid back to back, or the one header.
        /// </summary>
        public int dwDeviceType;
        public int dwDiagramCount;
        public int lpDiagram = -1;
        public int dwFuncBlockCount;
        public int lpFuncBlock = -1;
        public int lpValueManager = -1;
        public int lpValElemSystem = -1;
        public int lpValInitSystem = -1;
        public int lpMonitor = -1;
        public int lpValueLine = -1;
        public int lpValueBoard = -1;
        public int lpStringMonitor = -1;
        public int lpParams = -1;
        public int dwPolylineSystemCount;
        public int lpPolylineSystem = -1;
        public int dwPLSBlockCount;
        public int lpPLSBlock = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Project;
        public override IFileHeader Create() { return new ProjectHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spPassword = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spName);
            fields.Int(ref dwPasswordFlag);
            fields.Int(ref spPassword);
            fields.Int(ref dwModbusCount);
            fields.Int(ref lpModbus);
            fields.Int(ref dwDeviceType);
            fields.Int(ref dwDiagramCount);
            fields.Int(ref lpDiagram);
            fields.Int(ref dwFuncBlockCount);
            fields.Int(ref lpFuncBlock);
            fields.Int(ref lpValueManager);
            fields.Int(ref lpValElemSystem);
            fields.Int(ref lpValInitSystem);
            fields.Int(ref lpMonitor);
            fields.Int(ref lpValueLine);
            fields.Int(ref lpValueBoard);
            fields.Int(ref lpStringMonitor);
            fields.Int(ref lpParams);
            fields.Int(ref dwPolylineSystemCount);
            fields.Int(ref lpPolylineSystem);
            fields.Int(ref dwPLSBlockCount);
            fields.Int(ref lpPLSBlock);
        }
    }

    /// <summary>
    /// The Project section header of files from version 2.2.30 on.
    /// </summary>
    public class ProjectHeader_Version_2_2_30 : ProjectHeader
    {
        public int spFilename = -1;

        public override IFileHeader Create() { return new ProjectHeader_Version_2_2_30(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 30); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 2: spFilename = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spFilename);
        }
    }

    /// <summary>
    /// The Project section header of files from version 2.2.46 on.
    /// </summary>
    public class ProjectHeader_Version_2_2_46 : ProjectHeader_Version_2_2_30
    {
        public int dwFolderCount;
        public int lpFolder;
        public FileVersion stMinorAppVersion = new FileVersion();

        public override IFileHeader Create() { return new ProjectHeader_Version_2_2_46(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 46); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwFolderCount);
            fields.Int(ref lpFolder);
            fields.Version(ref stMinorAppVersion);
        }
    }

    /// <summary>
    /// The Project section header of files from version 2.2.50 on.
    /// </summary>
    public class ProjectHeader_Version_2_2_50 : ProjectHeader_Version_2_2_46
    {
        public override IFileHeader Create() { return new ProjectHeader_Version_2_2_50(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 50); }
    }

    /// <summary>
    /// The Project section header of files from version 2.2.56 on.
    /// </summary>
    public class ProjectHeader_Version_2_2_56 : ProjectHeader_Version_2_2_50
    {
        public override IFileHeader Create() { return new ProjectHeader_Version_2_2_56(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 56); }
    }

    /// <summary>
    /// The Project section header of files from version 2.3.9 on.
    /// </summary>
    public class ProjectHeader_Version_2_3_9 : ProjectHeader_Version_2_2_56
    {
        public override IFileHeader Create() { return new ProjectHeader_Version_2_3_9(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 9); }
    }

    /// <summary>
    /// The Project section header of files from version 2.3.11 on.
    /// </summary>
    public class ProjectHeader_Version_2_3_11 : ProjectHeader_Version_2_3_9
    {
        public override IFileHeader Create() { return new ProjectHeader_Version_2_3_11(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 11); }
    }

    /// <summary>
    /// The Project section header of files from version 2.3.12 on.
    /// </summary>
    public class ProjectHeader_Version_2_3_12 : ProjectHeader_Version_2_3_11
    {
        public int spWhyVer = -1;

        public override IFileHeader Create() { return new ProjectHeader_Version_2_3_12(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 12); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 3: spWhyVer = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spWhyVer);
        }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.0 on.
    /// </summary>
    public class ProjectHeader_V3 : ProjectHeader_Version_2_3_12
    {
        public override IFileHeader Create() { return new ProjectHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.1 on.
    /// </summary>
    public class ProjectHeader_V3_0_1 : ProjectHeader_V3
    {
        public override IFileHeader Create() { return new ProjectHeader_V3_0_1(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 1); }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.3 on.
    /// </summary>
    public class ProjectHeader_V3_0_3 : ProjectHeader_V3_0_1
    {
        public int spMd5Password = -1;

        public override IFileHeader Create() { return new ProjectHeader_V3_0_3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 3); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 4: spMd5Password = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spMd5Password);
        }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.4 on.
    /// </summary>
    public class ProjectHeader_V3_0_4 : ProjectHeader_V3_0_3
    {
        public override IFileHeader Create() { return new ProjectHeader_V3_0_4(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 4); }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.7 on.
    /// </summary>
    public class ProjectHeader_V3_0_7 : ProjectHeader_V3_0_4
    {
        public override IFileHeader Create() { return new ProjectHeader_V3_0_7(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 7); }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.9 on.
    /// </summary>
    public class ProjectHeader_V3_0_9 : ProjectHeader_V3_0_7
    {
        public int lpLicense;

        public override IFileHeader Create() { return new ProjectHeader_V3_0_9(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 9); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpLicense);
        }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.12 on.
    /// </summary>
    public class ProjectHeader_V3_0_12 : ProjectHeader_V3_0_9
    {
        public override IFileHeader Create() { return new ProjectHeader_V3_0_12(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 12); }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.35 on.
    /// </summary>
    public class ProjectHeader_V3_0_35 : ProjectHeader_V3_0_12
    {
        public int dwSDOModbusCount;
        public int lpSDOModbuses;

        public override IFileHeader Create() { return new ProjectHeader_V3_0_35(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 35); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwSDOModbusCount);
            fields.Int(ref lpSDOModbuses);
        }
    }

    /// <summary>
    /// The Project section header of files from version 3.0.62 on.
    /// </summary>
    public class ProjectHeader_V3_0_62 : ProjectHeader_V3_0_35
    {
        public int dwPCCodeUsed;
        public int spPCCode = -1;

        public override IFileHeader Create() { return new ProjectHeader_V3_0_62(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 62); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 5: spPCCode = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwPCCodeUsed);
            fields.Int(ref spPCCode);
        }
    }

    /// <summary>
    /// The Project section header of files from version 3.21.9 on: the motion-control part
    /// (ProjectMC.Save), its bytes in the free memory area; the authorisation a file carries
    /// (Project.SaveAuthorize), its code in string slot 6 and its authorisations in slot 7.
    /// </summary>
    public class ProjectHeader_V3_21_9 : ProjectHeader_V3_0_62
    {
        public int lpMotionControl = -1;
        public int dwMotionControlSize;
        public int spAuthorizeCode = -1;
        public int spAuthorizes = -1;

        public override IFileHeader Create() { return new ProjectHeader_V3_21_9(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 21, 9); }

        public override void SetFreePtr(int id, int lp)
        {
            if (id == 0) lpMotionControl = lp;
        }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 6: spAuthorizeCode = sp; break;
                case 7: spAuthorizes = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpMotionControl);
            fields.Int(ref dwMotionControlSize);
            fields.Int(ref spAuthorizeCode);
            fields.Int(ref spAuthorizes);
        }
    }
}
