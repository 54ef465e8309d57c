/*
 * Turns one CPU build setting, read from an XML element, into arguments on a GccTask. The
 * constructor fixes the kind and the text once. Apply then switches on the kind to pick the gcc
 * flag form. For input and output kinds it also appends the path to the task's SourceFiles or
 * TargetFiles and stores that list's new last index on the argument. Apply does nothing unless the
 * task is a GccTask.
 */
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Devices;
using Draverio.Core.Compile;
using System;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// One compiler or linker setting of a CPU in Xmls/Cpus.xml. The element name gives the kind
    /// (a name the enum lacks reads as Text) and the element text its value; a BaseDir of
    /// App/Compiler puts a path under the application's Compiler folder.
    /// </summary>
    public class DeviceCpuGccConfig : IDeviceCpuGccConfig
    {
        /// <summary>
        /// The kind taken from the element name; it alone picks the case in Apply.
        /// </summary>
        private Enum_DeviceCpuGccConfig e;
        private string text;

        public DeviceCpuGccConfig(XElement xe)
        {
            // A name that fails to parse falls back to Text, which reaches the default case of
            // Apply and is passed to gcc unchanged.
            if (!Enum.TryParse(xe.Name.LocalName, out this.e)) this.e = Enum_DeviceCpuGccConfig.Text;
            // Trimmed so whitespace and line breaks around the XML text do not end up inside a
            // path or flag.
            this.text = xe.Value.Trim();
            string basedir = xe.Attribute("BaseDir")?.Value;
            // Both slash forms are accepted; any other BaseDir leaves the text as written. If the
            // text is already rooted, Path.Combine returns it unchanged instead of placing it
            // under Compiler.
            if (basedir == "App/Compiler" || basedir == "App\\Compiler")
                this.text = Path.Combine(App.Path, "Compiler", this.text);
        }

        public Enum_DeviceCpuGccConfig E => this.e;

        public string Text => this.text;

        public void Apply(IGccTask task, bool online) => this.Apply(task, null, online);

        /// <summary>
        /// Adds this setting to the task's command line. Input and output kinds also register
        /// their file with the task; LibraryOfflineOnly is skipped when online.
        /// </summary>
        public void Apply(IGccTask task, IDeviceFinalTask finaltask, bool online)
        {
            // Only GccTask exposes AddArg and the file lists, so any other task implementation
            // receives nothing.
            GccTask gt = task as GccTask;
            if (gt == null) return;
            switch (this.e)
            {
                // Offline it becomes -l followed by the text, so text m gives -lm; online this
                // case returns before adding anything.
                case Enum_DeviceCpuGccConfig.LibraryOfflineOnly:
                    if (online) return;
                    gt.AddArg(new GccArg(gt, "-l" + this.text));
                    break;
                case Enum_DeviceCpuGccConfig.Library:
                case Enum_DeviceCpuGccConfig.DeviceLibrary:
                    gt.AddArg(new GccArg(gt, "-l" + this.text));
                    break;
                case Enum_DeviceCpuGccConfig.LibraryDirectoryRedirect:
                    // The path is quoted so that a directory containing spaces stays one argument.
                    gt.AddArg(new GccArg(gt, $"-L\"{this.text}\""));
                    break;
                case Enum_DeviceCpuGccConfig.DownGDir:
                    // Uses the fixed CompileSystem.Dir_DownG folder, not this setting's text.
                    gt.AddArg(new GccArg(gt, $"-L\"{CompileSystem.Dir_DownG}\""));
                    break;
                case Enum_DeviceCpuGccConfig.ICompilerDir:
                    gt.AddArg(new GccArg(gt, $"-I\"{this.text}\""));
                    break;
                case Enum_DeviceCpuGccConfig.ISystemCompilerDir:
                    gt.AddArg(new GccArg(gt, $"-isystem \"{this.text}\""));
                    break;
                case Enum_DeviceCpuGccConfig.MemLd:
                case Enum_DeviceCpuGccConfig.LibLd:
                case Enum_DeviceCpuGccConfig.SectionLd:
                case Enum_DeviceCpuGccConfig.ProvideLd:
                case Enum_DeviceCpuGccConfig.LINKERSCRIPT_L:
                case Enum_DeviceCpuGccConfig.LINKERSCRIPT_M:
                case Enum_DeviceCpuGccConfig.LINKERSCRIPT_S:
                    // All seven linker-script kinds produce the same -T "path" flag, and they
                    // appear on the command line in the order Apply is called.
                    gt.AddArg(new GccArg(gt, $"-T \"{this.text}\""));
                    break;
                case Enum_DeviceCpuGccConfig.InputC:
                case Enum_DeviceCpuGccConfig.InputO:
                    gt.SourceFiles.Add(this.text);
                    // The argument has empty text, and FI holds the index of the file just added;
                    // the third input added gets FI 2.
                    gt.AddArg(new GccArg(gt, string.Empty) { FI = gt.SourceFiles.Count - 1 });
                    break;
                case Enum_DeviceCpuGccConfig.OutputDep:
                    gt.TargetFiles.Add(this.text);
                    // -MF is tied through FO to the dependency path just appended to TargetFiles.
                    gt.AddArg(new GccArg(gt, "-MF") { FO = gt.TargetFiles.Count - 1 });
                    break;
                case Enum_DeviceCpuGccConfig.OutputMap:
                    gt.AddArg(new GccArg(gt, $"-Wl,-Map=\"{this.text}\""));
                    break;
                case Enum_DeviceCpuGccConfig.OutputO:
                case Enum_DeviceCpuGccConfig.OutputElf:
                case Enum_DeviceCpuGccConfig.OutputSo:
                case Enum_DeviceCpuGccConfig.OutputBin:
                    gt.TargetFiles.Add(this.text);
                    // Object, ELF, shared-object and binary outputs all share -o, and FO points at
                    // the path's index in TargetFiles.
                    gt.AddArg(new GccArg(gt, "-o") { FO = gt.TargetFiles.Count - 1 });
                    break;
                default:
                    // Text, and any kind not listed above, is passed through as written.
                    gt.AddArg(new GccArg(gt, this.text));
                    break;
            }
        }
    }
}
