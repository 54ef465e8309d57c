using System;
using System.Diagnostics;

namespace Draverio.Common
{
    /// <summary>
    /// What the IDE was started with when the companion drawing tool launched it: that tool's
    /// process, edition and language, the task code, the pipe handles to talk back, and the paths
    /// and names the task works on.
    /// </summary>
    public class MitarixDrawStartInfo
    {
        public Process Process { get; set; }
        public MitarixDrawVersion Version { get; set; }
        public MitarixDrawLanguage Language { get; set; }
        public MitarixDrawCode Code { get; set; }
        public IntPtr HIPipe { get; set; }
        public IntPtr HOPipe { get; set; }
        public string ProjectName { get; set; }
        public string HMIDeviceName { get; set; }
        public string LadderPath { get; set; }
        public string CompilePath { get; set; }
    }
}
