using System;
using System.Globalization;

using Draverio.Common;
using Draverio.Common.MotionControls.GCode;
using Draverio.Extensions.Interfaces;


namespace OpenCNC
{
    /// <summary>
    /// A program of the editor's list and the DM area of the controller its records are
    /// downloaded to. It is also the object the program's main tab shows for the extension.
    /// </summary>
    public class GProgramContext : IExtensionObject
    {
        /// <summary>
        /// 构建
        /// </summary>
        public GProgramContext(IGProgram program)
        {
            Program = program;
        }

        /// <summary>
        /// 程序
        /// </summary>
        public IGProgram Program { get; }

        /// <summary>
        /// First DM register of the area: the start of the device's DM area in the open
        /// project, read when the download runs.
        /// </summary>
        public Int32 DM_Start
        {
            get { return App.VS?.GetBase("DM")?.Start ?? 0; }
        }

        /// <summary>
        /// Number of DM registers of the area: the device's whole DM area.
        /// </summary>
        public Int32 DM_Count
        {
            get { return App.VS?.GetBase("DM")?.Count ?? 0; }
        }

        public bool IsMainInTab
        {
            get { return true; }
        }

        public string GetName(CultureInfo ci)
        {
            return Program?.Name;
        }

        public override string ToString()
        {
            return Program?.Name;
        }
    }
}
