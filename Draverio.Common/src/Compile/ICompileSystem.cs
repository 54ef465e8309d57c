/*
 * Collection (IQList) of IGccTask items that raises Event through a GccTaskEventHandler and
 * exposes IsWorking. It saves and loads through XML. An IGccMapper is opened for the default, for
 * a given Version, for a device code or for the user, and is closed by CloseMapper. Factory
 * methods build compile, object-copy and tool tasks, S-code builders, aux file managers and
 * IGccArg objects, while read-only properties hand out ready-made IGccArg values. Path helpers
 * return the building and download directories, shared library search paths and app paths keyed by
 * symbol.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Devices;
using System;
using System.Xml.Linq;
namespace Draverio.Common.Compile
{
    public delegate void GccTaskEventHandler(object sender, GccTaskEventArgs e);

    public interface ICompileSystem : IQList<IGccTask>
    {
        IGccMapper Mapper { get; }
        bool IsWorking { get; }
        void Clear();
        void Add(IGccTask task);
        void Save(XElement xe);
        void Load(XElement xe);
        void OpenMapper();
        void OpenMapper(Version version);
        /// <summary>
        /// OpenDevCodeMapper is the only Open call that returns a bool; the other Open calls return
        /// void.
        /// </summary>
        bool OpenDevCodeMapper(int devcode);
        void OpenUserMapper();
        void CloseMapper();
        event GccTaskEventHandler Event;
        string GetBuildingDirectory();
        string GetDownloadDirectory();
        /// <summary>
        /// CreateGccTask and CreateObjCopyTask each have a device-only overload and a
        /// device-plus-IDeviceCpu overload.
        /// </summary>
        IGccTask CreateGccTask(IDevice dev);
        IGccTask CreateLinuxGccTask(IDevice dev);
        IGccTask CreateGccTask(IDevice dev, IDeviceCpu cpu);
        /// <summary>
        /// The COD, CS and SOD tasks take their file names as explicit string parameters instead of
        /// deriving them from the device.
        /// </summary>
        IGccTask CreateGccCODTask(IDevice dev, string cfile, string ofile, string dfile);
        IGccTask CreateGccCSTask(IDevice dev, string cfile, string sfile);
        IGccTask CreateGccSODTask(IDevice dev, string sfile, string ofile, string dfile);
        ISCodeBuilder CreateSCodeBuilder(IDevice device, string sfile);
        IGccTask CreateObjCopyTask(IDevice dev);
        IGccTask CreateObjCopyTask(IDevice dev, IDeviceCpu cpu);
        IGccTask CreateToolTask(IDevice dev, string filename);
        IGccArg CreateGccArg(IGccTask task, string flag);
        IGccArg CreateGccArg(IGccTask task, string flag, int fi, int fo);
        ICompileAuxFilesManager CreateAuxFilesManager(string prefix, string suffix);

        /// <summary>
        /// Read-only presets, so callers cannot replace them through this interface.
        /// </summary>
        IGccArg Empty { get; }
        IGccArg Nostartfiles { get; }
        IGccArg L { get; }
        IGccArg O { get; }
        IGccArg T { get; }
        IGccArg Lib_Ldscripts { get; }
        IGccArg XLinker { get; }
        IGccArg GC_Sections { get; }
        IGccArg U_Printf_Float { get; }
        IGccArg Specs_Nano { get; }
        IGccArg Wl_Whole_Archive { get; }
        IGccArg Wl_No_Whole_Archive { get; }
        IGccArg Lib_Freertos { get; }
        IGccArg Lib_Lwip { get; }
        IGccArg Lm { get; }
        IGccArg O_Binary { get; }
        bool OptimizeFlashFixed { get; }

        /// <summary>
        /// The search path the tool processes run with, for one device or for all.
        /// </summary>
        string GetSharedLibsPath(IDevice dev);
        string GetSharedLibsPath();
        /// <summary>
        /// The entry stored under a symbol; usermode picks the table the user fills.
        /// </summary>
        string GetSharedAppsPath(string symbol);
        string GetSharedAppsPath(string symbol, bool usermode);
        void SetSharedAppsPath(string symbol, string path);
        string[] GetSharedAppsDirectories();
    }

    /// <summary>
    /// None of these members has an explicit value, so Start, Done and Failed are 0, 1 and 2;
    /// inserting a member would renumber every member after it.
    /// </summary>
    public enum Enum_GccTaskAction
    {
        Start,
        Done,
        Failed,
    }
}
