/*
 * Describes a compiled library as a bundle of POUs, globals, structs, visuals and dependency
 * records, with its simulation and download file paths and three memory areas. Each area is a
 * start entry (GlobalEntry, RetainEntry, PersistantEntry) paired with an occupied count. FindPou
 * and FindVar look up members by name, and property-change events let views follow edits to the
 * settable metadata.
 */
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.Visuals;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{

    /// <summary>
    /// 已编译库的类。注意：已编译库不是工程，所以不实现ICodeSysProject接口
    /// </summary>
    public interface ICsCompiledLibrary : INotifyPropertyChanging, INotifyPropertyChanged
    {
        CsLibraryNameInfo NameInfo { get; set; }

        DateTime ReleaseDate { get; set; }

        IEnumerable<IPou> Pous { get; }

        IEnumerable<ICsGlobal> Globals { get; }

        IEnumerable<ICsStruct> Structs { get; }

        IEnumerable<ICsVisual> Visuals { get; }

        IEnumerable<CsDependedLibraryInfo> DependedLibraries { get; }

        ICsProjectInfo Info { get; set; }

        string SimuFile { get; set; }

        string DownFile { get; set; }

        /// <summary>
        /// Start entries of the global, retain and persistent areas, each read together with the
        /// matching Occupied count below.
        /// </summary>
        ICsMemoryEntry GlobalEntry { get; set; }
        ICsMemoryEntry RetainEntry { get; set; }
        ICsMemoryEntry PersistantEntry { get; set; }
        int GlobalOccupied { get; set; }
        int RetainOccupied { get; set; }
        int PersistantOccupied { get; set; }

        IPou FindPou(string name);

        ICsVar FindVar(string name);

    }
}
